/*
 * Drives a view model for a timed three-card panel: the bindable properties carry texts, icons,
 * qualities, flags and visibilities to the bound view, and the class fills them from the local
 * player state, the game data tables and the server time. The constructor subscribes to two
 * event-bus messages. It then calls InitActivityInfo, which sets the fixed texts and may start two
 * per-second countdown coroutines, and RefreshCards, which loads the three card ids and the
 * current answer and sets every card slot. Both event handlers and the end of the reminder
 * countdown call RefreshCards again, and each call overwrites the whole card state. The activity
 * countdown closes the entry view when it reaches zero, and Dispose removes the two subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Bindings2;
using App.Events;
using App.Explore;
using App.Localization;
using App.Messages.Equipment;
using App.Text2;
using App2;
using ArmyEvents;
using Client.Utilities;
using Game.Items3;
using Logging;
using Messages;
using QuizModel;

namespace LuckyActivity
{
    //秘境界面元素
    class ActivityPanel3 : global::Dependency.ViewModelBase, IDisposable
    {
        /// <summary>
        /// Each static BindableProperty below is registered under its own name with this class as
        /// owner, and SetValue on an instance changes what the bound view shows. RuleDescription is
        /// written once in InitActivityInfo with translated text prefixed by the yellow color.
        /// </summary>
        public static BindableProperty RuleDescription = BindableProperty.Register("RuleDescription", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //新幸运儿
        public static BindableProperty ThisRoundLuckyMan = BindableProperty.Register("ThisRoundLuckyMan", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //秘境玩法描述
        public static BindableProperty GameDescription = BindableProperty.Register("GameDescription", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //抽卡剩余时间提醒
        public static BindableProperty RemindRemainedTime = BindableProperty.Register("RemindRemainedTime", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //R抽卡剩余时间提醒
        public static BindableProperty RRemainedTime = BindableProperty.Register("RRemainedTime", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //区域提醒
        public static BindableProperty RemindArea = BindableProperty.Register("RemindArea", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));

        /// <summary>
        /// Filled by RefreshCards from the question table row for RushState.QuestionId, prefixed
        /// with the default color. The early return for the reminder window skips it, so it keeps
        /// its previous value there.
        /// </summary>
        public static BindableProperty QuestionDescription = BindableProperty.Register("QuestionDescription", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //秘境活动倒计时
        public static BindableProperty ActivityCountDown = BindableProperty.Register("ActivityCountDown", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// Rewritten once a second by RunActivityCountdown with the formatted time left.
        /// </summary>
        public static BindableProperty RemaindedTime = BindableProperty.Register("RemaindedTime", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// Holds one of two fixed strings chosen by the parity of RushState.QuestionId: "jian" when
        /// it is even, "jia" when it is odd.
        /// </summary>
        public static BindableProperty PeopleMoreLess = BindableProperty.Register("PeopleMoreLess", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //活动图标
        public static BindableProperty QuestionIcon = BindableProperty.Register("QuestionIcon", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //卡片1Icon
        public static BindableProperty Icon1 = BindableProperty.Register("Icon1", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //卡片1Icon名字
        public static BindableProperty IconName1 = BindableProperty.Register("IconName1", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// Icon and name of card 1's reward item. They come from the item table row whose key is
        /// the GetKind value of the card's explore card row. The sets for cards 2 and 3 work the
        /// same way with cardIds[1] and cardIds[2].
        /// </summary>
        public static BindableProperty SmallReward1 = BindableProperty.Register("SmallReward1", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty SmallRewardName1 = BindableProperty.Register("SmallRewardName1", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //卡片2Icon
        public static BindableProperty Icon2 = BindableProperty.Register("Icon2", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty IconName2 = BindableProperty.Register("IconName2", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty SmallReward2 = BindableProperty.Register("SmallReward2", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty SmallRewardName2 = BindableProperty.Register("SmallRewardName2", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //卡片3Icon
        public static BindableProperty Icon3 = BindableProperty.Register("Icon3", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty IconName3 = BindableProperty.Register("IconName3", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty SmallReward3 = BindableProperty.Register("SmallReward3", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty SmallRewardName3 = BindableProperty.Register("SmallRewardName3", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //卡片Icon按钮状态
        public static BindableProperty BtnDisabledState1 = BindableProperty.Register("BtnDisabledState1", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty BtnDisabledState2 = BindableProperty.Register("BtnDisabledState2", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty BtnDisabledState3 = BindableProperty.Register("BtnDisabledState3", typeof(string), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //卡片Icon品质
        public static BindableProperty Quality1 = BindableProperty.Register("Quality1", typeof(int), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(1));
        /// <summary>
        /// Quality values come from GetStat12 of each card's reward item and stay at the registered
        /// default of 1 until RefreshCards runs.
        /// </summary>
        public static BindableProperty Quality2 = BindableProperty.Register("Quality2", typeof(int), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(1));
        public static BindableProperty Quality3 = BindableProperty.Register("Quality3", typeof(int), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(1));
        //卡片Icon状态是否可点击
        public static BindableProperty Disabled1 = BindableProperty.Register("Disabled1", typeof(bool), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// Written together through SetDisabled. In UpdateSelectedCard the matched card gets false
        /// and the other two get true.
        /// </summary>
        public static BindableProperty Disabled2 = BindableProperty.Register("Disabled2", typeof(bool), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty Disabled3 = BindableProperty.Register("Disabled3", typeof(bool), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //卡片Icon状态是否可点击
        public static BindableProperty DisabledClick1 = BindableProperty.Register("DisabledClick1", typeof(bool), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        /// <summary>
        /// Written together through SetDisabledClick. It uses the same per-card pattern as the
        /// Disabled flags, except that every value is false when no card matches.
        /// </summary>
        public static BindableProperty DisabledClick2 = BindableProperty.Register("DisabledClick2", typeof(bool), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        public static BindableProperty DisabledClick3 = BindableProperty.Register("DisabledClick3", typeof(bool), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(null));
        //是否显示点击后Icon状态
        public static BindableProperty ShowIcon1Click = BindableProperty.Register("ShowIcon1Click", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        /// <summary>
        /// Only the matched card's entry is set to Visible, and every entry is Hidden when no card
        /// matches or no card is chosen.
        /// </summary>
        public static BindableProperty ShowIcon2Click = BindableProperty.Register("ShowIcon2Click", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        public static BindableProperty ShowIcon3Click = BindableProperty.Register("ShowIcon3Click", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        //卡片牌显示隐藏状态
        public static BindableProperty ShowKapai1 = BindableProperty.Register("ShowKapai1", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        /// <summary>
        /// RefreshCards always sets ShowKapai1 and ShowKapai2 to opposite values. Kapai1 shows
        /// inside the reminder window (RemainedSeconds below 1800), and Kapai2 shows otherwise.
        /// </summary>
        public static BindableProperty ShowKapai2 = BindableProperty.Register("ShowKapai2", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        //卡片Icon置灰状态
        public static BindableProperty ShowDisGray1 = BindableProperty.Register("ShowDisGray1", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        /// <summary>
        /// Gray overlays: every card that is not the matched one is Visible, and all three are
        /// Visible when nothing matches or ExploreId is 0.
        /// </summary>
        public static BindableProperty ShowDisGray2 = BindableProperty.Register("ShowDisGray2", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        public static BindableProperty ShowDisGray3 = BindableProperty.Register("ShowDisGray3", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        //卡片Icon显示感叹号状态
        public static BindableProperty ShowDisClick1 = BindableProperty.Register("ShowDisClick1", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        /// <summary>
        /// Marker shown only over the matched card.
        /// </summary>
        public static BindableProperty ShowDisClick2 = BindableProperty.Register("ShowDisClick2", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));
        public static BindableProperty ShowDisClick3 = BindableProperty.Register("ShowDisClick3", typeof(GuiCore.Visibility), typeof(ActivityPanel3), new global::App.Bindings.Sources.PropertyMetadata(GuiCore.Visibility.Hidden, null));

        /// <summary>
        /// Source of every translated string set in InitActivityInfo, taken from the current user
        /// data in the constructor.
        /// </summary>
        private TextLocalizer localizer;
        //活动倒计时总秒数
        public int ActivityCountdownSeconds = 0;
        //距离上一次活动剩余秒数
        public int RemainedSeconds = 0;
        //本轮卡1Id
        public int Reward1Index = 0;
        //本轮卡2Id
        public int Reward2Index = 0;
        //本轮卡3Id
        public int Reward3Index = 0;
        /// <summary>
        /// Card ids for the round, reread from Rewards.AnswerIds on every RefreshCards call.
        /// Entries 0, 1 and 2 are indexed directly, so the list must hold at least three items.
        /// </summary>
        private System.Collections.Generic.List<int> cardIds;
        //卡片状态
        public AnswerInfo RushState;
        /// <summary>
        /// Closed by RunActivityCountdown when its count reaches zero.
        /// </summary>
        private ExploreEntryView entryView;
        //参与人数多少
        private int participantCount;
        /// <summary>
        /// Kept so that Dispose can unsubscribe; both handlers only rerun RefreshCards.
        /// </summary>
        private App.Events.EventSubscription exploreIdSubscription;
        private App.Events.EventSubscription exploreInfoSubscription;

        /// <summary>
        /// Handlers are attached first. InitActivityInfo then sets texts and timers, and
        /// RefreshCards fills the cards. RefreshCards recomputes RemainedSeconds from the current
        /// time itself, so it does not depend on the value left by InitActivityInfo.
        /// </summary>
        public ActivityPanel3(ExploreEntryView entry) {
            localizer = GameGlobals.GetInstance().GetCurrentUserData();
            entryView = entry;
            exploreIdSubscription = EventBus.Subscribe(MessageKeys.MisteriosoExploreIdInfo);
            exploreIdSubscription.Handler = OnExploreIdInfo;
            exploreInfoSubscription = EventBus.Subscribe(MessageKeys.MisteriosoExploreInfo);
            exploreInfoSubscription.Handler = OnExploreInfo;
            InitActivityInfo();
            RefreshCards();
        }

        /// <summary>
        /// Each subscription is checked for null before it is removed. The countdown coroutines are
        /// not touched here.
        /// </summary>
        public void Dispose() {
            if (exploreIdSubscription != null) {
                exploreIdSubscription.Unsubscribe();
            }
            if (exploreInfoSubscription != null) {
                exploreInfoSubscription.Unsubscribe();
            }
        }

        /// <summary>
        /// Sets the static texts, computes two time offsets from item 1002 in the player's Invites
        /// and the server time, and starts the matching countdowns.
        /// </summary>
        private void InitActivityInfo() {
            SetValue(RuleDescription, ColorPalette.YellowColor + localizer.Translate("mijing-mijingshuoming", false));
            SetValue(RemindArea, ColorPalette.YellowColor + localizer.Translate("mijing-tishiqu", false));
            SetValue(GameDescription, localizer.Localize("mijing-mijingshuomingxinxi"));
            // The "Count" placeholder is filled with Rewards.QuestionIndex, the same value
            // RefreshCards stores in participantCount.
            SetValue(ThisRoundLuckyMan, ColorPalette.YellowColor + localizer.LocalizeFormatWith(false, "mijing-xinyunxing", new object[] { "Count", GameGlobals.GetInstance().GetLocalPlayerState().Rewards.QuestionIndex }));
            DateTime dt = GameHelpers.GetCurrentServerTime();
            DateTime moonStartTime;
            // GetGrade gives the target time for the activity countdown, and GetSlot gives the
            // time that RemainedSeconds is measured from. Both are read as half-hour indices on
            // today's server date.
            EquipmentMessage moonInfoTem = GameGlobals.GetInstance().GetLocalPlayerState().Invites.FindItem(1002);
            // Index v maps to v/2 hours, plus 30 minutes when v is odd: 27 gives 13:30 and 28
            // gives 14:00. A value of 48 or more gives hour 24, and the DateTime constructor
            // throws.
            if (moonInfoTem.GetGrade() % 2 == 0) {
                moonStartTime = new DateTime(dt.Year, dt.Month, dt.Day, moonInfoTem.GetGrade() / 2, 0, 0, 0);
            } else {
                moonStartTime = new DateTime(dt.Year, dt.Month, dt.Day, moonInfoTem.GetGrade() / 2, 30, 0, 0);
            }
            // Only the hour, minute and second parts of the difference are summed, so whole days
            // are dropped. For example, target 13:30:00 and now 12:00:10 give 1:29:50, which is
            // 5390 seconds. If the target has already passed, the sum is zero or negative, and the
            // coroutine closes the view on its first step.
            TimeSpan ts = moonStartTime - dt;
            ActivityCountdownSeconds = ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds;
            SetValue(ActivityCountDown, localizer.Localize("mijing-huodongdaojishi"));
            // Runs on the global task manager, not on a component owned by this panel.
            GameGlobals.GetInstance().TaskManager.StartCoroutine(RunActivityCountdown(ActivityCountdownSeconds), 0);
            DebugLog.LogInfo("m_activityCountDownTime " + ActivityCountdownSeconds);
            DateTime moonEndTime;
            if (moonInfoTem.GetSlot() % 2 == 0) {
                moonEndTime = new DateTime(dt.Year, dt.Month, dt.Day, moonInfoTem.GetSlot() / 2, 0, 0, 0);
            } else {
                moonEndTime = new DateTime(dt.Year, dt.Month, dt.Day, moonInfoTem.GetSlot() / 2, 30, 0, 0);
            }
            // Only minutes and seconds of the elapsed time are kept, so a full hour is dropped.
            // Slot 14:00 with now 14:10:05 gives 605.
            TimeSpan ts1 = dt - moonEndTime;
            RemainedSeconds = ts1.Minutes * 60 + ts1.Seconds;
            DebugLog.LogError("m_remainedTime " + RemainedSeconds);
            // The reminder runs only within 1800 seconds (30 minutes) of the slot time. A negative
            // value, when the slot time is still ahead, also passes this check and gives a count
            // above 1800.
            if (RemainedSeconds < 1800) {
                int kpp = 0;
                // Zero gives the full 1800. Any other value gives the remainder, so 605 leads to
                // 1195 seconds; for zero the else formula would give the same result.
                if (RemainedSeconds == 0) {
                    kpp = 1800;
                }
                else {
                    kpp = 1800 - RemainedSeconds;
                }
                SetValue(RemindRemainedTime, localizer.Localize("mijing-tishishengyushijian"));
                // When this count ends, RunRemindCountdown calls RefreshCards, which recomputes
                // RemainedSeconds from the current time.
                GameGlobals.GetInstance().TaskManager.StartCoroutine(RunRemindCountdown(kpp), 0);
            }
        }

        /// <summary>
        /// Reads the card ids, the current answer and the question index from Rewards, fills all
        /// three card slots, then chooses the panel layout. Inside the reminder window it
        /// highlights the chosen card and returns. With no card chosen (ExploreId 0) it grays
        /// everything. Otherwise it shows the question and highlights the chosen card.
        /// </summary>
        private void RefreshCards() {
            cardIds = GameGlobals.GetInstance().GetLocalPlayerState().Rewards.AnswerIds;
            RushState = GameGlobals.GetInstance().GetLocalPlayerState().Rewards.CurrentAnswer;
            participantCount = GameGlobals.GetInstance().GetLocalPlayerState().Rewards.QuestionIndex;
            // Two-step lookup: the explore card row for the id supplies GetKind, which is the key
            // into the item table for the reward item. Each lookup reads .Value directly.
            ItemRecord GetItemReward1 = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[0]).Value.GetKind()).Value;
            ItemRecord GetItemReward2 = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[1]).Value.GetKind()).Value;
            ItemRecord GetItemReward3 = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[2]).Value.GetKind()).Value;
            Reward1Index = cardIds[0];
            SetValue(Icon1, GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[0]).Value.icon);
            SetValue(IconName1, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[0]).Value.name);
            SetValue(SmallReward1, GetItemReward1.icon);
            SetValue(Quality1, GetItemReward1.GetStat12());
            SetValue(SmallRewardName1, ColorPalette.DefaultColor + GetItemReward1.name);
            Reward2Index = cardIds[1];
            SetValue(Icon2, GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[1]).Value.icon);
            SetValue(IconName2, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[1]).Value.name);
            SetValue(SmallReward2, GetItemReward2.icon);
            SetValue(Quality2, GetItemReward2.GetStat12());
            SetValue(SmallRewardName2, ColorPalette.DefaultColor + GetItemReward2.name);
            Reward3Index = cardIds[2];
            SetValue(Icon3, GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[2]).Value.icon);
            SetValue(IconName3, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[2]).Value.name);
            SetValue(SmallReward3, GetItemReward3.icon);
            SetValue(Quality3, GetItemReward3.GetStat12());
            SetValue(SmallRewardName3, ColorPalette.DefaultColor + GetItemReward3.name);
            // Recomputed here from the current server time, using the same half-hour mapping as
            // InitActivityInfo, so a refresh from an event or from the reminder coroutine sees the
            // present offset.
            EquipmentMessage moonInfoTem = GameGlobals.GetInstance().GetLocalPlayerState().Invites.FindItem(1002);
            DateTime dtLisit = GameHelpers.GetCurrentServerTime();
            DateTime moonEndTime;
            if (moonInfoTem.GetSlot() % 2 == 0) {
                moonEndTime = new DateTime(dtLisit.Year, dtLisit.Month, dtLisit.Day, moonInfoTem.GetSlot() / 2, 0, 0, 0);
            }
            else {
                moonEndTime = new DateTime(dtLisit.Year, dtLisit.Month, dtLisit.Day, moonInfoTem.GetSlot() / 2, 30, 0, 0);
            }
            TimeSpan ts1 = dtLisit - moonEndTime;
            RemainedSeconds = ts1.Minutes * 60 + ts1.Seconds;
            // Inside the window only the selection state and the card face change, and the
            // question text and PeopleMoreLess are left as they were.
            if (RemainedSeconds < 1800) {
                UpdateSelectedCard();
                SetValue(ShowKapai1, GuiCore.Visibility.Visible);
                SetValue(ShowKapai2, GuiCore.Visibility.Hidden);
                return;
            }

            SetValue(ShowKapai1, GuiCore.Visibility.Hidden);
            SetValue(ShowKapai2, GuiCore.Visibility.Visible);

            // With ExploreId 0, every card is grayed but left enabled, no marker or click state is
            // shown, and each icon name gets the "-hui" suffix, replacing the icons set above.
            if (RushState.ExploreId == 0) {
                SetDisGray(GuiCore.Visibility.Visible, GuiCore.Visibility.Visible, GuiCore.Visibility.Visible);
                SetDisabled(false, false, false);
                SetDisClick(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);
                SetDisabledClick(false, false, false);
                SetIconClick(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);
                //卡片组icon置灰显示
                SetValue(Icon1, GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[0]).Value.icon + "-hui");
                SetValue(Icon2, GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[1]).Value.icon + "-hui");
                SetValue(Icon3, GameGlobals.GetInstance().GetDataManager().GetExploreCardTable().GetItem(cardIds[2]).Value.icon + "-hui");

                if (RushState.QuestionId % 2 == 0) {
                    SetValue(PeopleMoreLess, "jian");
                }
                else {
                    SetValue(PeopleMoreLess, "jia");
                }
                // Question table row for RushState.QuestionId, read with .Value directly.
                App.Items5.ItemInfo IdAtt = GameGlobals.GetInstance().GetDataManager().GetQuestionTable().GetItem(RushState.QuestionId).Value;
                SetValue(QuestionDescription, ColorPalette.DefaultColor + IdAtt.info);
                SetValue(QuestionIcon, IdAtt.icon);
                return;
            }

            // A nonzero ExploreId outside the window shows the question and then marks the
            // matching card.
            if (RushState.QuestionId % 2 == 0) {
                SetValue(PeopleMoreLess, "jian");
            }
            else {
                SetValue(PeopleMoreLess, "jia");
            }
            App.Items5.ItemInfo IdAttt = GameGlobals.GetInstance().GetDataManager().GetQuestionTable().GetItem(RushState.QuestionId).Value;
            SetValue(QuestionDescription, ColorPalette.DefaultColor + IdAttt.info);
            SetValue(QuestionIcon, IdAttt.icon);
            UpdateSelectedCard();

        }

        /// <summary>
        /// Searches cardIds linearly for RushState.ExploreId, and index ends equal to cardIds.Count
        /// when nothing matches. With cardIds [11, 22, 33] and ExploreId 22, index is 1: card 2
        /// loses its gray overlay and shows its marker and click state, while cards 1 and 3 are
        /// grayed with Disabled and DisabledClick true.
        /// </summary>
        private void UpdateSelectedCard() {
            int index = 0;
            for (; index < cardIds.Count; index++) {
                if (RushState.ExploreId == cardIds[index]) {
                    break;
                }
            }
            if (index == 0) {
                SetDisGray(GuiCore.Visibility.Hidden, GuiCore.Visibility.Visible, GuiCore.Visibility.Visible);
                SetDisabled(false, true, true);
                SetDisClick(GuiCore.Visibility.Visible, GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);

                SetDisabledClick(false, true, true);
                SetIconClick(GuiCore.Visibility.Visible, GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);
            }
            if (index == 1) {
                SetDisGray(GuiCore.Visibility.Visible, GuiCore.Visibility.Hidden, GuiCore.Visibility.Visible);
                SetDisabled(true, false, true);
                SetDisClick(GuiCore.Visibility.Hidden, GuiCore.Visibility.Visible, GuiCore.Visibility.Hidden);

                SetDisabledClick(true, false, true);
                SetIconClick(GuiCore.Visibility.Hidden, GuiCore.Visibility.Visible, GuiCore.Visibility.Hidden);
            }
            if (index == 2) {
                SetDisGray(GuiCore.Visibility.Visible, GuiCore.Visibility.Visible, GuiCore.Visibility.Hidden);
                SetDisabled(true, true, false);
                SetDisClick(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden, GuiCore.Visibility.Visible);

                SetDisabledClick(true, true, false);
                SetIconClick(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden, GuiCore.Visibility.Visible);
            }
            // No match: all three cards are grayed with Disabled true, but DisabledClick is false
            // and no marker shows.
            if (index >= cardIds.Count) {
                SetDisGray(GuiCore.Visibility.Visible, GuiCore.Visibility.Visible, GuiCore.Visibility.Visible);
                SetDisabled(true, true, true);
                SetDisClick(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);

                SetDisabledClick(false, false, false);
                SetIconClick(GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden, GuiCore.Visibility.Hidden);
            }
        }

        /// <summary>
        /// Each of the five helpers below writes one property per card, for card 1, 2 and 3 in
        /// argument order.
        /// </summary>
        private void SetDisabled(bool first, bool second, bool third) {
            SetValue(Disabled1, first);
            SetValue(Disabled2, second);
            SetValue(Disabled3, third);
        }

        private void SetDisabledClick(bool first, bool second, bool third) {
            SetValue(DisabledClick1, first);
            SetValue(DisabledClick2, second);
            SetValue(DisabledClick3, third);
        }

        private void SetDisGray(GuiCore.Visibility first, GuiCore.Visibility second, GuiCore.Visibility third) {
            SetValue(ShowDisGray1, first);
            SetValue(ShowDisGray2, second);
            SetValue(ShowDisGray3, third);
        }

        private void SetDisClick(GuiCore.Visibility first, GuiCore.Visibility second, GuiCore.Visibility third) {
            SetValue(ShowDisClick1, first);
            SetValue(ShowDisClick2, second);
            SetValue(ShowDisClick3, third);
        }

        private void SetIconClick(GuiCore.Visibility first, GuiCore.Visibility second, GuiCore.Visibility third) {
            SetValue(ShowIcon1Click, first);
            SetValue(ShowIcon2Click, second);
            SetValue(ShowIcon3Click, third);
        }

        /// <summary>
        /// Decrements before formatting, so the first text shown is totalSeconds minus 1. With 3,
        /// it shows 2, 1 and 0 about a second apart, then calls RefreshCards after roughly 3
        /// seconds and stops.
        /// </summary>
        private System.Collections.IEnumerator RunRemindCountdown(int totalSeconds) {
            int seconds = totalSeconds;
            string str = "";
            float d = .0f;
            while (true) {
                if (seconds <= 0) {
                    //减到0结束循环倒计时
                    RefreshCards();
                    yield break;
                }
                seconds -= 1;
                str = ColorPalette.GreenColor + GameHelpers.FormatClock(seconds);
                SetValue(ActivityPanel3.RRemainedTime, ColorPalette.GreenColor + str);
                d = 1.0f;
                // Waits about one second by subtracting Time.deltaTime each frame. Time left over
                // from a long frame is discarded when the next second starts.
                while (d > 0) {
                    d -= Time.deltaTime;
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Same timing as RunRemindCountdown, but at zero it closes entryView instead of
        /// refreshing, and it writes RemaindedTime.
        /// </summary>
        private System.Collections.IEnumerator RunActivityCountdown(int totalSeconds) {
            int seconds = totalSeconds;
            string str = "";
            float d = .0f;
            while (true) {
                if (seconds <= 0) {
                    //减到0结束循环倒计时
                    entryView.CloseView();
                    yield break;
                }
                seconds -= 1;
                str = ColorPalette.GreenColor + GameHelpers.FormatClock(seconds);
                SetValue(ActivityPanel3.RemaindedTime, ColorPalette.GreenColor + str);
                d = 1.0f;
                while (d > 0) {
                    d -= Time.deltaTime;
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Both handlers ignore the event argument and rebuild the panel from the player state.
        /// </summary>
        private void OnExploreIdInfo(ArmyEvent e) {
            RefreshCards();
        }

        private void OnExploreInfo(ArmyEvent e) {
            RefreshCards();
        }
    }
}
