/*
 * Builds the activity window's list and the detail pane for the selected activity. Initialize
 * subscribes RefreshList to the OperateInfo and OperateMonthInfo messages and builds the list
 * once. Each build recreates every row and reselects the activity chosen last. Setting
 * SelectedType, from the view or from RefreshList, reaches OnPropertyChanged, which records the
 * id, marks it read and rebuilds the detail pane. The one SubscriptionGroup is shared with every
 * RewardItemViewModel made for the detail pane, so Dispose removes their handlers together with
 * the list's.
 */
namespace App.ActivityPanel2
{
    using App.Events.Groups;
    using App;
    using global::Data.Activities;
    using global::Data.Items;
    using global::Dependency;
    using ArmyEvents;
    using UnityEngine;
    using App.Bindings2;
    using global::App.Bindings.Sources;
    using App.Collections;
    using App.Messages.Score3;
    using App.Text2;
    using global::Messages;
    using System;
    using System.Collections.Generic;
    using App.ActivityItems;
    using App.RewardItems2;
    using App2.GuiCore;

    class ActivityListViewModel : ViewModelBase, IDisposable
    {
        public static BindableProperty Types;
        public static BindableProperty SelectedType;
        public static BindableProperty Title;
        public static BindableProperty Des;
        public static BindableProperty NormalItem;
        public static BindableProperty Items;
        public static BindableProperty ItemsScrollPos;
        public static BindableProperty IsListType;
        public static BindableProperty IsNormalType;

        /// <summary>
        /// Rows for the list; cleared and refilled in place on every refresh.
        /// </summary>
        ObservableList<ActivityItemViewModel> typeItems = new ObservableList<ActivityItemViewModel>();
        /// <summary>
        /// Id of the last selected activity, kept across refreshes so the same row is picked again;
        /// 0 until a row is selected.
        /// </summary>
        int actID;

        //生命周期；
        public void Initialize()
        {
            // The group must exist before RefreshList runs, because selecting a row calls
            // ReflashNormal, which hands this group to each RewardItemViewModel.
            subscriptions = new SubscriptionGroup();
            subscriptions.SubscribeDefault(MessageKeys.OperateInfo, new Action<ArmyEvent>(OnRefresh));
            subscriptions.SubscribeDefault(MessageKeys.OperateMonthInfo, new Action<ArmyEvent>(OnRefresh));
            RefreshList();
        }

        private void OnRefresh(ArmyEvent a)
        {
            RefreshList();
        }

        /// <summary>
        /// Rebuilds the rows. Group 201 activities are left out. Activities with an exchange number
        /// above 0 come first and the rest follow, each part in config order: activities A, B, C
        /// with exchange numbers 0, 2, 0 give B, A, C. The row whose id equals actID is selected,
        /// and if none matches the first row is.
        /// </summary>
        void RefreshList()
        {
            typeItems.Clear();
            List<ActivityData> sinaActs = GameGlobals.GetInstance().GetDataManager().GetActivityConfig().GetActivityList();
            List<ActivityData> redActs = new List<ActivityData>();
            List<ActivityData> loseActs = new List<ActivityData>();
            for (int i = 0; i < sinaActs.Count; i++)
            {
                if (sinaActs[i].GetGroupId() == 201)
                {
                    continue;
                }

                if (GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetExchangeNum(sinaActs[i].id) > 0)
                {
                    redActs.Add(sinaActs[i]);
                }
                else
                {
                    loseActs.Add(sinaActs[i]);
                }
            }

            ActivityItemViewModel first = null;

            for (int i = 0; i < redActs.Count; i++)
            {
                ActivityItemViewModel at = new ActivityItemViewModel(redActs[i]);
                typeItems.Add(at);

                if (first == null && at.Activity.id == actID)
                {
                    first = at;
                }
            }
            for (int i = 0; i < loseActs.Count; i++)
            {
                ActivityItemViewModel at = new ActivityItemViewModel(loseActs[i]);
                typeItems.Add(at);

                if (first == null && at.Activity.id == actID)
                {
                    first = at;
                }
            }

            // Setting SelectedType runs OnPropertyChanged, which rebuilds the detail pane for the
            // chosen row.
            this.SetProperty(Types, typeItems);
            if (first != null)
            {
                this.SetProperty(SelectedType, first);
            }
            else
            {
                this.SetProperty(SelectedType, typeItems[0]);
            }
        }

        public void Dispose()
        {
            subscriptions.UnsubscribeAll();
        }

        SubscriptionGroup subscriptions;

        //切换部分；
        protected override void OnPropertyChanged(BindableProperty e, object sender, object val)
        {
            base.OnPropertyChanged(e, sender, val);
            // Only a non-null SelectedType updates actID, rebuilds the detail pane and marks the
            // activity as read in the player's activity state.
            if (e == SelectedType)
            {
                if (val != null)
                {
                    ActivityItemViewModel v = (ActivityItemViewModel)val;
                    actID = v.Activity.id;
                    ReflashNormal(v.Activity);

                    GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.SetRead(v.Activity.id);
                }
            }

        }

        /// <summary>
        /// Fills the detail pane. The title is purple for group 1 and green otherwise. The
        /// description gets a countdown appended when flags are non-zero, or else a start-to-end
        /// time range when the start time is non-zero. The pane then shows either the reward list
        /// or a single reward item.
        /// </summary>
        void ReflashNormal(ActivityData info)
        {
            string name = info.title;
            if (info.GetGroupId() == 1)
            {
                name = ColorPalette.PurpleColor + name;
            }
            else
            {
                name = ColorPalette.GreenColor + name;
            }
            this.SetProperty(Title, name);

            string des = info.des;

            if (info.GetFlags() != 0)
            {
                des = des + "\n\n" + GameGlobals.GetInstance().GetCurrentUserData().GetFormattedTextWithFlag(false, "huodong-shengyushijian", new object[] { "num", GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetCountDownString(info.id) });
            }
            else if (info.starttime != 0)
            {
                // The start time is converted with GetInterval and the end time with GetSortOrder;
                // both are shown as yyyy-MM-dd HH:mm.
                des += "\n\n" + GameGlobals.GetInstance().GetCurrentUserData().GetTextWithFlag("xianshihuodong-huodongshijian", false) + ":" + GameGlobals.GetInstance().GetDataManager().GetActivityConfig().GetActivityTime(info.starttime, info.GetInterval()).ToString("yyyy-MM-dd HH:mm") + "  -  " + GameGlobals.GetInstance().GetDataManager().GetActivityConfig().GetActivityTime(info.endtime, info.GetSortOrder()).ToString("yyyy-MM-dd HH:mm");
            }
            this.SetProperty(Des, des);

            // Tier two equal to 1 shows the exchange entries as a scrolling list; any other value
            // shows only the first exchange entry as NormalItem.
            if (info.GetTierTwo() == 1)
            {
                List<ItemData> list = GameGlobals.GetInstance().GetDataManager().GetExchangeConfig().GetExchangeList(info.id);
                ObservableList<RewardItemViewModel> items = new ObservableList<RewardItemViewModel>();

                // next becomes the index of the first entry whose num is above the player's
                // exchange count for this activity, or stays -1 if there is none.
                int next = -1;
                for (int i = 0; i < list.Count; i++)
                {
                    items.Add(new RewardItemViewModel(info, list[i], subscriptions));

                    int ynum = 0;
                    ScoreMessage k = GameGlobals.GetInstance().GetLocalPlayerState().ActivityState.GetExchangeNumInfo(info.id);
                    if (k != null)
                    {
                        ynum = k.Num;
                        k.GetPoints();
                    }
                    if (next == -1)
                    {
                        if (ynum < list[i].num)
                        {
                            next = i;
                        }
                    }
                }
                this.SetProperty(Items, items);
                this.SetProperty(IsListType, Visibility.Visible);
                this.SetProperty(IsNormalType, Visibility.Hidden);
                // ItemsScrollPos is set to 0.001 first, so the real position written next always
                // differs from the value just before it, including a position of 0.
                this.SetProperty(ItemsScrollPos, 0.001f);
                // The list scrolls just past the next entry: next 2 in a list of 5 gives 3/5 =
                // 0.6, while next 0 or -1 gives 0.
                float pos = next <= 0 ? 0 : (float)(next + 1) / list.Count;
                this.SetProperty(ItemsScrollPos, pos);
            }
            else
            {
                List<ItemData> list = GameGlobals.GetInstance().GetDataManager().GetExchangeConfig().GetExchangeList(info.id);
                this.SetProperty(IsListType, Visibility.Hidden);
                this.SetProperty(IsNormalType, Visibility.Visible);
                // In normal mode a reward item is bound for the first exchange entry only.
                RewardItemViewModel newnormalItem = new RewardItemViewModel(info, list[0], subscriptions);
                this.SetProperty(NormalItem, newnormalItem);
            }
        }

        public new static void Dummy()
        {
        }

        static ActivityListViewModel()
        {
            // SelectedType and NormalItem are typed as object; OnPropertyChanged casts
            // SelectedType to ActivityItemViewModel when it changes.
            Types = BindableProperty.Register("Types", typeof(ObservableList<ActivityItemViewModel>), typeof(ActivityListViewModel), new PropertyMetadata(null));
            SelectedType = BindableProperty.Register("SelectedType", typeof(object), typeof(ActivityListViewModel), new PropertyMetadata(null));
            Title = BindableProperty.Register("Title", typeof(string), typeof(ActivityListViewModel), new PropertyMetadata(null));
            Des = BindableProperty.Register("Des", typeof(string), typeof(ActivityListViewModel), new PropertyMetadata(null));
            NormalItem = BindableProperty.Register("NormalItem", typeof(object), typeof(ActivityListViewModel), new PropertyMetadata(null));
            Items = BindableProperty.Register("Items", typeof(ObservableList<RewardItemViewModel>), typeof(ActivityListViewModel), new PropertyMetadata(null));
            ItemsScrollPos = BindableProperty.Register("ItemsScrollPos", typeof(float), typeof(ActivityListViewModel), new PropertyMetadata(0f));
            IsListType = BindableProperty.Register("IsListType", typeof(Visibility), typeof(ActivityListViewModel), new PropertyMetadata(Visibility.Hidden));
            IsNormalType = BindableProperty.Register("IsNormalType", typeof(Visibility), typeof(ActivityListViewModel), new PropertyMetadata(Visibility.Hidden));
        }
    }
}
