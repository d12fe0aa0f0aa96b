/*
 * Tracks a consecutive-day login streak for activity item 200001 and answers reward and countdown
 * queries from it. RecordDailyLogin stores the last login date as a yyyyMMdd integer under comm
 * value 2011 and the streak under 2012. The other methods read these values together with the
 * activity's end date and its des string. In des, the third-to-last character is a single-digit
 * required streak, and the text before the last four characters lists '$'-separated yyyyMMdd
 * dates.
 */
using System;
using System.Collections.Generic;
using Data.Activities;
using ItemWrappers;

namespace DailyLogin
{
	public class DailyLoginGate
	{
		private const string DateFormat = "yyyyMMdd";

		private bool isClaimed;

		public bool IsClaimed
		{
			get
			{
				return this.isClaimed;
			}
			set
			{
				this.isClaimed = true;
			}
		}

		/// <summary>
		/// True when the stored streak has reached the required count, or when GetNextClaimDate
		/// falls on or before the end date; false once the activity has ended.
		/// </summary>
		public bool IsRewardAvailable()
		{
			if (!this.IsActivityRunning())
			{
				return false;
			}
			ActivityData activity = App.GameGlobals.GetInstance().GetDataManager().Operate().GetItem(200001).Value;
			DateTime endTime = DateTime.ParseExact(activity.endtime.ToString(), "yyyyMMdd", null);
			string des = activity.des;
			int requiredDays = int.Parse(des.Substring(des.Length - 3, 1));
			int streak = 0;
			bool hasStreak = App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2012, out streak);
			return (hasStreak && streak >= requiredDays && streak >= requiredDays) || this.GetNextClaimDate() <= endTime;
		}

		private bool IsActivityRunning()
		{
			ItemRef<ActivityData> item = App.GameGlobals.GetInstance().GetDataManager().Operate().GetItem(200001);
			if (item == null)
			{
				return false;
			}
			DateTime now = Client.Utilities.GameHelpers.GetCurrentServerTime();
			DateTime endTime = DateTime.ParseExact(item.Value.endtime.ToString(), "yyyyMMdd", null);
			// The event runs until the end date's midnight, end exclusive, as ScheduleList reads
			// the same table; its last partial day still counts.
			return now < endTime;
		}

		/// <summary>
		/// The first call stores today and a streak of 1; later calls overwrite the date and change
		/// the streak by the whole days passed since the stored one.
		/// </summary>
		public void RecordDailyLogin()
		{
			if (!this.IsActivityRunning())
			{
				return;
			}
			App.GameGlobals.GetInstance().GetDataManager().Operate().GetItem(200001);
			DateTime now = Client.Utilities.GameHelpers.GetCurrentServerTime();
			int lastLogin = 0;
			bool hasLogin = App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2011, out lastLogin);
			if (!hasLogin)
			{
				App.GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2011, int.Parse(now.ToString("yyyyMMdd")), true);
				App.GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2012, 1, true);
			}
			else
			{
				App.GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2011, int.Parse(now.ToString("yyyyMMdd")), true);
				DateTime lastLoginDate = DateTime.ParseExact(lastLogin.ToString(), "yyyyMMdd", null);
				// The stored date parses to midnight, so a login stored yesterday checked today at
				// 10:00 gives Days 1 and the streak grows; the same day gives Days 0, and two or
				// more days restart it at 1.
				TimeSpan timeSpan = now - lastLoginDate;
				if (timeSpan.Days == 1)
				{
					int streak = 0;
					App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2012, out streak);
					App.GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2012, ++streak, true);
				}
				else if (timeSpan.Days > 1)
				{
					App.GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2012, 1, true);
				}
			}
		}

		/// <summary>
		/// Returns 1 before any login is stored, else the streak capped at the required count: 7
		/// against 5 gives 5.
		/// </summary>
		public int GetRemainingDays()
		{
			ActivityData activity = App.GameGlobals.GetInstance().GetDataManager().Operate().GetItem(200001).Value;
			string des = activity.des;
			int requiredDays = int.Parse(des.Substring(des.Length - 3, 1));
			int lastLogin = 0;
			bool hasLogin = App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2011, out lastLogin);
			int result;
			if (!hasLogin)
			{
				result = 1;
			}
			else
			{
				int streak = 0;
				App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2012, out streak);
				result = Math.Min(streak, requiredDays);
			}
			return result;
		}

		private DateTime GetNextClaimDate()
		{
			ActivityData activity = App.GameGlobals.GetInstance().GetDataManager().Operate().GetItem(200001).Value;
			string des = activity.des;
			int requiredDays = int.Parse(des.Substring(des.Length - 3, 1));
			int lastLogin = 0;
			// If nothing is stored, today's server date is used as the last login.
			if (!App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2011, out lastLogin))
			{
				lastLogin = int.Parse(Client.Utilities.GameHelpers.GetCurrentServerTime().ToString("yyyyMMdd"));
			}
			int streak = 0;
			App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2012, out streak);
			DateTime result;
			// A met streak gives now; otherwise the stored date plus the missing days, so a streak
			// of 2 against 5 gives that date + 3 days.
			if (streak >= requiredDays)
			{
				result = Client.Utilities.GameHelpers.GetCurrentServerTime();
			}
			else
			{
				result = DateTime.ParseExact(lastLogin.ToString(), "yyyyMMdd", null).AddDays(requiredDays - streak);
			}
			return result;
		}

		/// <summary>
		/// Returns requiredDays - 1 before any login is stored; otherwise the smallest day count to
		/// a scheduled date on or after the earliest date the streak could be complete, or 0 when
		/// none qualify.
		/// </summary>
		public int GetNearestScheduledDay()
		{
			ActivityData activity = App.GameGlobals.GetInstance().GetDataManager().Operate().GetItem(200001).Value;
			string des = activity.des;
			string[] scheduledDates = activity.des.Substring(0, des.Length - 4).Split(new char[]
			{
				'$'
			});
			int requiredDays = int.Parse(des.Substring(des.Length - 3, 1));
			int lastLogin = 0;
			bool hasLogin = App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2011, out lastLogin);
			int result;
			if (!hasLogin)
			{
				result = requiredDays - 1;
			}
			else
			{
				int streak = 0;
				App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2012, out streak);
				DateTime time;
				if (streak >= requiredDays)
				{
					time = Client.Utilities.GameHelpers.GetCurrentServerTime();
				}
				else
				{
					// This adds one more day than GetNextClaimDate: a streak of 2 against 5 gives
					// the stored date + 4 days.
					time = DateTime.ParseExact(lastLogin.ToString(), "yyyyMMdd", null).AddDays(requiredDays - streak + 1);
				}
				DateTime nowTime = Client.Utilities.GameHelpers.GetCurrentServerTime();
				List<int> list = new List<int>();
				for (int i = 0; i < scheduledDates.Length; i++)
				{
					string s = scheduledDates[i];
					DateTime dateTime = DateTime.ParseExact(s, "yyyyMMdd", null);
					if (time <= dateTime)
					{
						// A scheduled midnight three days ahead seen at 10:00 is 2 days 14 hours
						// away, so Days 2 plus 1 gives 3.
						list.Add((dateTime - nowTime).Days + 1);
					}
				}
				if (list.Count == 0)
				{
					result = 0;
				}
				else
				{
					list.Sort();
					result = list[0];
				}
			}
			return result;
		}
	}
}
