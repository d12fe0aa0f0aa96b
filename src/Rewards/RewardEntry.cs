/*
 * Describes one weighted drop with a count range, resolving its drop id at construction to either
 * a card record or a unit config record by range; roll result, lifetime and cooldown are set
 * afterwards.
 */
namespace Rewards
{
    using SceneManagement;
    using App;

    public class RewardEntry
    {
        public ItemWrappers.ItemRef<Game.Cards.CardData> rangedItemRef;
        public ItemWrappers.ItemRef<Game.Units.UnitConfig> plainItemRef;
        public int weight;
        private int cooldown;
        public int dropId;
        public int minCount;
        public int maxCount;
        public bool isGuaranteed;
        public int rollResult;
        public int lifetime;

        public int GetCooldown()
        {
            return this.cooldown;
        }

        public void SetCooldown(int value)
        {
            this.cooldown = value;
        }

        public RewardEntry(int dropId, int weight, int minCount, int maxCount)
        {
            this.dropId = dropId;
            // A dropId of -1 leaves both wrappers null.
            if (dropId != -1)
            {
                // Ids 10000 through 20000 inclusive come from the card table, so 15000 fills
                // rangedItemRef, while any other id, such as 9999, fills plainItemRef.
                if ((dropId >= 0x2710) && (dropId <= 0x4e20))
                {
                    this.rangedItemRef = GameGlobals.Instance().GetDataManager().GetCardTable().GetItem(dropId);
                }
                else
                {
                    this.plainItemRef = GameGlobals.Instance().GetDataManager().GetUnitConfigTable().GetItem(dropId);
                }
            }
            this.weight = weight;
            this.minCount = minCount;
            this.maxCount = maxCount;
        }

        public void SetRollResult(int value)
        {
            this.rollResult = value;
        }

        public void SetLifetime(int value)
        {
            this.lifetime = value;
            // -1 is replaced by 9999; any other value is kept as given.
            if (value == -1)
            {
                this.lifetime = 0x270f;
            }
        }

        public Game.Cards.CardData RangedItemData()
        {
            // Throws NullReferenceException when rangedItemRef is null, as it is after a dropId of
            // -1 or one outside 10000 through 20000.
            return this.rangedItemRef.Value;
        }
    }
}
