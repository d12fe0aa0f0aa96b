/*
 * Builds a trade offer from one of two tables. The one-argument constructor resolves a weapon
 * record and names the main player as owner. The two-argument one resolves a hero record and takes
 * the owner name from that record.
 */
namespace Trades
{
    using SceneManagement;
    using App;
    using App.Text2;

    public class TradeOffer
    {
        public ItemWrappers.ItemRef<Game.Weapons.WeaponData> primaryItem;
        public ItemWrappers.ItemRef<GameData.HeroData> secondaryItem;
        public int quantity;
        public int itemId;
        public string ownerName;

        public TradeOffer(int itemId)
        {
            this.itemId = itemId;
            this.primaryItem = GameGlobals.Instance().GetDataManager().GetWeaponTable().GetItem(itemId);
            this.ownerName = ColorPalette.PurpleColor + GameGlobals.Instance().GetActorManager().MainPlayer.GetActorInfo().Name;
            this.quantity = 1;
        }

        public TradeOffer(int itemId, int quantity)
        {
            this.itemId = itemId;
            this.secondaryItem = GameGlobals.Instance().GetDataManager().GetHeroTable().GetItem(itemId);
            // If GetItem returns null for itemId, this line throws NullReferenceException.
            this.ownerName = this.secondaryItem.Value.name;
            this.quantity = quantity;
        }

        public Game.Weapons.WeaponData PrimaryItemData()
        {
            // After the two-argument constructor primaryItem is null, so this throws
            // NullReferenceException.
            return this.primaryItem.Value;
        }

        public ItemWrappers.ItemRef<GameData.HeroData> SecondaryItemRef()
        {
            return this.secondaryItem;
        }
    }
}
