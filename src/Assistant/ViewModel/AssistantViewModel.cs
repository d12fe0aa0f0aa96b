/*
 * Builds the daily and achievement lists that the assistant panel binds to, plus the count badge
 * on each tab. The constructor loads the game function table once and subscribes to two message
 * keys; each key rebuilds one list. It then picks the first tab (daily when any entry is unlocked)
 * and sets both badges. SwitchTab records the tab, resets the owner's scroll view, checks the tab
 * button and rebuilds that tab's list. The static pendingActivityId can put one activity at the
 * head of the daily list, and each daily rebuild writes its row count back to
 * Assistant.UnlockedCount. Dispose drops both subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Activities;
using global::Dependency;
using global::App.Bindings.Sources;
using global::App.Net.Unlocks;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.GameFunctions;
using App.Pets;
using App.Talents;
using ArmyEvents;
using Assistant.UI;
using BattleCounters;
using ItemWrappers;
using Logging;
using Messages;
using Visibility = App2.GuiCore.Visibility;

namespace Assistant.ViewModel
{
    class AssistantViewModel : ViewModelBase, IDisposable
    {

        /// <summary>
        /// These are set through SetValue; the two Show properties start Hidden until a refresh
        /// decides otherwise.
        /// </summary>
        public static BindableProperty ActivityItemsProperty =  BindableProperty.Register("ActivityItems", typeof(ObservableList<ActivityViewModel>) ,typeof(AssistantViewModel),new PropertyMetadata(null));
        public static BindableProperty EveryDayPointProperty = BindableProperty.Register("EveryDayPoint", typeof(int),typeof(AssistantViewModel),new PropertyMetadata(null));
        public static BindableProperty ShowEveryDayPointProperty = BindableProperty.Register("ShowEveryDayPoint", typeof(Visibility), typeof(AssistantViewModel), new PropertyMetadata(Visibility.Hidden, null));
        public static BindableProperty AchievementPointProperty = BindableProperty.Register("AchievementPoint",typeof(int),typeof(AssistantViewModel),new PropertyMetadata(null));
        public static BindableProperty ShowAchievementPointProperty = BindableProperty.Register("ShowAchievementPoint",typeof(Visibility),typeof(AssistantViewModel),new PropertyMetadata(Visibility.Hidden, null));
        /// <summary>
        /// Static, so it outlives panel instances: when non-zero and that function qualifies, the
        /// activity is listed first in the daily list and the id is reset to 0.
        /// </summary>
        public static int pendingActivityId = 0;

        /// <summary>
        /// The panel whose scroll viewer and tab buttons SwitchTab writes to.
        /// </summary>
        AssistantPanel ownwer;
        List<GameFunction> gameFunctions;
        /// <summary>
        /// datas backs the daily list and newDatas the achievement list; each is cleared and
        /// refilled in place, then set again as the bound value.
        /// </summary>
        private ObservableList<ActivityViewModel> datas;
        private ObservableList<ActivityViewModel> newDatas;

        SubscriptionGroup everyDaySubscriptions;
        SubscriptionGroup achievementSubscriptions;
        /// <summary>
        /// Read by the panel's reward handler to choose between the daily and achievement claim
        /// requests.
        /// </summary>
        public AssistantPanel.AssistantType CurrentAssistantType;

        public void Dispose()
        {
            // Unsubscribes both handlers so later AssistantChange or AssistantAllChange messages
            // stop rebuilding these lists.
            achievementSubscriptions.UnsubscribeAll();
            everyDaySubscriptions.UnsubscribeAll();
        }

        public static void Dummy()
        {
        }

        public AssistantViewModel(AssistantPanel a)
        {
            this.datas = new ObservableList<ActivityViewModel>();
            this.newDatas = new ObservableList<ActivityViewModel>();
            this.everyDaySubscriptions = new SubscriptionGroup();
            this.achievementSubscriptions = new SubscriptionGroup();

            this.ownwer = a;

            // Read once here; every daily rebuild reuses this list rather than reading the table
            // again.
            gameFunctions = GameGlobals.GetInstance().GetDataManager().GetGameFunctionTable().GetAllFunctions();
            

            // Each handler rebuilds its own list whatever CurrentAssistantType is at the time.
            everyDaySubscriptions.SubscribeDefault(MessageKeys.AssistantChange, new Action<ArmyEvent>(OnEveryDayDataChanged));
            achievementSubscriptions.SubscribeDefault(MessageKeys.AssistantAllChange, new Action<ArmyEvent>(HandleAllChange));

            // Opens on the daily tab when CountUnlocked is positive, otherwise on the achievement
            // tab.
            if (GameGlobals.GetInstance().Assistant.CountUnlocked() > 0)
            {
                SwitchTab(AssistantPanel.AssistantType.EveryDay);
            }
            else
            {
                SwitchTab(AssistantPanel.AssistantType.Achievement);
            }

           
            
            
            //提示领取总数加红点
            if (GameGlobals.GetInstance().Assistant.CountReady()>0){
                SetValue(AchievementPointProperty, GameGlobals.GetInstance().Assistant.CountReady());
                SetValue(ShowAchievementPointProperty, Visibility.Visible);
            }else{
                SetValue(ShowAchievementPointProperty, Visibility.Hidden);
            }
            
            //提示领取每日总数
            if (GameGlobals.GetInstance().Assistant.UnlockedCount>0){
                SetValue(EveryDayPointProperty, GameGlobals.GetInstance().Assistant.UnlockedCount);
                SetValue(ShowEveryDayPointProperty, Visibility.Visible);
            }else{
                SetValue(ShowEveryDayPointProperty, Visibility.Hidden);
            }
        }

        public void OnEveryDayDataChanged(ArmyEvent bag)
        {
            RefreshEveryDayList();
        }

        /// <summary>
        /// Lists talent slots in two passes, unlocked first and then locked. A slot qualifies when
        /// its unlock type is unlocked, the player level reaches the table's Lv, and Requirement is
        /// set. Slots [A locked, B unlocked] therefore show as B, A.
        /// </summary>
        public void RefreshAchievementList(){
            if(GameGlobals.GetInstance().Assistant.CountReady()>0){
                SetValue(AchievementPointProperty, GameGlobals.GetInstance().Assistant.CountReady());
                SetValue(ShowAchievementPointProperty, Visibility.Visible);
            }else{
                SetValue(ShowAchievementPointProperty, Visibility.Hidden);
            }
            newDatas.Clear();
            List<TalentEntry> infos = GameGlobals.GetInstance().Assistant.GetSlots();
            for(int i = 0 ;i < infos.Count ;i++)
            {
                // Value is read without a null check, so each slot's TalentId needs a row in the
                // function unlock table.
                ItemRef<FunctionUnlockInfo> unlockInfo = GameGlobals.GetInstance().GetDataManager().GetFunctionUnlockTable().GetItem(infos[i].TalentId);
                if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(unlockInfo.Value.GetUnlockType()) && GameGlobals.GetMainPlayer().GetActorInfo().Level >= unlockInfo.Value.Lv && infos[i].Requirement != null && infos[i].IsUnlocked)
                {
                    newDatas.Add(new ActivityViewModel(infos[i]));
                }
            }

            for(int i = 0 ;i < infos.Count ;i++){
                ItemRef<FunctionUnlockInfo> unlockInfo = GameGlobals.GetInstance().GetDataManager().GetFunctionUnlockTable().GetItem(infos[i].TalentId);
                if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(unlockInfo.Value.GetUnlockType()) && GameGlobals.GetMainPlayer().GetActorInfo().Level >= unlockInfo.Value.Lv && infos[i].Requirement != null && !infos[i].IsUnlocked)
                {
                    newDatas.Add(new ActivityViewModel(infos[i]));
                }

            }

            SetValue(ActivityItemsProperty,newDatas);
        }

        public void SwitchTab(AssistantPanel.AssistantType type)
        {
            CurrentAssistantType = type;
            switch (type)
            {
                case AssistantPanel.AssistantType.EveryDay:
                    // Moving to 0.1 and back makes the final assignment of 0 a real change even
                    // when the position was already 0.
                    ownwer.scrollViewer.ScrollPosition = 0.1f;
                    ownwer.scrollViewer.ScrollPosition = 0;

                    ownwer.everyDayTab.Checked = true;

                    RefreshEveryDayList();
                    break;
                case AssistantPanel.AssistantType.Achievement:
                    ownwer.scrollViewer.ScrollPosition = 0.1f;
                    ownwer.scrollViewer.ScrollPosition = 0;

                    ownwer.achievementTab.Checked = true;
                    
                    RefreshAchievementList();
                    break;
            }

        }

        /// <summary>
        /// The daily badge is set from UnlockedCount before the rebuild, and that count is only
        /// updated at the end of this method, so the badge shows the previous rebuild's count.
        /// </summary>
        public void RefreshEveryDayList(){
            if (GameGlobals.GetInstance().Assistant.UnlockedCount > 0){
                SetValue(EveryDayPointProperty, GameGlobals.GetInstance().Assistant.UnlockedCount);
                SetValue(ShowEveryDayPointProperty, Visibility.Visible);
            }else{
                SetValue(ShowEveryDayPointProperty, Visibility.Hidden);
            }

            datas.Clear();
            List<int> evHaveID = new List<int>();
            // GetItem is called even for id 0; the check below ignores that case.
            ItemRef<GameFunction> itemFirstEvery = GameGlobals.GetInstance().GetDataManager().GetGameFunctionTable().GetItem(pendingActivityId);
            if (itemFirstEvery != null && pendingActivityId != 0)
            {
                if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(itemFirstEvery.Value.unlock) && GameGlobals.GetMainPlayer().GetActorInfo().Level >= itemFirstEvery.Value.lv)
                {
                    datas.Add(new ActivityViewModel(new PetEntry(pendingActivityId)));
                    evHaveID.Add(pendingActivityId);
                    // Reset only when the pending activity is shown. Otherwise it stays set, and
                    // the last loop keeps skipping that id.
                    pendingActivityId = 0;
                }
            }

            foreach (GameFunction function in gameFunctions)
            {
                if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(function.unlock) && !evHaveID.Contains(function.id) && GameGlobals.GetMainPlayer().GetActorInfo().Level >= function.lv)
                {
                    // A counter whose first value equals the function id gives its status in the
                    // second value. Status 1 adds a row now, status 2 only marks the id so it is
                    // hidden, and any other status leaves the function for the last loop.
                    foreach (CounterValues info in GameGlobals.GetInstance().Assistant.Assistants)
                    {
                        if (info.GetFirstCount() == function.id)
                        {
                            DebugLog.LogInfo((ActivityViewModel.ActivityFinishStatus)info.GetSecondCount());
                            //finish
                            if (info.GetSecondCount() == 1)
                            {
                                datas.Add(new ActivityViewModel(new PetEntry(function.id)));
                                evHaveID.Add(function.id);

                            }
                            //process
                            else if (info.GetSecondCount() == 2)
                            {
                                evHaveID.Add(function.id);
                            }
                        }
                    }
                }
            }

            foreach (GameFunction function in gameFunctions)
            {
                // Example: functions 5, 6 and 7 all qualify, 6 has status 1, 7 has status 2 and 5
                // has no counter. The second loop lists 6 and this loop adds 5, giving 6, 5, with
                // 7 hidden.
                int isEq = evHaveID.FindIndex(id => id == function.id);
                bool isShow = (isEq != -1);
                if (!isShow && GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(function.unlock) && function.id != pendingActivityId && GameGlobals.GetMainPlayer().GetActorInfo().Level >= function.lv)
                {
                    //unfinished
                    datas.Add(new ActivityViewModel(new PetEntry(function.id)));

                }
            }

            // The next daily badge and the next panel's constructor read this count.
            GameGlobals.GetInstance().Assistant.UnlockedCount = datas.Count;
            SetValue(ActivityItemsProperty, datas);
        }


        void HandleAllChange(ArmyEvent bag)
        {
            // Rebuilds the achievement list and its badge on every all-change message.
            RefreshAchievementList();
        }
    }
}
