/*
 * Wraps one bag cell for binding. It holds an ItemSlot2 (or null) and the cell's position.
 * RefreshVisuals copies the slot's icon, quality and stack count into bindable properties. For an
 * empty cell it hides the icon and clears the count instead. BagViewModel creates one of these per
 * cell in its grid.
 */
using System;
using App.Bindings2;
using global::App.Bindings.Sources;

namespace Bag.Items
{

    public class BagSlotItem : global::Dependency.ViewModelBase
    {
        public static BindableProperty Icon = BindableProperty.Register("Icon", typeof(string), typeof(BagSlotItem), new PropertyMetadata(null));

        public static BindableProperty Count = BindableProperty.Register("Count", typeof(string), typeof(BagSlotItem), new PropertyMetadata(null));

        public static BindableProperty HaveIcon = BindableProperty.Register("HaveIcon", typeof(global::App2.GuiCore.Visibility), typeof(BagSlotItem), new PropertyMetadata(global::App2.GuiCore.Visibility.Visible, null));

        public static BindableProperty Quality = BindableProperty.Register("Quality", typeof(int), typeof(BagSlotItem), new PropertyMetadata(1));

        public global::ItemSlots.ItemSlot2 Item;

        public int Index;

        public BagSlotItem(global::ItemSlots.ItemSlot2 set, int idx) : base()
        {
            Index = idx;
            this.SetItem(set);
        }
        
        public void SetItem(global::ItemSlots.ItemSlot2 set)
        {
            Item = set;
            RefreshVisuals();
        }

        /// <summary>
        /// Recomputes the bound values from Item. Call it again if Item's fields change in place.
        /// </summary>
        public void RefreshVisuals()
        {
            // For an empty cell, Icon and Quality keep their last values; only the icon visibility
            // and the count text change.
            if (Item == null)
            {
                this.SetValue(HaveIcon, global::App2.GuiCore.Visibility.Hidden);
                this.SetValue(Count, "");
                return;
            }
            this.SetValue(HaveIcon, global::App2.GuiCore.Visibility.Visible);

            this.SetValue(Icon, Item.itemRef.record.icon);
            this.SetValue(Quality, Item.itemRef.record.GetStat12());

            // A count of 1 or less shows no number, so a single item reads as just its icon; a
            // count of 5 shows "5".
            if (Item.count <= 1)
            {
                this.SetValue(Count, "");
                return;
            }
            this.SetValue(Count, Item.count.ToString());
        }
    }
}
