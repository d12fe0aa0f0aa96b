/*
 * Keeps the player's per-activity reward records and the attendance record, and answers the
 * activity window's queries from them together with activity tables from the data manager.
 * MergeItems sets the record list: a full roster replaces it, and a partial one updates or appends
 * entries by category. The list starts null, so a full roster must be merged before any partial
 * merge or lookup. SetRecord stores the attendance message that the count, open, claimable, ending
 * and remaining-day methods read, and each of those returns 0 or false while it is unset. Claimed
 * ids are kept only in this instance's list.
 */
using System;
using System.Collections.Generic;
using App;
using App.Events;
using App.Messages.Score3;
using Chat2;
using Client.Utilities;
using Data.Activities;
using Data.Items;
using Messages;
using PartyRosters;

namespace ActivityRewards
{
	/// <summary>
	/// 活动奖励
	/// </summary>
	public class ActivityReward2 : AbstractModels.ModelBase
	{
		/// <summary>
		/// Window in days for IsEndingSoon: an end date fewer than this many days after today
		/// counts as ending soon.
		/// </summary>
		const int dayMonth = 3;

		/// <summary>
		/// 自己的奖励数据
		/// </summary>
		private List<ScoreMessage> m_SelfAttendanceData;
		/// <summary>
		/// 活动记录
		/// </summary>
		private ChatMessage m_AttendanceInstance;
		/// <summary>
		/// 已领取的id记录
		/// </summary>
		private List<int> m_RemedyIds;

		public ActivityReward2()
		{
			// Only the claimed-id list is created here; the record list stays null until a full
			// roster is merged.
			m_RemedyIds = new List<int>();
		}

		/// <summary>
		/// 合并奖励数据
		/// </summary>
		/// <param name="instance"></param>
		public void MergeItems(PartyRoster instance)
		{
            // A roster whose capacity equals FullList becomes the whole list; any other roster is
            // merged entry by entry.
            if (instance.GetCapacity() == GameConstants.GameConstants2.FullList)
            {
                // 自己的数据
                m_SelfAttendanceData = instance.Members();
            }
            else
            {
                foreach (var item in instance.Members())
                {
                    // 找一下list中有没这个
                    var index = m_SelfAttendanceData.Find(
                        delegate(ScoreMessage data)
                        {
                            return data.GetCategory() == item.GetCategory();
                        });
                    if (index != null)
                    {
                        index.Num = item.Num;
                        index.SetPoints(item.GetPoints());
                    }
                    else
                    {
                        m_SelfAttendanceData.Add(item);
                    }
                }
            }
		}

		/// <summary>
		/// 设置活动记录
		/// </summary>
		/// <param name="Instance"></param>
		public void SetRecord(ChatMessage Instance)
		{
			m_AttendanceInstance = Instance;
		}

		/// <summary>
		/// 次数
		/// </summary>
		/// <returns></returns>
		public int GetCount()
		{
			if (m_AttendanceInstance == null)
				return 0;
			// The count is the record's flags value.
			return m_AttendanceInstance.GetFlags();
		}

		/// <summary>
		/// 查找自己的记录
		/// </summary>
		/// <param name="nType"></param>
		/// <returns></returns>
		public ScoreMessage FindItem(int nType)
		{
			// Returns the first record whose category equals nType, or null if none; it throws if
			// no full roster has been merged yet.
			return m_SelfAttendanceData.Find(delegate(ScoreMessage data) {return data.GetCategory() == nType;});
		}

		/// <summary>
		/// 是否可以领取
		/// </summary>
		public bool IsClaimable()
		{
			if (m_AttendanceInstance == null)
				return false;
			// Only channel 1 can be claimed. A zero timestamp is claimable at once; otherwise the
			// time trigger must report a day change since that time.
			if (m_AttendanceInstance.GetChannel() != 1)
				return false;
			if (m_AttendanceInstance.GetTimestamp() == 0)
				return true;
			DateTime time = GameHelpers.ConvertTimestamp(m_AttendanceInstance.GetTimestamp());
			return GameGlobals.GetInstance().GetTimeTrigger().HasDayChanged(time);
		}

		/// <summary>
		/// 未领取的数量
		/// </summary>
		public int GetPendingCount(int id)
		{
			ActivityData activity = GameGlobals.GetInstance().GetDataManager().Operate().GetItem(id).Value;
			// Group 1 activities report 1 or 0 from IsClaimable; other groups are counted from
			// reward tiers.
			if (activity.GetGroupId() == 1)
			{
				if (IsClaimable())
					return 1;
				return 0;
			}

			ScoreMessage data = FindItem(id);
			if (data == null)
				return 0;
			// No record, or zero points, means nothing is pending.
			if (data.GetPoints() == 0)
				return 0;

			List<ItemData> items = GameGlobals.GetInstance().GetDataManager().OperateReward().GetItemsById(activity.id);
			int total = -1;
			// Walks the reward items and stops at the first whose stars equal the points (that
			// item's num) or exceed them (num minus 1). For example, with stars 10, 20, 30, nums
			// 1, 2, 3 and 25 points, the third item gives 2, and Num 1 leaves 1 pending.
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].GetStars() == data.GetPoints())
				{
					total = items[i].num;
					break;
				}
				if (items[i].GetStars() > data.GetPoints())
				{
					total = items[i].num - 1;
					break;
				}
			}
			// Points past every tier use the last item's num.
			if (total == -1)
				total = items[items.Count - 1].num;

			// This can be negative when Num exceeds the tier count; GetTotalPending adds only
			// positive results.
			return total - data.Num;
		}

		/// <summary>
		/// 所有未领取的数量
		/// </summary>
		public int GetTotalPending()
		{
			List<ActivityData> list = GameGlobals.GetInstance().GetDataManager().Operate().GetVisibleItems();
			int total = 0;
			foreach (ActivityData activity in list)
			{
				// Group 201 is left out of the total.
				if (activity.GetGroupId() != 201)
				{
					int count = GetPendingCount(activity.id);
					if (count > 0)
						total += count;
				}
			}
			return total;
		}

		/// <summary>
		/// 提示文字
		/// </summary>
		public string GetHint(int nType)
		{
			// Only types 2 and 1 have hint keys; any other type gives an empty string.
			switch (nType)
			{
				case 2:
					return GameGlobals.GetInstance().GetCurrentUserData().Localize("vip-chongzhi");
				case 1:
					return GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-busaodang");
				default:
					return "";
			}
		}

		/// <summary>
		/// 是否即将结束
		/// </summary>
		public bool IsEndingSoon()
		{
			if (m_AttendanceInstance == null || string.IsNullOrEmpty(m_AttendanceInstance.GetText()))
				return false;
			// The end date comes from the record text as yyyy-MM-dd and is compared with server
			// time cut to midnight. An end today or two days ahead is ending soon; an end three
			// days ahead is not, and a past end is not.
			DateTime endTime = DateTime.ParseExact(m_AttendanceInstance.GetText(), "yyyy-MM-dd", null);
			DateTime now = GameHelpers.GetCurrentServerTime();
			DateTime today = new DateTime(now.Year, now.Month, now.Day);
			if (today > endTime)
				return false;
			return (endTime - today).TotalDays < dayMonth;
		}

		/// <summary>
		/// 是否开启
		/// </summary>
		public bool IsOpen()
		{
			if (m_AttendanceInstance == null)
				return false;
			return m_AttendanceInstance.GetChannel() == 1;
		}

		/// <summary>
		/// 剩余天数
		/// </summary>
		public int GetDaysRemaining()
		{
			if (m_AttendanceInstance == null)
				return 0;
			if (string.IsNullOrEmpty(m_AttendanceInstance.GetText()))
				return 0;
			DateTime endTime = DateTime.ParseExact(m_AttendanceInstance.GetText(), "yyyy-MM-dd", null);
			DateTime now = GameHelpers.GetCurrentServerTime();
			DateTime today = new DateTime(now.Year, now.Month, now.Day);
			// Counts both today and the end day: an end today gives 1 and tomorrow gives 2, while
			// a past end gives zero or less.
			return (endTime - today).Days + 1;
		}

		/// <summary>
		/// 距离开启的天数
		/// </summary>
		public int GetDaysUntil(int id)
		{
			ActivityData activity = GameGlobals.GetInstance().GetDataManager().Operate().GetItem(id).Value;
			// The sign-in date is read from the player's text overrides as yyyy-MM-dd, and the
			// activity opens that many days later, as given by its flags. The result is negative
			// once the opening day has passed.
			DateTime signIn = DateTime.ParseExact(GameGlobals.GetInstance().GetLocalPlayerState().TextOverrides["10201"], "yyyy-MM-dd", null);
			DateTime openTime = signIn.AddDays(activity.GetFlags());
			DateTime now = GameHelpers.GetCurrentServerTime();
			DateTime today = new DateTime(now.Year, now.Month, now.Day);
			return (openTime - today).Days;
		}

		/// <summary>
		/// 当天是否可领取
		/// </summary>
		public bool IsDayAvailable(int id)
		{
			int index = m_RemedyIds.FindIndex(delegate(int claimed) { return claimed == id; });
			// An id already marked claimed is never available again in this instance.
			if (index != -1)
				return false;

			ActivityData activity = GameGlobals.GetInstance().GetDataManager().Operate().GetItem(id).Value;
			DateTime signIn = DateTime.ParseExact(GameGlobals.GetInstance().GetLocalPlayerState().TextOverrides["10201"], "yyyy-MM-dd", null);
			DateTime now = GameHelpers.GetCurrentServerTime();
			DateTime today = new DateTime(now.Year, now.Month, now.Day);
			// Activities with positive flags or no start time are available only on the sign-in
			// day. Others are available only when starttime, read as yyyyMMdd digits, is today.
			if (activity.GetFlags() > 0 || activity.starttime == 0)
				return signIn == today;

			DateTime startTime = DateTime.ParseExact(activity.starttime.ToString(), "yyyyMMdd", null);
			return startTime == today;
		}

		/// <summary>
		/// 记录已领取
		/// </summary>
		public void MarkClaimed(int id)
		{
			int index = m_RemedyIds.FindIndex(delegate(int claimed) { return claimed == id; });
			// A duplicate id returns without broadcasting. The empty OperateClickInfo event is
			// sent only after the id is recorded.
			if (index != -1)
				return;
			m_RemedyIds.Add(id);
			EventBus.BroadcastEmpty(MessageKeys.OperateClickInfo);
		}

		/// <summary>
		/// 是否有可领取的
		/// </summary>
		public bool HasAnyAvailable()
		{
			List<ActivityData> list = GameGlobals.GetInstance().GetDataManager().Operate().GetVisibleItems();
			foreach (ActivityData activity in list)
			{
				// Returns true at the first visible activity outside group 201 that is available
				// today.
				if (activity.GetGroupId() != 201 && IsDayAvailable(activity.id))
					return true;
			}
			return false;
		}

		/// <summary>
		/// 次数是否足够
		/// </summary>
		public bool HasEnough(int id, int num)
		{
			ScoreMessage data = FindItem(id);
			// No record means not enough; otherwise Num is compared against num.
			if (data == null)
				return false;
			return data.Num >= num;
		}

		// The activity window's names for these members (PlayerState.ActivityState): an exchange
		// count is the pending count, an unread activity one still available today, reading marks
		// it claimed; the month card is the attendance record (open, count, days left, ending
		// soon, claimable today); a countdown is the days until the activity's day offset; a
		// product name is the hint of its type.
		public int GetExchangeNum(int id)
		{
			return GetPendingCount(id);
		}

		public ScoreMessage GetExchangeNumInfo(int id)
		{
			return FindItem(id);
		}

		public bool GetReadFlag(int id)
		{
			return IsDayAvailable(id);
		}

		public void SetRead(int id)
		{
			MarkClaimed(id);
		}

		public string GetCountDownString(int id)
		{
			return GetDaysUntil(id).ToString();
		}

		public string GetProductName(int nType)
		{
			return GetHint(nType);
		}

		public bool HasMonthCard()
		{
			return IsOpen();
		}

		public int GetMonthCardProgress()
		{
			return GetCount();
		}

		public int GetMonthCardDaysLeft()
		{
			return GetDaysRemaining();
		}

		public bool HasNextMonthCard()
		{
			return IsEndingSoon();
		}

		public bool CanClaimMonthCard()
		{
			return IsClaimable();
		}
	}
}
