/*
 * Turns one PlayerProfileData into a bindable row of the member list. The static constructor
 * registers six string properties, and the instance constructor fills them with colour-prefixed
 * text from the profile. The position text comes from MyArmyViewModel.GetPositionName applied to
 * the profile's rank, so it reflects the rank remapping that MyArmyViewModel does before it builds
 * rows.
 */
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using MyArmyModel;
using PlayerProfile;
namespace MyArmyMemberItems
{
    public class MyArmyMemberItem:ViewModelBase
    {
        public static BindableProperty ItemArmyName;

        public static BindableProperty ItemArmyLv;

        public static BindableProperty ItemPosition;

        public static BindableProperty ItemContribution;

        public static BindableProperty ItemRank;

        public static BindableProperty ItemData;

        /// <summary>
        /// Kept so that MyArmyViewModel can restore a selection by uid and expose the selected
        /// profile to the view.
        /// </summary>
        public PlayerProfileData member;

        public MyArmyMemberItem(PlayerProfileData data)
        {
            // data must not be null: every property below is read from it.
            this.member = data;
            this.SetValue(MyArmyMemberItem.ItemArmyName, ColorPalette.DefaultColor + data.GetName());
            this.SetValue(MyArmyMemberItem.ItemArmyLv, ColorPalette.DefaultColor + data.lv.ToString());
            this.SetValue(MyArmyMemberItem.ItemPosition, MyArmyViewModel.GetPositionName(data.GetRank()));
            this.SetValue(MyArmyMemberItem.ItemContribution, ColorPalette.YellowColor + data.GetCoins().ToString());
            // ItemRank shows the profile's GetGuildId value, and ItemData shows GetGuildName.
            this.SetValue(MyArmyMemberItem.ItemRank, ColorPalette.DefaultColor + data.GetGuildId().ToString());
            this.SetValue(MyArmyMemberItem.ItemData, ColorPalette.DefaultColor + data.GetGuildName());
        }

        static MyArmyMemberItem()
        {
            ItemArmyName = BindableProperty.Register("ItemArmyName", typeof(string), typeof(MyArmyMemberItem), new PropertyMetadata(null));
            ItemArmyLv = BindableProperty.Register("ItemArmyLv", typeof(string), typeof(MyArmyMemberItem), new PropertyMetadata(null));
            ItemPosition = BindableProperty.Register("ItemPosition", typeof(string), typeof(MyArmyMemberItem), new PropertyMetadata(null));
            ItemContribution = BindableProperty.Register("ItemContribution", typeof(string), typeof(MyArmyMemberItem), new PropertyMetadata(null));
            ItemRank = BindableProperty.Register("ItemRank", typeof(string), typeof(MyArmyMemberItem), new PropertyMetadata(null));
            ItemData = BindableProperty.Register("ItemData", typeof(string), typeof(MyArmyMemberItem), new PropertyMetadata(null));
        }
    }
}
