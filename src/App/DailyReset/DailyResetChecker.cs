/*
 * Detects the daily reset at 02:00 server time by shifting times back two hours before comparing
 * calendar dates; CheckDailyReset broadcasts DailyReset on the event bus.
 */
using System;
using UnityEngine;
using App;
using App.Events;
using Client.Utilities;
using Messages;

namespace App.DailyReset
{
    public class DailyResetChecker : AbstractModels.ModelBase
    {

        private const int ResetHourOffset = -2;

        /// <summary>
        /// Starts as DateTime.MinValue, so the first check after 02:00 broadcasts.
        /// </summary>
        private DateTime lastResetDay;

        /// <summary>
        /// Example: a last view at 01:30 on the 5th shifts to the 4th, and a current time of 02:10
        /// on the 5th shifts to the 5th, so the result is true.
        /// </summary>
        public bool HasDayChanged(DateTime lastTime)       //上次查看的时间和现在的时间对比
        {
            var beijin_t = lastTime.AddHours(ResetHourOffset);
            var temp_t = new DateTime(beijin_t.Year,beijin_t.Month,beijin_t.Day);
            var now_t = GameHelpers.GetCurrentServerTime();
            var now_tt = now_t.AddHours(ResetHourOffset);
            var temp_tt = new DateTime(now_tt.Year, now_tt.Month, now_tt.Day);//当前时间
            return temp_tt > temp_t;
        }

        public void CheckDailyReset()
        {
            var now_t = GameHelpers.GetCurrentServerTime();
            var temp1 = new DateTime(now_t.Year, now_t.Month, now_t.Day);//当前时间日期
            var temp_t = now_t.AddHours(ResetHourOffset);
            // True from 02:00 to midnight; the broadcast fires only on the first call in that
            // window each day.
            if(temp_t>=temp1 && temp1>lastResetDay)
            {
                lastResetDay = temp1;
                EventBus.BroadcastEmpty(MessageKeys.DailyReset);
            }
        }
    }
}
