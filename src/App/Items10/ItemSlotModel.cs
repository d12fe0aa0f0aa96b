/*
 * Turns one item, or the lack of one, into the bindable Icon and Text pair that a slot shows.
 * TalismanTombModel builds a list of these to fill its item grid.
 */
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using GameData.Items;

namespace App.Items10
{
    class ItemSlotModel : ViewModelBase
    {
        public static BindableProperty IconProperty;
        public static BindableProperty TextProperty;

        public ItemSlotModel(ItemInfo item)
        {
            if (item != null)
            {
                this.SetValue(IconProperty, item.icon);
                // The text is the color code returned for the item's GetAttr1 value, followed by
                // the item name.
                this.SetValue(TextProperty, ColorPalette.GetLevelColor(item.GetAttr1()) + item.name);
            }
            else
            {
                // A null item gives a blank slot with the "empty" icon. This is how unfilled grid
                // positions are padded.
                this.SetValue(IconProperty, "empty");
                this.SetValue(TextProperty, "");
            }
        }

        static ItemSlotModel()
        {
            IconProperty = BindableProperty.Register("Icon", typeof(string), typeof(ItemSlotModel), new PropertyMetadata(""));
            TextProperty = BindableProperty.Register("Text", typeof(string), typeof(ItemSlotModel), new PropertyMetadata(""));
        }
    }
}
