/*
 * Drives the view model of a reward panel with three sections: an online-time reward list, a
 * monthly sign-in calendar with five milestone tabs, and a make-up list for activities with missed
 * tries. The constructor loads its tables, subscribes to four event-bus channels and fills the
 * lists. After that, each event handler rebuilds only the section whose player data changed. Most
 * results reach the view through SetValue on the static bindable properties, and the selected
 * section is also pushed onto the owning panel's buttons. RefreshOnlineRewards builds the online
 * reward rows, and RefreshOnlineRewardStates and a countdown coroutine then restyle those rows by
 * index, so the rows must exist before any states are applied.
 */
namespace Game.Rewards2
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using global::Dependency;
    using global::App.Bindings.Sources;
    using App.Events;
    using TaskRuntime;
    using App;
    using App.Bindings2;
    using App.Collections;
    using App.Localization;
    using App.Messages.Schedule;
    using App.Text2;
    using App.RewardPopup;
    using App.SignIn;
    using App.ActivityReward;
    using App.TaskReward;
    using ArmyEvents;
    using global::Client.Utilities;
    using Data.Conditions;
    using Game.Stats;
    using GameData.Condition;
    using ItemWrappers;
    using Messages;
    using OnlineRewards;
    using Visibility = App2.GuiCore.Visibility;

    /// <summary>
    /// Dispose is the only place where the four subscriptions are released and the countdown task
    /// is stopped, so the owner has to call it when the panel is torn down.
    /// </summary>
    internal class SignRewardPanel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// These rows are read once in the constructor. Activities.IsLocked decides whether
        /// conditionInfos or conditionDatas supplies the online rewards, and the index loops in
        /// RefreshOnlineRewardStates run to the count of that same list.
        /// </summary>
        private List<ConditionInfo> conditionInfos;
        private List<ConditionData> conditionDatas;
        private List<StatBlock2> statBlocks;
        public OnlineRewardSignPanel.OnlineRewardSignType currentSignType;
        /// <summary>
        /// Holds one row per entry of the chosen condition table, in table order, so position i
        /// belongs to table row id i+1 when RefreshOnlineRewardStates looks rows up.
        /// </summary>
        private ObservableList<RewardItem> onlineRewardItems;
        private ObservableList<SignItem> calendarItems;
        private ObservableList<ActivityConsumeItem> rewardBackItems;
        /// <summary>
        /// The view binds this list. It is refilled by merging scheduleItems and taskItems, which
        /// are kept apart so that each source can be rebuilt on its own.
        /// </summary>
        private ObservableList<TaskItem> rewardItems;
        private ObservableList<TaskItem> scheduleItems;
        /// <summary>
        /// Filled only through TryAddTask and emptied only by RemoveCompletedTasks, so these rows
        /// outlive schedule rebuilds.
        /// </summary>
        private ObservableList<TaskItem> taskItems;
        /// <summary>
        /// RefreshSignCalendar replaces this with the list held by SignData. Its Count chooses the
        /// milestone tab and decides whether the received mark shows.
        /// </summary>
        public List<int> signedDays;
        /// <summary>
        /// Cached so that RefreshTabDescription can push the last detail text again without reading
        /// the table.
        /// </summary>
        private string tabDescription;
        /// <summary>
        /// The server-time second from SignData at which online time starts counting. It is
        /// subtracted from GetServerTime to get elapsed seconds.
        /// </summary>
        private int onlineStartTime;
        /// <summary>
        /// Month and year come from SignData and are used only to get the number of days in the
        /// grid.
        /// </summary>
        private int month;
        private int year;
        /// <summary>
        /// Copied from the Number of activity 6002's record, and kept from the previous refresh
        /// when that record is absent. Rows before this index take the first visibility state. The
        /// countdown coroutine and the scroll position in SwitchSignType read the same field.
        /// </summary>
        private int onlineRewardIndex;
        /// <summary>
        /// Set when today's day number appears in signedDays. It picks the sign button text and
        /// IsLight.
        /// </summary>
        private bool isSignedToday;
        private OnlineRewardSignPanel panel;
        /// <summary>
        /// Handle of the running countdown. It is stopped before a new one is stored, and stopped
        /// again in Dispose.
        /// </summary>
        private TaskHandle countdownTask;
        private TextLocalizer localizer;
        /// <summary>
        /// Each subscription is kept so that Dispose can unsubscribe it.
        /// </summary>
        private EventSubscription registInfoSubscription;
        private EventSubscription activityInfoSubscription;
        private EventSubscription scheduleSubscription;
        private EventSubscription rewardCountSubscription;
        /// <summary>
        /// Index i holds the property for tab i+1, which matches StatBlock row id i+1 in
        /// RefreshTabTexts and SelectLittleTab.
        /// </summary>
        private BindableProperty[] tabCheckedProperties;
        private BindableProperty[] littleTabProperties;
        public static BindableProperty ShowOnlineReward;
        public static BindableProperty ShowSign;
        public static BindableProperty ShowRewardBack;
        public static BindableProperty ShowTabReceived;
        public static BindableProperty ShowTipText;
        public static BindableProperty ShowDown;
        public static BindableProperty ShowOnlineRewardLabel;
        public static BindableProperty ShowEverydaySignQuan;
        public static BindableProperty ShowGetRewardQuan;
        public static BindableProperty ShowRewardBackQuan;
        public static BindableProperty IsLight;
        public static BindableProperty TabOneChecked;
        public static BindableProperty TabTwoChecked;
        public static BindableProperty TabThreeChecked;
        public static BindableProperty TabFourChecked;
        public static BindableProperty TabFiveChecked;
        public static BindableProperty TipText;
        public static BindableProperty RewardBackExplain;
        public static BindableProperty SignText;
        public static BindableProperty TabReward;
        public static BindableProperty TabSign;
        public static BindableProperty TabRewardBack;
        public static BindableProperty OneLittleTab;
        public static BindableProperty TwoLittleTab;
        public static BindableProperty ThreeLittleTab;
        public static BindableProperty FourLittleTab;
        public static BindableProperty FiveLittleTab;
        public static BindableProperty OnlineReward;
        public static BindableProperty OnlineRewardLabel;
        public static BindableProperty EverydaySignQuanLabel;
        public static BindableProperty RewardBackQuanLabel;
        public static BindableProperty GetRewardQuanLabel;
        public static BindableProperty LittleTabDes;
        public static BindableProperty OnlineRewardItems;
        public static BindableProperty CalendarItems;
        public static BindableProperty RewardBackItems;
        public static BindableProperty RewardItems;
        public static BindableProperty ScrollPos;

        /// <summary>
        /// Loads the tables and subscribes before building anything. RefreshOnlineRewards must run
        /// first, because it creates the rows that RefreshOnlineRewardStates indexes into. Through
        /// SwitchSignType it may already run the calendar and state refreshes once, and the two
        /// calls after it then run them again with the same data.
        /// </summary>
        public SignRewardPanel(OnlineRewardSignPanel signPanel)
        {
            conditionInfos = GameGlobals.GetInstance().GetDataManager().GetConditionInfoTable().GetConditionInfoList();
            conditionDatas = GameGlobals.GetInstance().GetDataManager().GetConditionDataTable().GetConditionDataList();
            statBlocks = GameGlobals.GetInstance().GetDataManager().GetStatBlockTable().GetStatBlockList();
            onlineRewardItems = new ObservableList<RewardItem>();
            calendarItems = new ObservableList<SignItem>();
            rewardBackItems = new ObservableList<ActivityConsumeItem>();
            rewardItems = new ObservableList<TaskItem>();
            scheduleItems = new ObservableList<TaskItem>();
            taskItems = new ObservableList<TaskItem>();
            signedDays = new List<int>();
            localizer = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
            // The static constructor has already registered these properties by the time any
            // instance is built, so neither array holds null entries.
            tabCheckedProperties = new BindableProperty[] { TabOneChecked, TabTwoChecked, TabThreeChecked, TabFourChecked, TabFiveChecked };
            littleTabProperties = new BindableProperty[] { OneLittleTab, TwoLittleTab, ThreeLittleTab, FourLittleTab, FiveLittleTab };
            panel = signPanel;
            activityInfoSubscription = EventBus.Subscribe("activity:info");
            activityInfoSubscription.Handler = OnActivityInfo;
            registInfoSubscription = EventBus.Subscribe(MessageKeys.RegistInfo);
            registInfoSubscription.Handler = OnRegistInfo;
            scheduleSubscription = EventBus.Subscribe(MessageKeys.ScheduleUpdate);
            scheduleSubscription.Handler = OnScheduleUpdate;
            rewardCountSubscription = EventBus.Subscribe(MessageKeys.RewardCountChangeUpdate);
            rewardCountSubscription.Handler = OnRewardCountChange;
            RefreshOnlineRewards();
            RefreshOnlineRewardStates();
            RefreshSignCalendar();
        }

        /// <summary>
        /// Lets the owning panel set the received mark directly. ShowTabDetail also sets it from
        /// the signed-day count, so whichever call comes later decides what shows.
        /// </summary>
        public void SetTabReceivedVisibility(Visibility visibility)
        {
            SetValue(ShowTabReceived, visibility);
        }

        /// <summary>
        /// tabNumber is a StatBlock row id, from 1 to 5 when called by SelectLittleTab. The
        /// received mark appears once the signed-day count reaches that row's GetHealth value,
        /// which is the same number RefreshTabTexts puts on the tab label. With 7 signed days and a
        /// value of 5 it is visible; with 4 signed days it is hidden.
        /// </summary>
        public void ShowTabDetail(int tabNumber)
        {
            var row = GameGlobals.GetInstance().GetDataManager().GetStatBlockTable().GetItem(tabNumber);
            tabDescription = BuildRewardText(row);
            SetValue(LittleTabDes, tabDescription);
            if (signedDays.Count >= row.Value.GetHealth())
            {
                SetValue(ShowTabReceived, Visibility.Visible);
            }
            else
            {
                SetValue(ShowTabReceived, Visibility.Hidden);
            }
        }

        /// <summary>
        /// Pushes the text cached by the last ShowTabDetail again. It stays null until a tab has
        /// been shown or while the row's first reward id is 0.
        /// </summary>
        public void RefreshTabDescription()
        {
            SetValue(LittleTabDes, tabDescription);
        }

        /// <summary>
        /// Lists up to four rewards, one per line, from the pairs (Mana, Attack), (Defense, Speed),
        /// (Luck, Agility) and (Intellect, Stamina). The first value of a pair is named by
        /// GameHelpers.GetRewardName and the second follows an X as the count. Nothing is built
        /// when Mana is 0, and the result is then null. A zero later pair is skipped, but the pairs
        /// after it are still added.
        /// </summary>
        private string BuildRewardText(ItemRef<StatBlock2> item)
        {
            string itemName = null;
            if (item.Value.GetMana() != 0)
            {
                // Both bounds are exclusive, so 140000 and 169999 take the else branch. Inside the
                // range the name comes first and the default colour code sits just before the X;
                // outside it the colour code leads the whole line. For example, Mana 150000 with
                // Attack 2 yields the name, then the colour code, then X2.
                if (item.Value.GetMana() > 140000 && item.Value.GetMana() < 169999)
                {
                    itemName = GameHelpers.GetRewardName(item.Value.GetMana()) + ColorPalette.DefaultColor + "X" + item.Value.GetAttack();
                }
                else
                {
                    itemName = ColorPalette.DefaultColor + GameHelpers.GetRewardName(item.Value.GetMana()) + "X" + item.Value.GetAttack();
                }

                // Each extra line starts with a newline and follows the same range rule as the
                // first line.
                if (item.Value.GetDefense() != 0)
                {
                    if (item.Value.GetDefense() > 140000 && item.Value.GetDefense() < 169999)
                    {
                        itemName = itemName + "\n" + GameHelpers.GetRewardName(item.Value.GetDefense()) + ColorPalette.DefaultColor + "X" + item.Value.GetSpeed();
                    }
                    else
                    {
                        itemName = itemName + "\n" + ColorPalette.DefaultColor + GameHelpers.GetRewardName(item.Value.GetDefense()) + "X" + item.Value.GetSpeed();
                    }
                }

                if (item.Value.GetLuck() != 0)
                {
                    if (item.Value.GetLuck() > 140000 && item.Value.GetLuck() < 169999)
                    {
                        itemName = itemName + "\n" + GameHelpers.GetRewardName(item.Value.GetLuck()) + ColorPalette.DefaultColor + "X" + item.Value.GetAgility();
                    }
                    else
                    {
                        itemName = itemName + "\n" + ColorPalette.DefaultColor + GameHelpers.GetRewardName(item.Value.GetLuck()) + "X" + item.Value.GetAgility();
                    }
                }

                if (item.Value.GetIntellect() != 0)
                {
                    if (item.Value.GetIntellect() > 140000 && item.Value.GetIntellect() < 169999)
                    {
                        itemName = itemName + "\n" + GameHelpers.GetRewardName(item.Value.GetIntellect()) + ColorPalette.DefaultColor + "X" + item.Value.GetStamina();
                    }
                    else
                    {
                        itemName = itemName + "\n" + ColorPalette.DefaultColor + GameHelpers.GetRewardName(item.Value.GetIntellect()) + "X" + item.Value.GetStamina();
                    }
                }

            }

            return itemName;
        }

        /// <summary>
        /// Unsubscribes all four channels and hands the countdown handle to StopTask. The handle is
        /// still null if no countdown was ever started.
        /// </summary>
        public void Dispose()
        {
            registInfoSubscription.Unsubscribe();
            activityInfoSubscription.Unsubscribe();
            scheduleSubscription.Unsubscribe();
            rewardCountSubscription.Unsubscribe();
            GameGlobals.GetInstance().TaskManager.StopTask(countdownTask, null);
        }

        /// <summary>
        /// Runs before the first instance exists, so the property arrays built in the constructor
        /// get registered properties. Every visibility property defaults to Hidden, the five tab
        /// checks default to false and ScrollPos defaults to 0. The remaining properties pass only
        /// null to PropertyMetadata.
        /// </summary>
        static SignRewardPanel()
        {
            ShowOnlineReward = BindableProperty.Register("ShowOnlineReward", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowSign = BindableProperty.Register("ShowSign", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowRewardBack = BindableProperty.Register("ShowRewardBack", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowTabReceived = BindableProperty.Register("ShowTabReceived", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowTipText = BindableProperty.Register("ShowTipText", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowDown = BindableProperty.Register("ShowDown", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowOnlineRewardLabel = BindableProperty.Register("ShowOnlineRewardLabel", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowEverydaySignQuan = BindableProperty.Register("ShowEverydaySignQuan", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowGetRewardQuan = BindableProperty.Register("ShowGetRewardQuan", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            ShowRewardBackQuan = BindableProperty.Register("ShowRewardBackQuan", typeof(Visibility), typeof(SignRewardPanel), new PropertyMetadata(Visibility.Hidden, null));
            IsLight = BindableProperty.Register("IsLight", typeof(bool), typeof(SignRewardPanel), new PropertyMetadata(null));
            TabOneChecked = BindableProperty.Register("TabOneChecked", typeof(bool), typeof(SignRewardPanel), new PropertyMetadata(false, null));
            TabTwoChecked = BindableProperty.Register("TabTwoChecked", typeof(bool), typeof(SignRewardPanel), new PropertyMetadata(false, null));
            TabThreeChecked = BindableProperty.Register("TabThreeChecked", typeof(bool), typeof(SignRewardPanel), new PropertyMetadata(false, null));
            TabFourChecked = BindableProperty.Register("TabFourChecked", typeof(bool), typeof(SignRewardPanel), new PropertyMetadata(false, null));
            TabFiveChecked = BindableProperty.Register("TabFiveChecked", typeof(bool), typeof(SignRewardPanel), new PropertyMetadata(false, null));
            TipText = BindableProperty.Register("TipText", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            RewardBackExplain = BindableProperty.Register("RewardBackExplain", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            SignText = BindableProperty.Register("SignText", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            TabReward = BindableProperty.Register("TabReward", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            TabSign = BindableProperty.Register("TabSign", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            TabRewardBack = BindableProperty.Register("TabRewardBack", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            OneLittleTab = BindableProperty.Register("OneLittleTab", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            TwoLittleTab = BindableProperty.Register("TwoLittleTab", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            ThreeLittleTab = BindableProperty.Register("ThreeLittleTab", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            FourLittleTab = BindableProperty.Register("FourLittleTab", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            FiveLittleTab = BindableProperty.Register("FiveLittleTab", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            OnlineReward = BindableProperty.Register("OnlineReward", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            OnlineRewardLabel = BindableProperty.Register("OnlineRewardLabel", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            EverydaySignQuanLabel = BindableProperty.Register("EverydaySignQuanLabel", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            RewardBackQuanLabel = BindableProperty.Register("RewardBackQuanLabel", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            GetRewardQuanLabel = BindableProperty.Register("GetRewardQuanLabel", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            LittleTabDes = BindableProperty.Register("LittleTabDes", typeof(string), typeof(SignRewardPanel), new PropertyMetadata(null));
            OnlineRewardItems = BindableProperty.Register("OnlineRewardItems", typeof(ObservableList<RewardItem>), typeof(SignRewardPanel), new PropertyMetadata(null));
            CalendarItems = BindableProperty.Register("CalendarItems", typeof(ObservableList<SignItem>), typeof(SignRewardPanel), new PropertyMetadata(null));
            RewardBackItems = BindableProperty.Register("RewardBackItems", typeof(ObservableList<ActivityConsumeItem>), typeof(SignRewardPanel), new PropertyMetadata(null));
            RewardItems = BindableProperty.Register("RewardItems", typeof(ObservableList<TaskItem>), typeof(SignRewardPanel), new PropertyMetadata(null));
            ScrollPos = BindableProperty.Register("ScrollPos", typeof(float), typeof(SignRewardPanel), new PropertyMetadata(0f));
        }

        /// <summary>
        /// Activity updates refresh the online reward states before the task list, then the make-up list.
        /// </summary>
        private void OnActivityInfo(ArmyEvent evt)
        {
            RefreshOnlineRewardStates();
            RefreshTasks();
            RefreshRewardBack();
        }

        /// <summary>
        /// A change to sign-in data rebuilds the calendar, which also chooses the milestone tab
        /// again.
        /// </summary>
        private void OnRegistInfo(ArmyEvent evt)
        {
            RefreshSignCalendar();
        }

        /// <summary>
        /// Rebuilds the schedule rows, and with them the merged, sorted list the view binds.
        /// </summary>
        private void OnScheduleUpdate(ArmyEvent evt)
        {
            RefreshScheduleItems();
        }

        /// <summary>
        /// Rebuilds the schedule rows, then shows the three SignData counters on their badges. A
        /// non-zero count shows its badge with the number; zero hides the badge and leaves the old
        /// text in place. Unlike RefreshOnlineRewards, this handler never changes the selected
        /// section.
        /// </summary>
        private void OnRewardCountChange(ArmyEvent evt)
        {
            RefreshScheduleItems();

            int everydaySignQuan = GameGlobals.GetInstance().GetLocalPlayerState().SignData.GetSignCount();
            int rewardBackQuan = GameGlobals.GetInstance().GetLocalPlayerState().SignData.GetRewardBackCount();
            int getRewardQuan = GameGlobals.GetInstance().GetLocalPlayerState().SignData.GetRewardCount();
            if (getRewardQuan != 0)
            {
                SetValue(ShowGetRewardQuan, Visibility.Visible);
                SetValue(GetRewardQuanLabel, getRewardQuan.ToString());
            }
            else
            {
                SetValue(ShowGetRewardQuan, Visibility.Hidden);
            }

            if (everydaySignQuan != 0)
            {
                SetValue(ShowEverydaySignQuan, Visibility.Visible);
                SetValue(EverydaySignQuanLabel, everydaySignQuan.ToString());

            }
            else
            {
                SetValue(ShowEverydaySignQuan, Visibility.Hidden);
            }

            if (rewardBackQuan != 0)
            {
                SetValue(ShowRewardBackQuan, Visibility.Visible);
                SetValue(RewardBackQuanLabel, rewardBackQuan.ToString());
            }
            else
            {
                SetValue(ShowRewardBackQuan, Visibility.Hidden);
            }
        }

        /// <summary>
        /// Removal runs before the merge so that tasks at their limit never reach the bound list.
        /// </summary>
        private void RefreshTasks()
        {
            RemoveCompletedTasks();
            MergeRewardItems();
        }

        private void AddTaskById(int configId)
        {
            TryAddTask(configId);
        }

        /// <summary>
        /// The task is added only when VIPInfo.Lv is above 0. A ConfigId already in taskItems is
        /// not added again, so switching to the reward section repeatedly keeps a single copy.
        /// </summary>
        private void TryAddTask(int configId)
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().VIPInfo.Lv > 0)
            {
                TaskItem item = new TaskItem(configId, false);
                bool temp = false;

                foreach (var i in taskItems)
                {
                    if (i.ConfigId == item.ConfigId)
                    {
                        temp = true;
                        break;
                    }
                }

                if (temp == false)
                {
                    taskItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Walks backwards so that RemoveAt cannot shift an unvisited item into the slot just
        /// checked. A task is dropped only when its activity record exists and Number equals Limit;
        /// a task with no record stays in the list.
        /// </summary>
        private void RemoveCompletedTasks()
        {
            for (int i = taskItems.Count - 1; i >= 0; i--)
            {
                if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.ContainsKey(taskItems[i].ConfigId))
                {
                    if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[taskItems[i].ConfigId].Number == GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[taskItems[i].ConfigId].Limit)
                    {
                        taskItems.RemoveAt(i);
                    }
                }

            }
        }

        /// <summary>
        /// Rebuilds the schedule rows from scratch out of SignData's schedules, passing true to
        /// TaskItem where TryAddTask passes false. It then merges again so the bound list follows.
        /// </summary>
        private void RefreshScheduleItems()
        {
            scheduleItems.Clear();
            List<EventSchedule> schedules = GameGlobals.GetInstance().GetLocalPlayerState().SignData.GetSchedules();
            for (int i = 0; i < schedules.Count; i++)
            {
                TaskItem item = new TaskItem(schedules[i], true);
                scheduleItems.Add(item);
            }

            MergeRewardItems();
        }

        /// <summary>
        /// Clears and refills rewardItems in place, so the view keeps the same list object.
        /// Schedules are collected first, then tasks, and the combined list is sorted with
        /// CompareTaskItems and copied in. List.Sort is not stable, so items that compare equal may
        /// come out in either order. When the result is empty, a localized orange notice is shown
        /// instead.
        /// </summary>
        private void MergeRewardItems()
        {
            rewardItems.Clear();
            List<TaskItem> temp = new List<TaskItem>();
            for (int i = 0; i < scheduleItems.Count; i++)
            {
                temp.Add(scheduleItems[i]);
            }

            for (int i = 0; i < taskItems.Count; i++)
            {
                temp.Add(taskItems[i]);
            }

            temp.Sort(new System.Comparison<TaskItem>(CompareTaskItems));
            for (int i = 0; i < temp.Count; i++)
            {
                rewardItems.Add(temp[i]);
            }

            SetValue(RewardItems, rewardItems);

            if (rewardItems.Count == 0)
            {
                SetValue(ShowOnlineRewardLabel, Visibility.Visible);
                SetValue(OnlineRewardLabel, ColorPalette.OrangeColor + localizer.Translate("qiandao-wujianglilingqu", false));
            }
            else
            {
                SetValue(ShowOnlineRewardLabel, Visibility.Hidden);
            }

        }

        /// <summary>
        /// Sorts in ascending order of RemainingSeconds, then by the ItemRank of each item's Kind
        /// row in the achievement table, so every Kind needs a row there. For example, items at 30
        /// and 60 seconds put the 30-second one first whatever their ranks; at equal seconds, rank
        /// 1 comes before rank 2.
        /// </summary>
        private int CompareTaskItems(TaskItem left, TaskItem right)
        {
            if (left.RemainingSeconds > right.RemainingSeconds)
                return +1;
            if (left.RemainingSeconds < right.RemainingSeconds)
                return -1;
            var temp1 = GameGlobals.GetInstance().GetDataManager().GetAchievementTable().GetItem(left.Kind);
            var temp2 = GameGlobals.GetInstance().GetDataManager().GetAchievementTable().GetItem(right.Kind);
            if (temp1.Value.GetItemRank() > temp2.Value.GetItemRank())
                return +1;
            if (temp1.Value.GetItemRank() < temp2.Value.GetItemRank())
                return -1;
            return 0;
        }

        /// <summary>
        /// Labels the five milestone tabs from StatBlock rows 1 to 5. Each label is the row's
        /// GetHealth value followed by one localized suffix, in the default colour, so rows 1 to 5
        /// must all exist. The three section headers are white and the online reward header is
        /// yellow.
        /// </summary>
        private void RefreshTabTexts()
        {
            string temp = localizer.Translate("shangdian-ci", false);
            SetValue(TabReward, ColorPalette.WhiteColor + localizer.Translate("qiandao-youjianjiangli", false));
            SetValue(TabSign, ColorPalette.WhiteColor + localizer.Translate("qiandao-qiandao", false));
            SetValue(TabRewardBack, ColorPalette.WhiteColor + localizer.Translate("jianglizhaohui-jianglizhaohui", false));

            for (int i = 0; i < littleTabProperties.Length; i++)
            {
                var item = GameGlobals.GetInstance().GetDataManager().GetStatBlockTable().GetItem(i + 1);
                SetValue(this.littleTabProperties[i], ColorPalette.DefaultColor + item.Value.GetHealth() + temp);
            }

            SetValue(OnlineReward, ColorPalette.YellowColor + localizer.Translate("qiandao-zaixianjiangli", false));
        }

        /// <summary>
        /// Nothing in the code names the make-up's source, so it is chosen: the activities of the server's
        /// activity list (S2C #119) whose missed tries, the record's Threshold (the requirement's limit, which
        /// nothing else reads), are above 0, named by their ActivityConfig row; a missed try costs 100 silver
        /// or 20 yuanbao. A make-up (PairRequestR) sends the activity's id.
        /// </summary>
        private void RefreshRewardBack()
        {
            // Cleared first, so each call rebuilds the list instead of adding to it.
            rewardBackItems.Clear();
            foreach (Activity.Records.ActivityRecord record in GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.Values)
            {
                // A record at 0 or below has nothing to make up and gets no row.
                if (record.Threshold <= 0)
                {
                    continue;
                }
                ItemWrappers.ItemRef<App.Net.Events.TimedEvent> row = GameGlobals.GetInstance().GetDataManager().GetActivityTable().GetItem(record.Id);
                // A record with no table row falls back to its numeric id as the displayed name.
                string name = row != null ? localizer.Translate(row.Value.name, false) : record.Id.ToString();
                // For example, a Threshold of 3 gives costs of 300 and 60. The record id is passed
                // last.
                rewardBackItems.Add(new ActivityConsumeItem(ColorPalette.DefaultColor + name, localizer.Translate("jianglizhaohui-yinliangzhaohui", false), localizer.Translate("jianglizhaohui-yuanbaozhaohui", false), record.Threshold * 100, record.Threshold * 20, record.Id));
            }
            SetValue(RewardBackExplain, ColorPalette.DefaultColor + localizer.Translate("jianglizhaohui-shuoming", false));
            SetValue(RewardBackItems, rewardBackItems);
        }

        /// <summary>
        /// Builds the online reward rows, then uses the SignData counters to pick the starting
        /// section, set the three badges, label the tabs and bind the list. Activities.IsLocked
        /// chooses the table. ConditionInfo rows use Param2/Param3 and Param4/Param5 for up to two
        /// reward lines and GetConditionValue as the third argument. ConditionData rows use
        /// Quantity/Minimum, Maximum/Step and GetThreshold. The names follow the colour rule in
        /// BuildRewardText, and a row whose first reward id is 0 gets a null name.
        /// </summary>
        public void RefreshOnlineRewards()
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.IsLocked)
            {
                foreach (var i in conditionInfos)
                {
                    string itemName = null;
                    if (i.GetParam2() != 0)
                    {
                        if (i.GetParam2() > 140000 && i.GetParam2() < 169999)
                        {
                            itemName = GameHelpers.GetRewardName(i.GetParam2()) + ColorPalette.DefaultColor + "X" + i.GetParam3();
                        }
                        else
                        {
                            itemName = ColorPalette.DefaultColor + GameHelpers.GetRewardName(i.GetParam2()) + "X" + i.GetParam3();
                        }

                        if (i.GetParam4() != 0)
                        {
                            if (i.GetParam4() > 140000 && i.GetParam4() < 169999)
                            {
                                itemName = itemName + "\n" + GameHelpers.GetRewardName(i.GetParam4()) + ColorPalette.DefaultColor + "X" + i.GetParam5();
                            }
                            else
                            {
                                itemName = itemName + "\n" + ColorPalette.DefaultColor + GameHelpers.GetRewardName(i.GetParam4()) + "X" + i.GetParam5();
                            }
                        }

                    }

                    RewardItem temp = new RewardItem(itemName, i.icon, i.GetConditionValue());
                    onlineRewardItems.Add(temp);
                }
            }
            else
            {
                foreach (var i in conditionDatas)
                {
                    string itemName = null;
                    if (i.GetQuantity() != 0)
                    {
                        if (i.GetQuantity() > 140000 && i.GetQuantity() < 169999)
                        {
                            itemName = GameHelpers.GetRewardName(i.GetQuantity()) + ColorPalette.DefaultColor + "X" + i.GetMinimum();
                        }
                        else
                        {
                            itemName = ColorPalette.DefaultColor + GameHelpers.GetRewardName(i.GetQuantity()) + "X" + i.GetMinimum();
                        }

                        if (i.GetMaximum() != 0)
                        {
                            if (i.GetMaximum() > 140000 && i.GetMaximum() < 169999)
                            {
                                itemName = itemName + "\n" + GameHelpers.GetRewardName(i.GetMaximum()) + ColorPalette.DefaultColor + "X" + i.GetStep();
                            }
                            else
                            {
                                itemName = itemName + "\n" + ColorPalette.DefaultColor + GameHelpers.GetRewardName(i.GetMaximum()) + "X" + i.GetStep();
                            }
                        }

                    }

                    RewardItem temp = new RewardItem(itemName, i.icon, i.GetThreshold());
                    onlineRewardItems.Add(temp);
                }
            }

            // The first variable holds the reward-back count, the second the sign count and the
            // third the reward count. Each one feeds the badge of the same data, as in
            // OnRewardCountChange.
            int oneLittleTabRewardQuan = GameGlobals.GetInstance().GetLocalPlayerState().SignData.GetRewardBackCount();
            int twoLittleTabRewardQuan = GameGlobals.GetInstance().GetLocalPlayerState().SignData.GetSignCount();
            int threeLittleTabRewardQuan = GameGlobals.GetInstance().GetLocalPlayerState().SignData.GetRewardCount();
            // A non-zero reward count selects the reward section, but the sign count is checked
            // afterwards and takes priority. With a reward count of 2 and a sign count of 1, both
            // SwitchSignType calls run and the sign section is left selected.
            if (threeLittleTabRewardQuan != 0)
            {
                panel.everydaySignButton.Checked = false;
                panel.getRewardRadio.Checked = true;
                SwitchSignType(OnlineRewardSignPanel.OnlineRewardSignType.GetReward);
                SetValue(ShowGetRewardQuan, Visibility.Visible);
                SetValue(GetRewardQuanLabel, threeLittleTabRewardQuan.ToString());
            }
            else
            {
                SetValue(ShowGetRewardQuan, Visibility.Hidden);
            }

            if (twoLittleTabRewardQuan != 0)
            {
                panel.everydaySignButton.Checked = true;
                panel.getRewardRadio.Checked = false;
                SwitchSignType(OnlineRewardSignPanel.OnlineRewardSignType.Sign);
                SetValue(ShowEverydaySignQuan, Visibility.Visible);
                SetValue(EverydaySignQuanLabel, twoLittleTabRewardQuan.ToString());
            }
            else
            {
                SetValue(ShowEverydaySignQuan, Visibility.Hidden);
            }

            // This reads the panel's buttons rather than the counters. If both counters were 0 and
            // neither button was already checked, the sign section becomes the default; a button
            // checked earlier is left as it was.
            bool key = panel.everydaySignButton.Checked || panel.getRewardRadio.Checked;
            if (key == false)
            {
                panel.everydaySignButton.Checked = true;
                panel.getRewardRadio.Checked = false;
                SwitchSignType(OnlineRewardSignPanel.OnlineRewardSignType.Sign);
            }

            // The reward-back badge only mirrors its counter and never changes the selected
            // section.
            if (oneLittleTabRewardQuan != 0)
            {
                SetValue(ShowRewardBackQuan, Visibility.Visible);
                SetValue(RewardBackQuanLabel, oneLittleTabRewardQuan.ToString());
            }
            else
            {
                SetValue(ShowRewardBackQuan, Visibility.Hidden);
            }

            RefreshTabTexts();
            SetValue(OnlineRewardItems, onlineRewardItems);
        }

        /// <summary>
        /// Asks the StatBlock table for the milestone row that matches the signed-day count and
        /// checks only that row's tab. row.number is 1-based, so number 3 checks TabThreeChecked
        /// and clears the other four. A number outside 1 to 5 leaves all five unchecked. The detail
        /// text and received mark then follow that same row.
        /// </summary>
        private void SelectLittleTab()
        {
            var row = GameGlobals.GetInstance().GetDataManager().GetStatBlockTable().FindBySignedCount(signedDays.Count);

            for (int i = 0; i < tabCheckedProperties.Length; i++)
            {
                if (i == row.number - 1)
                {
                    SetValue(tabCheckedProperties[i], true);
                }
                else
                {
                    SetValue(tabCheckedProperties[i], false);
                }
            }

            ShowTabDetail(row.number);
        }

        /// <summary>
        /// Fills a fixed grid of 42 cells, six weeks of seven days: empty cells for the weekdays
        /// before the 1st, one cell per day, then empty cells up to 42. The first weekday comes
        /// from StartDate moved back to day 1, with Sunday as 0, and the day count comes from
        /// SignData's year and month. For example, a 31-day month starting on a Wednesday (3) gives
        /// 3 leading empty cells, 31 day cells and 8 trailing ones.
        /// </summary>
        public void RefreshSignCalendar()
        {
            calendarItems.Clear();
            month = GameGlobals.GetInstance().GetLocalPlayerState().SignData.Month;
            year = GameGlobals.GetInstance().GetLocalPlayerState().SignData.Year;
            signedDays = GameGlobals.GetInstance().GetLocalPlayerState().SignData.SignedDays;
            DateTime nowDate = GameGlobals.GetInstance().GetLocalLogic().StartDate;
            int nowDay = nowDate.Day;
            int everyDayNum = DateTime.DaysInMonth(year, month);
            int firstWeekDay = (int)nowDate.AddDays(-(nowDay - 1)).DayOfWeek;
            // A month starting on Sunday needs no leading cells, so the days fill from the first
            // cell and the padding runs from the day count up to 42.
            if (firstWeekDay == 0)
            {
                BuildCalendarDays(everyDayNum, nowDay, nowDate);
                for (int i = everyDayNum; i < 42; i++)
                {
                    SignItem emptyItem = new SignItem(SignItem.SignItemType.Empty, null, null);
                    calendarItems.Add(emptyItem);
                }
            }
            else
            {
                for (int i = 0; i < firstWeekDay; i++)
                {
                    SignItem emptyItem = new SignItem(SignItem.SignItemType.Empty, null, null);
                    calendarItems.Add(emptyItem);
                }

                BuildCalendarDays(everyDayNum, nowDay, nowDate);
                for (int i = firstWeekDay + everyDayNum; i < 42; i++)
                {
                    SignItem emptyItem = new SignItem(SignItem.SignItemType.Empty, null, null);
                    calendarItems.Add(emptyItem);
                }
            }

            SetValue(CalendarItems, calendarItems);
            // Looks for today's day number among the signed days to choose the button text and
            // IsLight. Signed today means the signed text with IsLight off; otherwise the sign
            // text with IsLight on.
            for (int i = 0; i < signedDays.Count; i++)
            {
                if (nowDay == signedDays[i])
                {
                    isSignedToday = true;
                    break;
                }
            }

            if (isSignedToday)
            {
                SetValue(SignText, localizer.Translate("qiandao-yiqiandao", false));
                SetValue(IsLight, false);
            }
            else
            {
                SetValue(SignText, localizer.Translate("qiandao-qiandao", false));
                SetValue(IsLight, true);
            }

            // Runs last because it reads the signedDays list that was just replaced above.
            SelectLittleTab();
        }

        /// <summary>
        /// Restyles the rows by onlineRewardIndex, using the ConditionInfo table when
        /// Activities.IsLocked and the ConditionData table otherwise, the same choice
        /// RefreshOnlineRewards made when it built them. When the index equals the table count,
        /// every row takes the first visibility state. When it is above the count, nothing changes.
        /// </summary>
        private void RefreshOnlineRewardStates()
        {
            if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities.ContainsKey(6002))
            {
                onlineRewardIndex = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6002].Number;
            }

            onlineStartTime = GameGlobals.GetInstance().GetLocalPlayerState().SignData.OnlineStartTime;
            if (GameGlobals.GetInstance().GetLocalPlayerState().Activities.IsLocked)
            {
                if (onlineRewardIndex == GameGlobals.GetInstance().GetDataManager().GetConditionInfoTable().Count)
                {
                    for (int i = 0; i < onlineRewardIndex; i++)
                    {
                        onlineRewardItems[i].SetVisibilities(Visibility.Visible, Visibility.Hidden, Visibility.Hidden);
                    }

                    return;
                }
                else if (onlineRewardIndex < GameGlobals.GetInstance().GetDataManager().GetConditionInfoTable().Count)
                {
                    for (int i = 0; i < onlineRewardIndex; i++)
                    {
                        onlineRewardItems[i].SetVisibilities(Visibility.Visible, Visibility.Hidden, Visibility.Hidden);
                    }

                    // The current row starts in the third state. For example, with 5 rows, index
                    // 2, a Param1 of 300 on row 3 and 100 seconds online: rows 0 and 1 take the
                    // first state, row 2 the third, a 200-second countdown starts, and rows 3 and
                    // 4 get the localized label in the third state.
                    onlineRewardItems[onlineRewardIndex].SetVisibilities(Visibility.Hidden, Visibility.Hidden, Visibility.Visible);
                    ItemRef<ConditionInfo> row = null;
                    // Table ids are 1-based, so the row at index i reads id i+1.
                    row = GameGlobals.GetInstance().GetDataManager().GetConditionInfoTable().GetItem(onlineRewardIndex + 1);

                    // Elapsed time is server time minus OnlineStartTime. While it is below the
                    // row's Param1, the remainder is counted down; otherwise the current row
                    // switches to its second state at once.
                    if (GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - onlineStartTime < row.Value.GetParam1())
                    {
                        int remain = row.Value.GetParam1() - (GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - onlineStartTime);
                        // Any running countdown is stopped first, so only one task updates the
                        // rows at a time.
                        if (countdownTask != null)
                        {
                            GameGlobals.GetInstance().TaskManager.StopTask(countdownTask, null);
                        }

                        countdownTask = GameGlobals.GetInstance().TaskManager.StartTask(QualifyingCountDownCoroutine(remain), 0u);
                    }
                    else
                    {
                        onlineRewardItems[onlineRewardIndex].SetVisibilities(Visibility.Hidden, Visibility.Visible, Visibility.Hidden);
                    }

                    // Rows after the current one get the localized label text and keep the third
                    // state.
                    for (int i = onlineRewardIndex + 1; i < conditionInfos.Count; i++)
                    {
                        onlineRewardItems[i].SetWeiLableText(localizer.Localize("qiandao-weijihuo"));
                        onlineRewardItems[i].SetVisibilities(Visibility.Hidden, Visibility.Hidden, Visibility.Visible);
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Repeats the same steps on the ConditionData table, with GetAmount as the time
                // required in place of Param1.
                if (onlineRewardIndex == GameGlobals.GetInstance().GetDataManager().GetConditionDataTable().Count)
                {
                    for (int i = 0; i < onlineRewardIndex; i++)
                    {
                        onlineRewardItems[i].SetVisibilities(Visibility.Visible, Visibility.Hidden, Visibility.Hidden);
                    }

                    return;
                }
                else if (onlineRewardIndex < GameGlobals.GetInstance().GetDataManager().GetConditionDataTable().Count)
                {
                    for (int i = 0; i < onlineRewardIndex; i++)
                    {
                        onlineRewardItems[i].SetVisibilities(Visibility.Visible, Visibility.Hidden, Visibility.Hidden);
                    }

                    onlineRewardItems[onlineRewardIndex].SetVisibilities(Visibility.Hidden, Visibility.Hidden, Visibility.Visible);
                    ItemRef<ConditionData> row = null;
                    row = GameGlobals.GetInstance().GetDataManager().GetConditionDataTable().GetItem(onlineRewardIndex + 1);

                    if (GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - onlineStartTime < row.Value.GetAmount())
                    {
                        int remain = row.Value.GetAmount() - (GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - onlineStartTime);
                        if (countdownTask != null)
                        {
                            GameGlobals.GetInstance().TaskManager.StopTask(countdownTask, null);
                        }

                        countdownTask = GameGlobals.GetInstance().TaskManager.StartTask(QualifyingCountDownCoroutine(remain), 0u);
                    }
                    else
                    {
                        onlineRewardItems[onlineRewardIndex].SetVisibilities(Visibility.Hidden, Visibility.Visible, Visibility.Hidden);
                    }

                    for (int i = onlineRewardIndex + 1; i < conditionDatas.Count; i++)
                    {
                        onlineRewardItems[i].SetWeiLableText(localizer.Localize("qiandao-weijihuo"));
                        onlineRewardItems[i].SetVisibilities(Visibility.Hidden, Visibility.Hidden, Visibility.Visible);
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Decrements before displaying, so a start of 200 shows 199 first and reaches 0 after
        /// about 200 seconds. Each step yields once per frame until Time.deltaTime has added up to
        /// one second. At 0 the current row switches to its second visibility state and the
        /// coroutine ends. It reads the onlineRewardIndex field at every step, so the row it
        /// updates follows that field.
        /// </summary>
        private IEnumerator QualifyingCountDownCoroutine(int seconds)
        {
            while (true)
            {
                if (seconds > 0)
                {
                    seconds--;
                    string countdownText = ColorPalette.GreenColor + GameHelpers.FormatClock(seconds);
                    onlineRewardItems[onlineRewardIndex].SetWeiLableText(countdownText);
                    float remainingTime = 1f;
                    while (remainingTime > 0)
                    {
                        remainingTime -= Time.deltaTime;
                        yield return null;
                    }
                    continue;
                }
                else
                {
                    onlineRewardItems[onlineRewardIndex].SetVisibilities(Visibility.Hidden, Visibility.Visible, Visibility.Hidden);
                    yield break;
                }

            }

        }

        /// <summary>
        /// Shows exactly one of the three sections and refreshes its data. The reward section first
        /// adds task 6013 (only when VIPInfo.Lv is above 0), drops tasks at their limit and
        /// rebuilds the merged list. The sign section rebuilds the calendar and the online reward
        /// states. The make-up section rebuilds its list.
        /// </summary>
        public void SwitchSignType(OnlineRewardSignPanel.OnlineRewardSignType signType)
        {
            switch (signType)
            {
                case OnlineRewardSignPanel.OnlineRewardSignType.GetReward:
                    SetValue(ShowOnlineReward, Visibility.Visible);
                    SetValue(ShowSign, Visibility.Hidden);
                    SetValue(ShowRewardBack, Visibility.Hidden);
                    AddTaskById(6013);
                    RemoveCompletedTasks();
                    RefreshScheduleItems();
                    break;
                case OnlineRewardSignPanel.OnlineRewardSignType.Sign:
                    SetValue(ShowOnlineReward, Visibility.Hidden);
                    SetValue(ShowSign, Visibility.Visible);
                    SetValue(ShowRewardBack, Visibility.Hidden);
                    RefreshSignCalendar();
                    RefreshOnlineRewardStates();
                    break;
                case OnlineRewardSignPanel.OnlineRewardSignType.RewardBack:
                    SetValue(ShowOnlineReward, Visibility.Hidden);
                    SetValue(ShowSign, Visibility.Hidden);
                    SetValue(ShowRewardBack, Visibility.Visible);
                    RefreshRewardBack();
                    break;

            }

            SetValue(ScrollPos, 0.001f);
            // The scroll position comes from onlineRewardIndex: above 3 it is the index divided by
            // the row count, and at 3 or below it is 0. The cast to float comes before the
            // division, so index 6 of 12 rows gives 0.5 instead of the integer 0.
            if (onlineRewardIndex > 3)
            {
                float temp = (float)onlineRewardIndex / this.onlineRewardItems.Count;
                SetValue(ScrollPos, temp);
            }
            else
            {
                SetValue(ScrollPos, 0f);
            }


        }

        /// <summary>
        /// Adds one SignItem per day from 1 to everyDayNum. Past days and today are NormalSigned
        /// when listed in signedDays, else Normal; later days are always Normal. The third argument
        /// is riqibeijing-2 for past days and for a signed today, riqibeijing-4 for an unsigned
        /// today, and riqibeijing-3 for later days. Saturday and Sunday numbers are orange and the
        /// rest use the default colour.
        /// </summary>
        private void BuildCalendarDays(int everyDayNum, int nowDay, System.DateTime nowDate)
        {
            for (int i = 1; i <= everyDayNum; i++)
            {
                // isCurrentPrize doubles as the search index into signedDays. If the loop ends
                // without a break it equals Count, which marks the day as unsigned.
                var isCurrentPrize = 0;
                SignItem newItem = null;
                if (i < nowDay)
                {
                    isCurrentPrize = 0;
                    for (; isCurrentPrize < signedDays.Count; isCurrentPrize++)
                    {
                        if (i == signedDays[isCurrentPrize])
                        {
                            // The date of day i is today shifted by i minus nowDay days. With
                            // today on the 15th, day 10 is five days back and day 20 is five days
                            // ahead.
                            var yesterDay = nowDate.AddDays(-(nowDay - i));
                            if (yesterDay.DayOfWeek != System.DayOfWeek.Sunday && nowDate.AddDays(-(nowDay - i)).DayOfWeek != System.DayOfWeek.Saturday)
                            {
                                newItem = new SignItem(SignItem.SignItemType.NormalSigned, ColorPalette.DefaultColor + i, "riqibeijing-2");
                            }
                            else
                            {
                                newItem = new SignItem(SignItem.SignItemType.NormalSigned, ColorPalette.OrangeColor + i, "riqibeijing-2");
                            }

                            break;
                        }
                    }

                    if (isCurrentPrize >= signedDays.Count)
                    {
                        if (nowDate.AddDays(-(nowDay - i)).DayOfWeek != System.DayOfWeek.Sunday && nowDate.AddDays(-(nowDay - i)).DayOfWeek != System.DayOfWeek.Saturday)
                        {
                            newItem = new SignItem(SignItem.SignItemType.Normal, ColorPalette.DefaultColor + i, "riqibeijing-2");
                        }
                        else
                        {
                            newItem = new SignItem(SignItem.SignItemType.Normal, ColorPalette.OrangeColor + i, "riqibeijing-2");
                        }
                    }
                }
                else if (i == nowDay)
                {
                    // Today is searched the same way as past days; only the unsigned case uses a
                    // different third argument.
                    isCurrentPrize = 0;
                    for (; isCurrentPrize < signedDays.Count; isCurrentPrize++)
                    {
                        if (i == signedDays[isCurrentPrize])
                        {
                            if (nowDate.AddDays(-(nowDay - i)).DayOfWeek != System.DayOfWeek.Sunday && nowDate.AddDays(-(nowDay - i)).DayOfWeek != System.DayOfWeek.Saturday)
                            {
                                newItem = new SignItem(SignItem.SignItemType.NormalSigned, ColorPalette.DefaultColor + i, "riqibeijing-2");
                            }
                            else
                            {
                                newItem = new SignItem(SignItem.SignItemType.NormalSigned, ColorPalette.OrangeColor + i, "riqibeijing-2");
                            }

                            break;
                        }
                    }

                    if (isCurrentPrize >= signedDays.Count)
                    {
                        if (nowDate.AddDays(-(nowDay - i)).DayOfWeek != System.DayOfWeek.Sunday && nowDate.AddDays(-(nowDay - i)).DayOfWeek != System.DayOfWeek.Saturday)
                        {
                            newItem = new SignItem(SignItem.SignItemType.Normal, ColorPalette.DefaultColor + i, "riqibeijing-4");
                        }
                        else
                        {
                            newItem = new SignItem(SignItem.SignItemType.Normal, ColorPalette.OrangeColor + i, "riqibeijing-4");
                        }
                    }
                }
                else
                {
                    // Later days cannot have been signed yet, so no search runs for them and only
                    // the weekday picks the colour.
                    if (nowDate.AddDays(-(nowDay - i)).DayOfWeek == System.DayOfWeek.Sunday || nowDate.AddDays(-(nowDay - i)).DayOfWeek == System.DayOfWeek.Saturday)
                    {
                        newItem = new SignItem(SignItem.SignItemType.Normal, ColorPalette.OrangeColor + i, "riqibeijing-3");
                    }
                    else
                    {
                        newItem = new SignItem(SignItem.SignItemType.Normal, ColorPalette.DefaultColor + i, "riqibeijing-3");
                    }
                }

                calendarItems.Add(newItem);
            }
        }
    }
}
