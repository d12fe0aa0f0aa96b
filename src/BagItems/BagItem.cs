/*
 * Wraps one bag cell as a bindable view model. The constructor copies an item record's icon and
 * level into bindable properties, or marks the cell as empty when the record is null. The static
 * constructor registers the three properties the view binds to.
 */
namespace BagItems
{
    using App.Bindings2;
    using App.ItemRecords;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using Visibility = App2.GuiCore.Visibility;

    internal class BagItem : ViewModelBase
    {
        public static BindableProperty HaveIcon;
        public static BindableProperty Icon;
        public static BindableProperty Lv;
        public ItemRecord Item;
        public int BagIndex;

        /// <summary>
        /// A null record gives an empty cell with the "empty" icon and no level. The index is kept
        /// in every case, and the bag model later reads it as the position to reselect after a
        /// rebuild.
        /// </summary>
        public BagItem(ItemRecord record, int index)
        {
            this.Item = record;
            this.BagIndex = index;
            if (record != null)
            {
                this.SetValue(Icon, record.Config.icon);
                this.SetValue(Lv, this.Item.Slot);
            }
            else
            {
                this.SetValue(Icon, "empty");
                this.SetValue(Lv, null);
            }
        }

        static BagItem()
        {
            HaveIcon = BindableProperty.Register("HaveIcon", typeof(Visibility), typeof(BagItem), new PropertyMetadata(Visibility.Visible));
            Icon = BindableProperty.Register("Icon", typeof(string), typeof(BagItem), new PropertyMetadata(""));
            Lv = BindableProperty.Register("Lv", typeof(int), typeof(BagItem), new PropertyMetadata(null));
        }
    }
}
