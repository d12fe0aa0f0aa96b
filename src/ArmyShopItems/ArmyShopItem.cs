/*
 * Wraps one ItemRecord as a bindable shop cell. The icon, quality and quality-coloured name come
 * from the Item table entry for the record's itemId. The price comes from the record's honor value
 * and the count from its GetField3. A null record leaves every property at its registered default,
 * which is how ArmyShopViewModel builds its empty padding cells.
 */
using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using ItemMessages;
namespace ArmyShopItems
{
    public class ArmyShopItem:ViewModelBase
    {
        public static readonly BindableProperty ItemIcon;

        public static readonly BindableProperty ItemName;

        public static readonly BindableProperty MoneyCount1;

        public static readonly BindableProperty rongyu;

        public static BindableProperty Quality;

        public static readonly BindableProperty ItemNum;

        /// <summary>
        /// Null for padding cells; ArmyShopViewModel reads itemId, honor and lv from it when a cell
        /// is selected.
        /// </summary>
        public ItemRecord item;

        public ArmyShopItem(ItemRecord data)
        {
            if(data != null)
            {
                this.item = data;
                // The quality is read once and used both to pick the name colour and to set the
                // Quality property.
                int quality = GameGlobals.GetInstance().GetDataManager().Item().GetItem(data.itemId).Value.GetQuality();
                this.SetValue(ArmyShopItem.ItemIcon, GameGlobals.GetInstance().GetDataManager().Item().GetItem(data.itemId).Value.icon);
                this.SetValue(ArmyShopItem.ItemName, ColorPalette.GetLevelColor(quality) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(data.itemId).Value.name);
                // The price text is a localized label, two spaces, then honor; e.g. honor 50 gives
                // the label followed by "  50".
                this.SetValue(ArmyShopItem.MoneyCount1, GameGlobals.GetInstance().GetCurrentUserData().Localize("shangdian-shoujia") + "  " + data.honor);
                this.SetValue(ArmyShopItem.ItemNum, data.GetField3().ToString());
                this.SetValue(ArmyShopItem.rongyu, "rongyu");
                this.SetValue(ArmyShopItem.Quality, quality);
            }
        }

        static ArmyShopItem()
        {
            // ItemIcon and rongyu default to the four-letter text "null", not to a null reference.
            ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(ArmyShopItem), new PropertyMetadata("null"));
            ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(ArmyShopItem), new PropertyMetadata(""));
            MoneyCount1 = BindableProperty.Register("MoneyCount1", typeof(string), typeof(ArmyShopItem), new PropertyMetadata(""));
            rongyu = BindableProperty.Register("rongyu", typeof(string), typeof(ArmyShopItem), new PropertyMetadata("null"));
            Quality = BindableProperty.Register("Quality", typeof(int), typeof(ArmyShopItem), new PropertyMetadata(0));
            ItemNum = BindableProperty.Register("ItemNum", typeof(string), typeof(ArmyShopItem), new PropertyMetadata(""));
        }
    }
}
