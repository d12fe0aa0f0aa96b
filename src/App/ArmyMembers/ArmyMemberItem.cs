/*
 * Wraps one player profile as a row for an army member list. The constructor turns the name,
 * level, rank, coins, guild id and guild name into display strings. Most get the default color tag
 * in front and the coins get the yellow tag. It also keeps the profile itself, so a list owner can
 * recover the player behind a selected row.
 */
using App.Bindings2;
using App.Text2;
using global::App.Bindings.Sources;
using global::Dependency;
using MyArmyModel;
using PlayerProfile;

namespace App.ArmyMembers
{
    public class ArmyMemberItem : ViewModelBase//军团成员
    {
        //成员信息   
        public static BindableProperty ArmyNameProp = BindableProperty.Register("ItemArmyName", typeof(string), typeof(ArmyMemberItem), new PropertyMetadata(null));
        public static BindableProperty ArmyLevelProp = BindableProperty.Register("ItemArmyLv", typeof(string), typeof(ArmyMemberItem), new PropertyMetadata(null));
        public static BindableProperty PositionProp = BindableProperty.Register("ItemPosition", typeof(string), typeof(ArmyMemberItem), new PropertyMetadata(null));
        public static BindableProperty ContributionProp = BindableProperty.Register("ItemContribution", typeof(string), typeof(ArmyMemberItem), new PropertyMetadata(null));
        public static BindableProperty RankProp = BindableProperty.Register("ItemRank", typeof(string), typeof(ArmyMemberItem), new PropertyMetadata(null));
        public static BindableProperty DataProp = BindableProperty.Register("ItemData", typeof(string), typeof(ArmyMemberItem), new PropertyMetadata(null));

        /// <summary>
        /// The source profile, read back when this row becomes the selected item of a member list.
        /// </summary>
        public PlayerProfileData MemberData;

        public ArmyMemberItem(PlayerProfileData playerinfo)
        {
            this.MemberData = playerinfo;
            SetValue(ArmyNameProp, ColorPalette.DefaultColor + playerinfo.GetName());
            SetValue(ArmyLevelProp, ColorPalette.DefaultColor + playerinfo.lv.ToString());
            // The position text comes from the rank and has no color prefix. A caller that remaps
            // ranks first, as the other-army member list does with 500 and 3, gets the name for
            // the remapped rank.
            SetValue(PositionProp, MyArmyViewModel.GetPositionName(playerinfo.GetRank()));

            SetValue(ContributionProp, ColorPalette.YellowColor + playerinfo.GetCoins().ToString());
            SetValue(RankProp, ColorPalette.DefaultColor + playerinfo.GetGuildId().ToString());

            SetValue(DataProp, ColorPalette.DefaultColor + playerinfo.GetGuildName());
        }
    }

}
