/*
 * Builds the bindable display state for one row of an activity or achievement list: a name, an
 * icon, a description, up to four reward slots with currency icons, a progress text and finished
 * or unfinished markers. The PetEntry constructor fills the row through UpdateActivityView, and
 * the TalentEntry constructor fills it through UpdateAchievementView. Only the matching info field
 * is set, so each update method works only on rows built by its own constructor. Both update
 * methods reset the four cost icons, then fill the description, rewards and progress, and end by
 * calling UpdateCompletionState to pick which status marker shows. A reward id above 99 is looked
 * up as an item and shown by its quality-coloured name with the icon collapsed. An id of 99 or
 * less is treated as a wallet type and gets a wallet icon.
 */
using App;
using App.Bindings2;
using App.GameFunctions;
using App.Net.Records;
using App.Pets;
using App.Talents;
using App.Text2;
using global::App.Bindings.Sources;
using BattleCounters;
using Client.Utilities;
using global::Dependency;

namespace Activities
{
    /// <summary>
    /// Derives from ViewModelBase, so every value below is written with SetValue and read by the
    /// bound view through the registered property names.
    /// </summary>
    class ActivityViewModel : ViewModelBase
    {
        /// <summary>
        /// Each Register call ties a name the view binds to, a value type and a default.
        /// ActivityIcon and the four CostTypeIcon slots default to fixed icon names, and the other
        /// texts default to empty.
        /// </summary>
        public static BindableProperty ActivityNameProperty = BindableProperty.Register("ActivityName", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(""));
        public static BindableProperty ActivityIconProperty = BindableProperty.Register("ActivityIcon", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(@"chiyou"));
        public static BindableProperty DesProperty = BindableProperty.Register("Des", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(""));
        public static BindableProperty AttrProperty = BindableProperty.Register("Attr", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(""));
        public static BindableProperty Reward1Property = BindableProperty.Register("Reward1", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(""));
        public static BindableProperty Reward2Property = BindableProperty.Register("Reward2", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(""));
        public static BindableProperty Reward3Property = BindableProperty.Register("Reward3", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(""));
        public static BindableProperty Reward4Property = BindableProperty.Register("Reward4", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(""));
        public static BindableProperty CostTypeIcon1Property = BindableProperty.Register("CostTypeIcon1", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(@"yinbi"));
        public static BindableProperty CostTypeIcon2Property = BindableProperty.Register("CostTypeIcon2", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(@"yinbi"));
        public static BindableProperty CostTypeIcon3Property = BindableProperty.Register("CostTypeIcon3", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(@"yinbi"));
        public static BindableProperty CostTypeIcon4Property = BindableProperty.Register("CostTypeIcon4", typeof(string), typeof(ActivityViewModel), new PropertyMetadata(@"yinbi"));
        /// <summary>
        /// Visibility of the currency icon in each reward slot. The update methods collapse a
        /// slot's icon when its reward id is an item rather than a wallet type.
        /// </summary>
        public static BindableProperty CostTypeIcon1VisibilityProperty = BindableProperty.Register("CostTypeIcon1Visibility", typeof(GuiCore.Visibility), typeof(ActivityViewModel), new PropertyMetadata(GuiCore.Visibility.Visible));
        public static BindableProperty CostTypeIcon2VisibilityProperty = BindableProperty.Register("CostTypeIcon2Visibility", typeof(GuiCore.Visibility), typeof(ActivityViewModel), new PropertyMetadata(GuiCore.Visibility.Visible));
        public static BindableProperty CostTypeIcon3VisibilityProperty = BindableProperty.Register("CostTypeIcon3Visibility", typeof(GuiCore.Visibility), typeof(ActivityViewModel), new PropertyMetadata(GuiCore.Visibility.Visible));
        public static BindableProperty CostTypeIcon4VisibilityProperty = BindableProperty.Register("CostTypeIcon4Visibility", typeof(GuiCore.Visibility), typeof(ActivityViewModel), new PropertyMetadata(GuiCore.Visibility.Visible));
        /// <summary>
        /// IsUnFinished and IsFinished start in opposite states. UpdateCompletionState hides both
        /// and then shows at most one of them.
        /// </summary>
        public static BindableProperty IsUnFinishedProperty = BindableProperty.Register("IsUnFinished", typeof(GuiCore.Visibility), typeof(ActivityViewModel), new PropertyMetadata(GuiCore.Visibility.Visible));
        public static BindableProperty IsFinishedProperty = BindableProperty.Register("IsFinished", typeof(GuiCore.Visibility), typeof(ActivityViewModel), new PropertyMetadata(GuiCore.Visibility.Hidden));

        /// <summary>
        /// Status codes compared with the int passed to UpdateCompletionState. Only the first two
        /// values make a marker visible; any other value, including 2, leaves both markers hidden.
        /// </summary>
        public enum ActivityFinishStatus
        {
            //进行中
            HELPER_STATUS_UNFINISH = 0,
            //已完成
            HELPER_STATUS_FININSH = 1,
            //已领取
            HELPER_STATUS_DONE = 2
        }

        /// <summary>
        /// Set only by the PetEntry constructor and left null on achievement rows, so
        /// UpdateActivityView and BuildDescription must only run on activity rows.
        /// </summary>
        public PetEntry activityInfo;
        /// <summary>
        /// Set only by the TalentEntry constructor and left null on activity rows. FormatRankText
        /// reads its TalentType, so it also needs an achievement row.
        /// </summary>
        public TalentEntry achievementInfo;

        /// <summary>
        /// Requires activity.PetData.Value to be non-null, since the icon, description and rewards
        /// are all read from it.
        /// </summary>
        public ActivityViewModel(PetEntry activity)
        {
            // Stored before anything else because UpdateActivityView and BuildDescription read the
            // entry back from this field rather than from the parameter.
            activityInfo = activity;

            SetValue(ActivityIconProperty, activityInfo.PetData.Value.icon);
            // The name gets the yellow colour markup as a prefix. Every text this class builds
            // follows the same pattern of a colour prefix followed by the text.
            SetValue(ActivityNameProperty, ColorPalette.YellowColor + activityInfo.PetName);
            UpdateActivityView();
        }

        public ActivityViewModel(TalentEntry achievement)
        {
            // Must be stored before UpdateAchievementView runs, since that method reads
            // Requirement, TalentType, Points and IsUnlocked from this field.
            achievementInfo = achievement;
            SetValue(ActivityIconProperty, achievementInfo.Icon);
            SetValue(ActivityNameProperty, ColorPalette.YellowColor + achievementInfo.TalentName);
            UpdateAchievementView();
        }

        /// <summary>
        /// Fills an achievement row from its Requirement record: a description chosen by talent
        /// type, four reward slots built from pairs of requirement fields, points measured against
        /// the target, and the finished marker.
        /// </summary>
        public void UpdateAchievementView()
        {
            StatRecord requirement = achievementInfo.Requirement;

            //===---清除默认信息---
            SetValue(CostTypeIcon1Property, "null");
            // All four icon slots are reset before the reward code runs, because the item branches
            // below never set an icon. A slot whose reward is an item keeps this "null" text.
            SetValue(CostTypeIcon2Property, "null");
            SetValue(CostTypeIcon3Property, "null");
            SetValue(CostTypeIcon4Property, "null");

            //===---描述---
            var localizer = GameGlobals.GetInstance().GetCurrentUserData();
            // Type 212 packs two numbers into attr2. For example, attr2 = 1503 gives itemId 15
            // (1503 / 100) and count 3 (1503 % 100), so the count can only range from 0 to 99.
            if (achievementInfo.TalentType == 212)
            {
                int itemId = requirement.attr2 / 100;
                string itemName = GameGlobals.GetInstance().GetDataManager().RushLayer().FindById(itemId).name;
                int count = requirement.attr2 % 100;
                // LocalizeFormatWith takes the description key followed by alternating placeholder
                // names and values. Each value is wrapped in green and followed by yellow, so the
                // rest of the sentence returns to the base colour.
                SetValue(DesProperty, ColorPalette.YellowColor + localizer.LocalizeFormatWith(false, achievementInfo.Description, new object[]
                {
                    "conAttr1", ColorPalette.GreenColor + itemName + ColorPalette.YellowColor,
                    "conAttr2", ColorPalette.GreenColor + count + ColorPalette.YellowColor
                }));
            }
            else if (achievementInfo.TalentType == 203)
            {
                // For type 203, attr2 is used as a Mission id, and only the conAttr2 placeholder
                // is filled, with that mission's title.
                string targetName = GameGlobals.GetInstance().GetDataManager().Mission().GetItem(requirement.attr2).Value.GetTitle();
                SetValue(DesProperty, ColorPalette.YellowColor + localizer.LocalizeFormatWith(false, achievementInfo.Description, new object[]
                {
                    "conAttr2", ColorPalette.GreenColor + targetName + ColorPalette.YellowColor
                }));
            }
            else if (achievementInfo.TalentType == 202)
            {
                // For type 202, attr2 is used as an InstanceScene id, and its name fills conAttr2.
                string targetName = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(requirement.attr2).Value.name;
                SetValue(DesProperty, ColorPalette.YellowColor + localizer.LocalizeFormatWith(false, achievementInfo.Description, new object[]
                {
                    "conAttr2", ColorPalette.GreenColor + targetName + ColorPalette.YellowColor
                }));
            }
            else if (achievementInfo.TalentType == 207 && requirement.attr2 == 0)
            {
                // Type 207 with attr2 equal to 0 ignores the talent's own description and uses a
                // fixed localization key, filling conAttr1 with GetExtraInt3.
                SetValue(DesProperty, ColorPalette.YellowColor + localizer.LocalizeFormatWith(false, @"chengjiu-lingxing", new object[]
                {
                    "conAttr1", ColorPalette.GreenColor + requirement.GetExtraInt3() + ColorPalette.YellowColor
                }));
            }
            else
            {
                // Every other type fills conAttr1 with GetExtraInt3 and conAttr2 with the raw
                // attr2 number.
                SetValue(DesProperty, ColorPalette.YellowColor + localizer.LocalizeFormatWith(false, achievementInfo.Description, new object[]
                {
                    "conAttr1", ColorPalette.GreenColor + requirement.GetExtraInt3() + ColorPalette.YellowColor,
                    "conAttr2", ColorPalette.GreenColor + requirement.attr2 + ColorPalette.YellowColor
                }));
            }

            // First reward slot: GetExtraInt6 is the reward id and value1 is its amount. The
            // wallet text is computed first and replaced only when the id turns out to be an item.
            string mainReward = GameHelpers.GetWalletText((x.Game.WalletType)requirement.GetExtraInt6(), true);
            // An id above 99 is an item id, so the icon is collapsed and the text becomes the item
            // name prefixed with its quality colour. An id of 99 or less keeps the wallet text and
            // gets a wallet icon.
            if (requirement.GetExtraInt6() > 99)
            {
                SetValue(CostTypeIcon1VisibilityProperty, GuiCore.Visibility.Collapsed);
                mainReward = ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(requirement.GetExtraInt6()).Value.GetQuality()) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(requirement.GetExtraInt6()).Value.name;
            }
            else
            {
                SetValue(CostTypeIcon1VisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(CostTypeIcon1Property, GameHelpers.GetWalletIconName((x.Game.WalletType)requirement.GetExtraInt6()));
            }
            int rewardValue = requirement.value1;
            string reward1 = mainReward + " " + ColorPalette.GreenColor + rewardValue;
            // An amount of 0 or 1 shows the name alone. An amount of 50, for example, gives the
            // name, a space and a green 50.
            if (rewardValue == 0 || rewardValue == 1)
            {
                reward1 = mainReward;
            }
            // The slot is blanked only when the text is exactly "null". Because an amount above 1
            // is appended first, this can only match when the amount was 0 or 1.
            if (reward1 == "null")
            {
                reward1 = "";
            }
            SetValue(Reward1Property, reward1);

            // Slots two to four repeat the same steps with different fields: GetExtraInt8 with
            // value2, GetExtraInt10 with GetExtraInt11, and GetExtraInt12 with GetExtraInt13.
            string addReward1 = GameHelpers.GetWalletText((x.Game.WalletType)requirement.GetExtraInt8(), true);
            if (requirement.GetExtraInt8() > 99)
            {
                SetValue(CostTypeIcon2VisibilityProperty, GuiCore.Visibility.Collapsed);
                addReward1 = ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(requirement.GetExtraInt8()).Value.GetQuality()) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(requirement.GetExtraInt8()).Value.name;
            }
            else
            {
                SetValue(CostTypeIcon2Property, GameHelpers.GetWalletIconName((x.Game.WalletType)requirement.GetExtraInt8()));
                SetValue(CostTypeIcon2VisibilityProperty, GuiCore.Visibility.Visible);
            }
            int addRewardValue1 = requirement.value2;
            string tmpReward1 = addReward1 + " " + ColorPalette.GreenColor + addRewardValue1;
            if (addRewardValue1 == 0 || addRewardValue1 == 1)
            {
                tmpReward1 = addReward1;
            }
            if (tmpReward1 == "null")
            {
                tmpReward1 = "";
            }
            SetValue(Reward2Property, tmpReward1);

            string addReward2 = GameHelpers.GetWalletText((x.Game.WalletType)requirement.GetExtraInt10(), true);
            if (requirement.GetExtraInt10() > 99)
            {
                SetValue(CostTypeIcon3VisibilityProperty, GuiCore.Visibility.Collapsed);
                addReward2 = ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(requirement.GetExtraInt10()).Value.GetQuality()) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(requirement.GetExtraInt10()).Value.name;
            }
            else
            {
                SetValue(CostTypeIcon3Property, GameHelpers.GetWalletIconName((x.Game.WalletType)requirement.GetExtraInt10()));
                SetValue(CostTypeIcon3VisibilityProperty, GuiCore.Visibility.Visible);
            }
            // Unlike the first two slots, the third and fourth take their amounts from
            // GetExtraInt11 and GetExtraInt13 rather than from value fields.
            int addRewardValue2 = requirement.GetExtraInt11();
            string tmpReward2 = addReward2 + " " + ColorPalette.GreenColor + addRewardValue2;
            if (addRewardValue2 == 0 || addRewardValue2 == 1)
            {
                tmpReward2 = addReward2;
            }
            if (tmpReward2 == "null")
            {
                tmpReward2 = "";
            }
            SetValue(Reward3Property, tmpReward2);

            string addReward3 = GameHelpers.GetWalletText((x.Game.WalletType)requirement.GetExtraInt12(), true);
            if (requirement.GetExtraInt12() > 99)
            {
                SetValue(CostTypeIcon4VisibilityProperty, GuiCore.Visibility.Collapsed);
                addReward3 = ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(requirement.GetExtraInt12()).Value.GetQuality()) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(requirement.GetExtraInt12()).Value.name;
            }
            else
            {
                SetValue(CostTypeIcon4Property, GameHelpers.GetWalletIconName((x.Game.WalletType)requirement.GetExtraInt12()));
                SetValue(CostTypeIcon4VisibilityProperty, GuiCore.Visibility.Visible);
            }
            int addRewardValue3 = requirement.GetExtraInt13();
            string tmpReward3 = addReward3 + " " + ColorPalette.GreenColor + addRewardValue3;
            if (addRewardValue3 == 0 || addRewardValue3 == 1)
            {
                tmpReward3 = addReward3;
            }
            if (tmpReward3 == "null")
            {
                tmpReward3 = "";
            }
            SetValue(Reward4Property, tmpReward3);

            //===---进度或目标---
            SetValue(AttrProperty, ColorPalette.DefaultColor + "(" + FormatRankText(achievementInfo.Points, requirement.GetExtraInt3()) + ColorPalette.DefaultColor + ")");

            // The progress text compares Points with GetExtraInt3 through FormatRankText. Status
            // starts at -1, which UpdateCompletionState shows as neither state, so a locked
            // achievement shows no marker; only IsUnlocked switches it to finished.
            int status = -1;

            if (achievementInfo.IsUnlocked)
            {
                status = (int)ActivityFinishStatus.HELPER_STATUS_FININSH;
            }

            UpdateCompletionState(status);
        }

        /// <summary>
        /// Fills an activity row from activityInfo.PetData.Value. Each reward amount is scaled by
        /// the main player's level, and progress and status come from the matching entry in the
        /// assistant counters.
        /// </summary>
        public void UpdateActivityView()
        {
            // Icon slots are reset for the same reason as in the achievement view: the item
            // branches never set an icon.
            SetValue(CostTypeIcon1Property, "null");
            SetValue(CostTypeIcon2Property, "null");
            SetValue(CostTypeIcon3Property, "null");
            SetValue(CostTypeIcon4Property, "null");

            GameFunction function = activityInfo.PetData.Value;
            // The player's level is read once and used as the multiplier for all four reward
            // amounts.
            int playerValue = GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level;
            SetValue(DesProperty, ColorPalette.YellowColor + BuildDescription());

            // Slot ids come from GetAttr3, GetAttr6, GetAttr9 and GetAttr12. They follow the same
            // rule as the achievement view: an id above 99 is an item shown by its coloured name,
            // with the icon collapsed.
            string mainReward = GameHelpers.GetWalletText((x.Game.WalletType)function.GetAttr3(), true);
            if (function.GetAttr3() > 99)
            {
                SetValue(CostTypeIcon1VisibilityProperty, GuiCore.Visibility.Collapsed);
                mainReward = ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(function.GetAttr3()).Value.GetQuality()) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(function.GetAttr3()).Value.name;
            }
            else
            {
                SetValue(CostTypeIcon1VisibilityProperty, GuiCore.Visibility.Visible);
                SetValue(CostTypeIcon1Property, GameHelpers.GetWalletIconName((x.Game.WalletType)function.GetAttr3()));
            }
            // The amount is level times a per-level factor plus a base. At level 30 with GetAttr4
            // = 10 and GetAttr5 = 5, the amount is 305. A result of 0 or 1 drops the number from
            // the text.
            int rewardValue = playerValue * function.GetAttr4() + function.GetAttr5();
            string reward1 = mainReward + " " + ColorPalette.GreenColor + rewardValue;
            if (rewardValue == 0 || rewardValue == 1)
            {
                reward1 = mainReward;
            }
            if (reward1 == "null")
            {
                reward1 = "";
            }
            SetValue(Reward1Property, reward1);

            string addReward1 = GameHelpers.GetWalletText((x.Game.WalletType)function.GetAttr6(), true);
            if (function.GetAttr6() > 99)
            {
                SetValue(CostTypeIcon2VisibilityProperty, GuiCore.Visibility.Collapsed);
                addReward1 = ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(function.GetAttr6()).Value.GetQuality()) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(function.GetAttr6()).Value.name;
            }
            else
            {
                SetValue(CostTypeIcon2Property, GameHelpers.GetWalletIconName((x.Game.WalletType)function.GetAttr6()));
                SetValue(CostTypeIcon2VisibilityProperty, GuiCore.Visibility.Visible);
            }
            // Same formula using GetAttr7 and GetAttr8. Slots three and four use GetAttr10 with
            // GetAttr11, and GetAttr13 with GetAttr14.
            int addRewardValue1 = playerValue * function.GetAttr7() + function.GetAttr8();
            string tmpReward1 = addReward1 + " " + ColorPalette.GreenColor + addRewardValue1;
            if (addRewardValue1 == 0 || addRewardValue1 == 1)
            {
                tmpReward1 = addReward1;
            }
            if (tmpReward1 == "null")
            {
                tmpReward1 = "";
            }
            SetValue(Reward2Property, tmpReward1);

            string addReward2 = GameHelpers.GetWalletText((x.Game.WalletType)function.GetAttr9(), true);
            if (function.GetAttr9() > 99)
            {
                SetValue(CostTypeIcon3VisibilityProperty, GuiCore.Visibility.Collapsed);
                addReward2 = ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(function.GetAttr9()).Value.GetQuality()) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(function.GetAttr9()).Value.name;
            }
            else
            {
                SetValue(CostTypeIcon3Property, GameHelpers.GetWalletIconName((x.Game.WalletType)function.GetAttr9()));
                SetValue(CostTypeIcon3VisibilityProperty, GuiCore.Visibility.Visible);
            }
            int addRewardValue2 = playerValue * function.GetAttr10() + function.GetAttr11();
            string tmpReward2 = addReward2 + " " + ColorPalette.GreenColor + addRewardValue2;
            if (addRewardValue2 == 0 || addRewardValue2 == 1)
            {
                tmpReward2 = addReward2;
            }
            if (tmpReward2 == "null")
            {
                tmpReward2 = "";
            }
            SetValue(Reward3Property, tmpReward2);

            string addReward3 = GameHelpers.GetWalletText((x.Game.WalletType)function.GetAttr12(), true);
            if (function.GetAttr12() > 99)
            {
                SetValue(CostTypeIcon4VisibilityProperty, GuiCore.Visibility.Collapsed);
                addReward3 = ColorPalette.GetLevelColor(GameGlobals.GetInstance().GetDataManager().Item().GetItem(function.GetAttr12()).Value.GetQuality()) + GameGlobals.GetInstance().GetDataManager().Item().GetItem(function.GetAttr12()).Value.name;
            }
            else
            {
                SetValue(CostTypeIcon4Property, GameHelpers.GetWalletIconName((x.Game.WalletType)function.GetAttr12()));
                SetValue(CostTypeIcon4VisibilityProperty, GuiCore.Visibility.Visible);
            }
            int addRewardValue3 = playerValue * function.GetAttr13() + function.GetAttr14();
            string tmpReward3 = addReward3 + " " + ColorPalette.GreenColor + addRewardValue3;
            if (addRewardValue3 == 0 || addRewardValue3 == 1)
            {
                tmpReward3 = addReward3;
            }
            if (tmpReward3 == "null")
            {
                tmpReward3 = "";
            }
            SetValue(Reward4Property, tmpReward3);

            //---进度或目标---
            foreach (CounterValues data in GameGlobals.GetInstance().Assistant.Assistants)
            {
                // A counter entry belongs to this activity when its first count equals PetId. Its
                // third count is the progress and its second count the status code. If no entry
                // matches, Attr and the markers keep their earlier values; if several match, the
                // last one wins.
                if (data.GetFirstCount() == activityInfo.PetId)
                {
                    SetValue(AttrProperty, ColorPalette.DefaultColor + "(" + BuildTaskEntryText(function, data) + ColorPalette.DefaultColor + ")");
                    UpdateCompletionState(data.GetSecondCount());
                }
            }
        }

        /// <summary>
        /// Replaces the `conAttr1` token in the function's description with conAttr1, and
        /// `conAttr2` with a green "state/target" pair that switches back to yellow. For example,
        /// state 2 and conAttr2 5 give a green 2/5. It reads PetData, so only activity rows can
        /// call it.
        /// </summary>
        public string BuildDescription()
        {
            GameFunction function = activityInfo.PetData.Value;
            string tmpDes = function.des.Replace("`conAttr1`", function.conAttr1.ToString());
            tmpDes = tmpDes.Replace("`conAttr2`", string.Format("{0}{1}/{2}{3}", ColorPalette.GreenColor,
                GameGlobals.GetInstance().Assistant.GetAssistantState(function.id), function.conAttr2.ToString(), ColorPalette.YellowColor));
            return tmpDes;
        }

        //get activity progress 
        public string BuildTaskEntryText(GameFunction config, CounterValues data)
        {
            // Builds "current/target" from the counter's third count and conAttr2. Equality is
            // tested first, so 5/5 and even 0/0 are green, 0/5 is red, and 3/5 or a count past the
            // target uses the default colour.
            string attr = "";

            attr = data.GetThirdCount() + "/" + config.conAttr2;
            if (data.GetThirdCount() == config.conAttr2)
            {
                attr = ColorPalette.GreenColor + attr;
            }
            else if (data.GetThirdCount() == 0)
            {
                attr = ColorPalette.RedColor + attr;
            }
            else
            {
                attr = ColorPalette.DefaultColor + attr;
            }

            return attr;
        }

        //get current progress
        public string FormatRankText(int value1, int value2)
        {
            string attr = "";

            // For talent type 213, a lower value is better. A value of 0 shows a localized text
            // instead of numbers, 3/10 is green and 12/10 is red. Other types need value1 to reach
            // value2, so 10/10 is green and 7/10 is red.
            attr = value1 + "/" + value2;

            if (achievementInfo.TalentType == 213)
            {
                if (value1 == 0)
                {
                    attr = ColorPalette.RedColor + GameGlobals.GetInstance().GetCurrentUserData().Translate(@"chengjiu-wupaiming", false);
                }
                else if (value1 <= value2)
                {
                    attr = ColorPalette.GreenColor + attr;
                }
                else
                {
                    attr = ColorPalette.RedColor + attr;
                }
            }
            else
            {
                if (value1 >= value2)
                {
                    attr = ColorPalette.GreenColor + attr;
                }
                else
                {
                    attr = ColorPalette.RedColor + attr;
                }
            }

            return attr;
        }

        //活动是否已完成
        public void UpdateCompletionState(int status)
        {
            // Both markers are hidden first, so each call fully replaces the previous state.
            // Status 0 shows the unfinished marker, 1 shows the finished marker, and anything else
            // leaves both hidden.
            SetValue(IsUnFinishedProperty, GuiCore.Visibility.Hidden);
            SetValue(IsFinishedProperty, GuiCore.Visibility.Hidden);

            switch (status)
            {
                case (int)ActivityFinishStatus.HELPER_STATUS_UNFINISH:
                    SetValue(IsUnFinishedProperty, GuiCore.Visibility.Visible);
                    break;
                case (int)ActivityFinishStatus.HELPER_STATUS_FININSH:
                    SetValue(IsFinishedProperty, GuiCore.Visibility.Visible);
                    break;
                default:
                    return;
            }
        }

    }
}
