using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using GameData.Items;

namespace App.Items10
{
    /// <summary>
    /// One slot in the find grid; a null item produces an empty slot with icon "empty".
    /// </summary>
    class ItemSlotModel : ViewModelBase
    {
        public static BindableProperty IconProperty;
        public static BindableProperty TextProperty;

        public ItemSlotModel(ItemInfo item)
        {
            if (item != null)
            {
                this.geb(IconProperty, item.icon);
                // The name is prefixed with the colour for the value from GetAttr1.
                this.geb(TextProperty, ColorPalette.GetLevelColor(item.GetAttr1()) + item.name);
            }
            else
            {
                this.geb(IconProperty, "empty");
                this.geb(TextProperty, "");
            }
        }

        static ItemSlotModel()
        {
            IconProperty = BindableProperty.Register("Icon", typeof(string), typeof(ItemSlotModel), new PropertyMetadata(""));
            TextProperty = BindableProperty.Register("Text", typeof(string), typeof(ItemSlotModel), new PropertyMetadata(""));
        }
    }
}
