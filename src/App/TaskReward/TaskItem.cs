/*
 * Row view model for a timed task entry, built in one of two ways. From an EventSchedule, it reads
 * the index, priority, flags and end time, looks up icon, name and description format by priority,
 * fills the description from the schedule's key/value pairs and lists the reward slots. From a
 * config id, it uses the local player's level for the description and reward line and counts down
 * to the midnight after the logic start date. Both constructors start SetAbverTime on the task
 * manager, which lowers RemainingSeconds once per second, refreshes GetRewardTip and sets State to
 * 0 at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Bindings2;
using global::App.Bindings.Sources;
using Object = UnityEngine.Object;
using App.Messages.Schedule;
using Client.Utilities;
using App.Text2;
using App.Items7;
using App.Achievements2;
using App.Localization;
using Dependency;
using ItemWrappers;


namespace App.TaskReward
{
    class TaskItem:ViewModelBase
	{
		#region Dependency Properties

        // 活动Icon
        public static BindableProperty Icon = BindableProperty.Register("Icon", typeof(string), typeof(TaskItem),
          new PropertyMetadata(default(string)));

        // 任务名称
        public static BindableProperty ActivityTaskName = BindableProperty.Register("ActivityTaskName", typeof(string), typeof(TaskItem),
          new PropertyMetadata(default(string)));

        public static BindableProperty RewardWay = BindableProperty.Register("RewardWay", typeof(string), typeof(TaskItem),
          new PropertyMetadata(default(string)));

        // 奖励数值
        public static BindableProperty RewardValue = BindableProperty.Register("RewardValue", typeof(string), typeof(TaskItem),
          new PropertyMetadata(default(string)));

        public static BindableProperty GetRewardTip = BindableProperty.Register("GetRewardTip", typeof(string), typeof(TaskItem),
          new PropertyMetadata(default(string)));

        #endregion
		
        private TextLocalizer curLauguageMng;
        public EventSchedule Task;
        public int TaskIndex;
        public int RemainingSeconds; // 当前任务领取剩余时间
        public bool IsAvailable;

        // 当前任务状态 
        public int State;
        public int ConfigId;
        public int Kind;

        /// <summary>
        /// Kind is the schedule's priority and selects the lookup row; a Kind of 3 changes how the
        /// description arguments are built below.
        /// </summary>
        public TaskItem(EventSchedule activityInfo, bool iscanGo)
        {
            curLauguageMng = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            this.Task = activityInfo;
            this.TaskIndex = activityInfo.index;
            this.Kind = activityInfo.GetPriority();
            this.IsAvailable = iscanGo;
            this.State = activityInfo.GetFlags();
            // The difference is used directly as seconds by the countdown, so endtime and GetElapsedSeconds
            // must share clock and unit.
            this.RemainingSeconds = activityInfo.endtime - GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds();
  
            // The row keyed by the schedule's priority supplies the icon, the name and the
            // description format used further down.
            ItemRef<AchievementInfo> curLocItem = GameGlobals.GetInstance().GetDataManager().MailReward().GetItem(activityInfo.GetPriority());
            this.SetValue(TaskItem.Icon, curLocItem.Value.icon);
            this.SetValue(TaskItem.ActivityTaskName, ColorPalette.OrangeColor + curLocItem.Value.name);


            // The argument array holds a key and its value for each schedule entry, so three
            // entries give six slots; m always steps by two, which keeps pair i at positions 2i
            // and 2i+1.
            string[] str = new string[activityInfo.GetValues().Count*2];
            int m = 0;
            for (int i = 0; i < activityInfo.GetValues().Count; i++)
            {
                // For Kind 3, only the List and rank keys are copied. The value of List is parsed
                // as an int and replaced by that Rank row's name, and entries with any other key
                // leave their two slots null.
                if (Kind == 3)
                {
                    if (activityInfo.GetValues()[i].GetKey() == "List")
                    {
                        str[m] = activityInfo.GetValues()[i].GetKey();
                        int id = int.Parse(activityInfo.GetValues()[i].value);
                        str[m + 1] = GameGlobals.GetInstance().GetDataManager().Rank().GetItem(id).Value.name;

                    }
                    else if (activityInfo.GetValues()[i].GetKey() == "rank")
                    {
                        str[m] = activityInfo.GetValues()[i].GetKey();
                        str[m + 1] = activityInfo.GetValues()[i].value;
                    }
                }
                else
                {
                    str[m] = activityInfo.GetValues()[i].GetKey();
                    str[m + 1] = activityInfo.GetValues()[i].value;
                }
                m = m +2;
            }

            // LocalizeFormat receives the flat key/value array built above as its format
            // arguments.
            this.SetValue(TaskItem.RewardWay, ColorPalette.DefaultColor + curLauguageMng.LocalizeFormat(curLocItem.Value.Des, str));
            this.SetValue(TaskItem.RewardValue, SetReward());
            // 执行s秒倒计时
            GameGlobals.GetInstance().TaskManager.StartCoroutine(SetAbverTime(this.RemainingSeconds),0);
        }

        /// <summary>
        /// In this config-based path Task stays unset, Kind equals the config id and State starts
        /// at 1.
        /// </summary>
        public TaskItem(int activityConfig, bool iscano)
        {
            curLauguageMng = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            int lv = GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv;
            this.IsAvailable = iscano;
            this.State = 1;
            this.ConfigId = activityConfig;
            this.Kind = activityConfig;
            ItemRef<AchievementInfo> curLocItem = GameGlobals.GetInstance().GetDataManager().MailReward().GetItem(activityConfig);
      
            this.SetValue(TaskItem.Icon, curLocItem.Value.icon);
            this.SetValue(TaskItem.ActivityTaskName, ColorPalette.OrangeColor + curLocItem.Value.name);
            // The description is formatted with the single pair "num" and the player's level.
            this.SetValue(TaskItem.RewardWay, ColorPalette.DefaultColor + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat(curLocItem.Value.Des, new object[] { "num", lv }));

            // Example: a start date of 22:30:00 makes next midnight minus the start 1.5 hours, so
            // RemainingSeconds becomes 5400.
            DateTime nowTime = GameGlobals.GetInstance().GetLocalLogic().StartDate;
            DateTime nextDate = nowTime.AddDays(1);
            DateTime tomorrowTime = new DateTime(nextDate.Year, nextDate.Month, nextDate.Day, 0, 0, 0);
            TimeSpan t = tomorrowTime - nowTime;
            this.RemainingSeconds = (int)t.TotalSeconds;
            GameGlobals.GetInstance().TaskManager.StartCoroutine(SetAbverTime(this.RemainingSeconds),0);
            
            // The reward line shows two name/amount pairs from the VIP online reward row for the
            // player's level: fields 6 and 8 are reward ids turned into names, and fields 7 and 9
            // are printed beside them.
            ItemRecord config = GameGlobals.GetInstance().GetDataManager().VipOnlineReward().GetItem(lv).Value;
            this.SetValue(TaskItem.RewardValue, ColorPalette.DefaultColor + GameHelpers.GetRewardName(config.GetValue6()) + "  " + config.GetValue7() + "  " + GameHelpers.GetRewardName(config.GetValue8()) + "  " +config.GetValue9());

        }
        

        /// <summary>
        /// Counts down in place and decrements the value before showing it. A start of 3 shows 2, 1
        /// and 0 at roughly one-second steps, then sets State to 0 on the next pass. A start at or
        /// below zero sets State to 0 at once.
        /// </summary>
        System.Collections.IEnumerator SetAbverTime(int seconds)
        {
            while (true)
            {
                if (seconds <= 0)
                {
                    this.State = 0;
                    yield break;
                }
                seconds--;
                this.RemainingSeconds = seconds;

                TimeSpan t = new TimeSpan(0, 0, seconds);
              
                // Days is above zero only from 86400 seconds upward; in that case only the whole
                // day count is shown, otherwise the clock text from GameHelpers.FormatClock.
                if (t.Days > 0)
                {
                    this.SetValue(TaskItem.GetRewardTip, ColorPalette.DefaultColor + curLauguageMng.Localize("qiandao-shengyutianshu") + ":" + t.Days.ToString());
                }
                else
                {
                    this.SetValue(TaskItem.GetRewardTip, ColorPalette.DefaultColor + curLauguageMng.Localize("shilianzhan-shilianzhan") + ":" + GameHelpers.FormatClock(seconds));

                }

                // Waits about one second by subtracting each frame's Time.deltaTime, so each tick
                // follows scaled game time and lasts at least one frame.
                float runTime = 1;
                while (runTime > 0)
                {
                    runTime -= Time.deltaTime;
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Joins each slot with a positive value as reward name, "X" and amount. A line break is
        /// inserted before the fifth slot whether or not that slot is shown. With no positive slot
        /// and at most four slots, the result stays null.
        /// </summary>
        private string SetReward()
        {
            string str = null;
            for(int i= 0;i< Task.GetSlots().Count;i++)
            {
                if(i==4)
                {
                    str += "\n";
                }
                if (Task.GetSlots()[i].value > 0)
                {
                    str += ColorPalette.DefaultColor + GameHelpers.GetRewardName(Task.GetSlots()[i].GetMemberId()) + "X"
                        + Task.GetSlots()[i].value + "   ";
                    
                }
            }
            return str;
        }
        
	}
}
