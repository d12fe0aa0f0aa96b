/*
 * Row model for one reward item, built from an item id and a count. The constructor looks the id
 * up in the item table and binds the icon, description, a quality value and a display name.
 */
using App;
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using Game.Items3;

namespace App.ArmyReward.Items
{//军团奖励物品
    public class RewardItem : ViewModelBase
    {
        public static readonly BindableProperty IconProp = BindableProperty.Register("Icon", typeof(string), typeof(RewardItem), new PropertyMetadata(""));
        public static readonly BindableProperty ItemNameProp = BindableProperty.Register("ItemName", typeof(string), typeof(RewardItem), new PropertyMetadata(""));
        public static readonly BindableProperty DescriptionProp = BindableProperty.Register("Des", typeof(string), typeof(RewardItem), new PropertyMetadata(""));

        public static readonly BindableProperty TextProp = BindableProperty.Register("Text", typeof(string), typeof(RewardItem), new PropertyMetadata(""));

        public static BindableProperty QualityProp = BindableProperty.Register("Quality", typeof(int), typeof(RewardItem), new PropertyMetadata(1));

        /// <summary>
        /// Kept so the reward model can restore the selection by id after the list is rebuilt.
        /// </summary>
        public int ItemId;

        public RewardItem(int id, int num)
        {
            this.ItemId = id;
            ItemRecord dc = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(id).Record;
            SetValue(IconProp, dc.icon);
            // The name is colored by the record's GetStat12 value, followed by the default color
            // and the count. For a count of 3 the text ends with "X3".
            SetValue(ItemNameProp, ColorPalette.GetLevelColor(dc.GetStat12()) + dc.name + ColorPalette.DefaultColor + "X" + num);
            SetValue(DescriptionProp, dc.des);
            SetValue(QualityProp, dc.GetStat12());
        }
    }

}
