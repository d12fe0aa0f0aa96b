/*
 * Wraps one item slot as a bound list entry, exposing its icon, GetStat12 quality, display name
 * and an owned/required count text. The crafting view model uses it for both key goods and
 * materials, and a null item only hides the icon.
 */
using global::Dependency;
using global::App.Bindings.Sources;
using App.Bindings2;
using App.Text2;
using ItemSlots;
using Client.Utilities;

namespace GoodsSlots
{
    class GoodsSlotModel : ViewModelBase
    {
        #region 字段
        public static BindableProperty IconName;
        public static BindableProperty GoodsName;
        public static BindableProperty HaveIcon;
        public static BindableProperty OwnTotalCount;
        public static BindableProperty Quality;
        public ItemSlot2 Item;  //铭石
        public int RequiredCount;
        #endregion

        #region 构造函数
        public GoodsSlotModel(ItemSlot2 data, int cnt)
        {
            // Set before SetItem because RefreshDisplay reads it for the count text.
            RequiredCount = cnt;
            // 设置数据
            SetItem(data);
        }
        #endregion

        public void SetItem(ItemSlot2 data)
        {
            Item = data;

            // A null slot hides the icon but leaves the other bound values as they were.
            if (data != null)
            {
                SetValue(HaveIcon, GuiCore.Visibility.Visible);
                RefreshDisplay();
            }
            else
            {
                SetValue(HaveIcon, GuiCore.Visibility.Hidden);
            }
        }

        /// <summary>
        /// Requires a non-null Item. The count is shown as owned/required, in green when the owned
        /// count reaches the requirement and red otherwise. For example, 3 owned of 5 gives a red
        /// "3/5", and a requirement of 0, as key goods use, is always green.
        /// </summary>
        public void RefreshDisplay()
        {
            SetValue(IconName, Item.itemRef.Value.icon);
            SetValue(Quality, Item.itemRef.Value.GetStat12());
            SetValue(GoodsName, GameHelpers.GetItemDisplayName(Item.itemRef.Value.id));

            string count = null;
            if (Item.count >= RequiredCount)
            {
                count = string.Concat(new object[]
				{
					ColorPalette.GreenColor,
					Item.count,
					"/",
					this.RequiredCount
				});
            }
            else
            {
                count = string.Concat(new object[]
				{
					ColorPalette.RedColor,
					Item.count,
					"/",
					this.RequiredCount
				});
            }
            SetValue(OwnTotalCount, count);
        }

        /// <summary>
        /// Registers the five properties; HaveIcon defaults to visible, IconName to an empty string
        /// and Quality to 0.
        /// </summary>
        static GoodsSlotModel()
        {
            IconName = BindableProperty.Register("IconName", typeof(string), typeof(GoodsSlotModel), new PropertyMetadata(""));
            GoodsName = BindableProperty.Register("TGoodsName", typeof(string), typeof(GoodsSlotModel), new PropertyMetadata(null));
            HaveIcon = BindableProperty.Register("HaveIcon", typeof(GuiCore.Visibility), typeof(GoodsSlotModel), new PropertyMetadata(GuiCore.Visibility.Visible, null));
            OwnTotalCount = BindableProperty.Register("OwnTotalCount", typeof(string), typeof(GoodsSlotModel), new PropertyMetadata(null));
            Quality = BindableProperty.Register("Quality", typeof(int), typeof(GoodsSlotModel), new PropertyMetadata(0));
        }
    }
}
