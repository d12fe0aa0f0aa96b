/*
 * Builds the view model for one equipment slot of a role. Whether the slot is locked comes from
 * the local player's talisman manager, and only an unlocked slot that holds a record becomes
 * selectable. An unlocked slot shows the record's icon, coloured name and level, or an empty cell.
 * A locked slot shows the localized unlock requirement, found by slot index in the talisman number
 * table. The static constructor registers the four properties the view binds to.
 */
namespace BodyItems
{
    using App;
    using App.Bindings2;
    using App.ItemRecords;
    using App.Items2;
    using App.Text2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using GameData.Levels;
    using Talismans;
    using Visibility = App2.GuiCore.Visibility;

    internal class BodyItem : ViewModelBase
    {
        public static BindableProperty Text;
        public static BindableProperty Icon;
        public static BindableProperty Lock;
        public static BindableProperty Lv;
        private int slotIndex;
        private int roleId;
        public ItemRecord Item;

        /// <summary>
        /// slot is the position given by the caller (the bag model passes 1-based numbers). It
        /// serves both as the key for the unlock check and as the key into the table that supplies
        /// the locked text.
        /// </summary>
        public BodyItem(ItemRecord record, int slot, int role)
        {
            this.slotIndex = slot;
            this.roleId = role;
            TalismanManager manager = GameGlobals.GetInstance().GetLocalPlayerState().Craft;
            if (manager.IsItemUnlocked(slot))
            {
                this.SetValue(Lock, Visibility.Hidden);
                if (record != null)
                {
                    this.Item = record;
                    this.SetValue(Icon, record.Config.icon);
                    // The name is prefixed with a colour chosen from the config's first attribute,
                    // so the bound text carries its own colour markup.
                    this.SetValue(Text, ColorPalette.GetLevelColor(record.Config.GetAttr1()) + record.Config.name);
                    this.SetValue(Lv, this.Item.Slot);
                    ItemsControl.SetCanSelect(this, true);
                }
                else
                {
                    this.SetValue(Text, "");
                    this.SetValue(Icon, "empty");
                    this.SetValue(Lv, null);
                    ItemsControl.SetCanSelect(this, false);
                }
            }
            else
            {
                this.SetValue(Lock, Visibility.Visible);
                // The table entry is read through Value without a check, so every locked slot
                // index is expected to have an entry.
                LevelInfo levelInfo = GameGlobals.GetInstance().GetDataManager().TalismanNumber().GetItem(this.slotIndex).Value;
                this.SetValue(Text, GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("shenshou-jiesuo", new object[] { "lv", levelInfo.lv }));
                this.SetValue(Icon, "empty");
                this.SetValue(Lv, null);
                ItemsControl.SetCanSelect(this, false);
            }
        }

        static BodyItem()
        {
            Text = BindableProperty.Register("Text", typeof(string), typeof(BodyItem), new PropertyMetadata(""));
            Icon = BindableProperty.Register("Icon", typeof(string), typeof(BodyItem), new PropertyMetadata(""));
            Lock = BindableProperty.Register("Lock", typeof(Visibility), typeof(BodyItem), new PropertyMetadata(Visibility.Visible));
            Lv = BindableProperty.Register("Lv", typeof(int), typeof(BodyItem), new PropertyMetadata(0));
        }
    }
}
