/*
 * One row of the application list, built from a player record. For a real applicant, each text
 * column gets the default color code in front, and the player's uid is kept for the answer
 * buttons. A placeholder row shows only a yellow prompt in the job column and leaves every other
 * column at its null default.
 */
namespace App.Army.ApplyItems
{
    using App.Bindings2;
    using App.Text2;
    using global::App.Bindings.Sources;
    using global::Dependency;
    using PlayerInfo;

    public class ArmyApplyItem : ViewModelBase
    {
        public static BindableProperty ItemArmyName;
        public static BindableProperty ItemArmyLv;
        public static BindableProperty ItemJob;
        public static BindableProperty ItemRank;
        public static BindableProperty ItemData;
        /// <summary>
        /// Stays 0 on a placeholder row. ArmyApplyViewModel copies it to its selected id whenever
        /// the row is selected.
        /// </summary>
        public int armyId;
        private string color;
        /// <summary>
        /// Set on the last row when the formation is not full. Selecting such a row requests the
        /// next page instead of picking an applicant.
        /// </summary>
        public bool isPlaceholder;

        static ArmyApplyItem()
        {
            ItemArmyName = BindableProperty.Register("ItemArmyName", typeof(string), typeof(ArmyApplyItem), new PropertyMetadata(null));
            ItemArmyLv = BindableProperty.Register("ItemArmyLv", typeof(string), typeof(ArmyApplyItem), new PropertyMetadata(null));
            ItemJob = BindableProperty.Register("ItemJob", typeof(string), typeof(ArmyApplyItem), new PropertyMetadata(null));
            ItemRank = BindableProperty.Register("ItemRank", typeof(string), typeof(ArmyApplyItem), new PropertyMetadata(null));
            ItemData = BindableProperty.Register("ItemData", typeof(string), typeof(ArmyApplyItem), new PropertyMetadata(null));
        }

        public ArmyApplyItem(PlayerInfoData a, bool b)
        {
            this.isPlaceholder = b;
            if (b)
            {
                // The prompt starts with a run of spaces. Nothing from a is read on this path, so
                // that record's own data is not shown on this row.
                this.SetValue(ItemJob, "                              " + ColorPalette.YellowColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("juntuan-dianjixianshixiayiye", false));
            }
            else
            {
                this.armyId = a.uid;
                this.color = ColorPalette.DefaultColor;
                this.SetValue(ItemArmyName, this.color + a.GetName());
                this.SetValue(ItemArmyLv, this.color + a.lv.ToString());
                // The job title is looked up in the profession table by the player's rank rather
                // than read from the record itself.
                this.SetValue(ItemJob, this.color + GameGlobals.GetInstance().GetDataManager().Profession().GetItem(a.GetRank()).Value.GetTitle());
                this.SetValue(ItemRank, this.color + a.GetScore());
                this.SetValue(ItemData, this.color + a.GetGuildName());
            }
        }
    }
}
