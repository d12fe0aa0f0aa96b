/*
 * One toggle row of the consume-tip list. The constructor stores the id, text, both checked flags
 * and the group name in plain fields, and InitData then copies them into the bound properties.
 * ReloadTips reads these fields back, so they, and not the bound values, carry state across a
 * rebuild.
 */
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace App.ConsumerTips.Models
{
    /// <summary>
    /// 铜币抽卡列表数据管理类
    /// </summary>
    internal class ConsumerTipItem : ViewModelBase
    {
        #region val
        //铜币抽卡列表物品描述
        public static BindableProperty ItemDescriptionProp = BindableProperty.Register("ItemDes", typeof(string), typeof(ConsumerTipItem), new PropertyMetadata(null));
        //铜币抽卡列表按钮所属的组
        public static BindableProperty TabGroupNameProp = BindableProperty.Register("TabGroupName", typeof(string), typeof(ConsumerTipItem), new PropertyMetadata(null));
        //铜币抽卡列表按钮打开状态
        public static BindableProperty OpenCheckedProp = BindableProperty.Register("OpenChecked", typeof(bool), typeof(ConsumerTipItem), new PropertyMetadata(null));
        //铜币抽卡列表按钮关闭状态
        public static BindableProperty CloseCheckedProp = BindableProperty.Register("CloseChecked", typeof(bool), typeof(ConsumerTipItem), new PropertyMetadata(null));

        //背后本身的数据结构中拥有的信息
        public bool IsOpenChecked;
        public bool IsCloseChecked;
        public string TabGroup;
        public string ItemText;
        public int ItemId;
        #endregion

        #region func
        public ConsumerTipItem(int itemId, string itemText, bool openChecked, bool closeChecked, string tabGroup)
        {
            this.ItemId = itemId;
            this.IsOpenChecked = openChecked;
            this.IsCloseChecked = closeChecked;
            this.TabGroup = tabGroup;
            this.ItemText = itemText;
            //初始化物品数据
            InitData();
        }

        private void InitData()
        {
            // The text is shown with the default color tag in front, while the field keeps the
            // text without it, so a rebuild does not add the tag twice.
            SetValue(ItemDescriptionProp, ColorPalette.DefaultColor + ItemText);
            SetValue(OpenCheckedProp, IsOpenChecked);
            SetValue(CloseCheckedProp, IsCloseChecked);
            SetValue(TabGroupNameProp, TabGroup);
        }
        #endregion

    }
}
