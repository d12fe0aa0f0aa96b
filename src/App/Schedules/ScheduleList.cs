/*
 * Lists the activities visible now. GetVisibleItems walks the wrapped rows in the inherited
 * dataById table, keeps those IsTimeLimitEffect accepts, and sorts them with Compare. Visibility
 * comes either from the local player's Wishes day count or from a start/end window. ParseDateTime
 * builds that window from integer date and time fields, and it is compared with server time.
 * Wrapping a row translates its des and title.
 */
using Data.Activities;
using global::App.Collections2;
using System;
using System.Collections;
using System.Collections.Generic;

namespace App.Schedules
{
    public class ScheduleList : App.DataTables.DataTable<ActivityData>
    {
        // These methods under the names their callers use.
        public List<ActivityData> GetActivityList()
        {
            return GetVisibleItems();
        }

        public DateTime GetActivityTime(int num1, int num2)
        {
            return ParseDateTime(num1, num2);
        }

        // 绑定数据
        protected override ItemWrappers.ItemRef<ActivityData> CreateDataItem(ActivityData item)
        {
            ItemWrappers.ItemRef<ActivityData> dataItem = base.CreateDataItem(item);

            dataItem.Value.des = App.GameGlobals.GetInstance().GetCurrentUserData().Translate(item.des, false);
            dataItem.Value.title = App.GameGlobals.GetInstance().GetCurrentUserData().Translate(item.title, false);

            return dataItem;
        }

        public List<ActivityData> GetVisibleItems()
        {
            List<ActivityData> result = new List<ActivityData>();

            ItemWrappers.ItemRef<ActivityData> ctx;
            // dataById is enumerated as DictionaryEntry pairs in no set order, so the final Sort
            // decides the order.
            foreach (DictionaryEntry item in this.dataById)
            {
                ctx = item.Value as ItemWrappers.ItemRef<ActivityData>;

                if (!this.IsTimeLimitEffect(ctx.Value))
                {
                    continue;
                }

                result.Add(ctx.Value);
            }
            result.Sort(this.Compare);
            return result;
        }

        private bool IsTimeLimitEffect(ActivityData _effect)
        {
            // Rows with non-zero flags ignore the date fields. They are visible only while
            // GetDaysUntil for their id is positive.
            if (_effect.GetFlags() != 0)
            {
                int count = App.GameGlobals.GetInstance().GetLocalPlayerState().Wishes.GetDaysUntil(_effect.id);
                if (count > 0)
                {
                    return true;
                }
                return false;
            }

            // A zero starttime means there is no window, so the row is always visible.
            if (_effect.starttime == 0)
                return true;
            DateTime dt1 = this.ParseDateTime(_effect.starttime, _effect.GetInterval());
            DateTime dt2 = this.ParseDateTime(_effect.endtime, _effect.GetSortOrder());
            DateTime now = Client.Utilities.GameHelpers.GetCurrentServerTime();

            // The window is half-open: the row is visible from the start minute up to, but not at,
            // the end minute.
            if (dt1 <= now && now < dt2)
            {
                return true;
            }
            return false;
        }

        public DateTime ParseDateTime(int num1, int num2)
        {
            string str2 = "0000";
            if (num2 != 0)
            {
                // Values below 1000 are zero-padded to four digits.
                if (num2 < 1000)
                    str2 = num2.ToString("D4");
                else
                    str2 = num2.ToString();
            }
            // num1 supplies the yyyyMMdd part and the four-digit string the HHmm part. For
            // example, num2 930 gives "0930" (09:30), and 0 gives midnight. A string that does not
            // match the pattern makes ParseExact throw FormatException.
            return DateTime.ParseExact(num1 + str2, "yyyyMMddHHmm", null);
        }

        private int Compare(ActivityData x, ActivityData y)
        {
            // Orders by GetTierFour ascending. Ties fall back to the difference of the two hash
            // codes.
            if (x.GetTierFour() < y.GetTierFour())
            {
                return -1;
            }
            else if (x.GetTierFour() > y.GetTierFour())
            {
                return 1;
            }
            else
            {
                return x.GetHashCode() - y.GetHashCode();
            }
        }
    }
}
