/*
 * Computes battle window timings from the battle time table. Each row gives a start and an end
 * slot, and slot × 1800 is a second of the day. Current time comes from GetSecondsOfDay, built
 * from server time. The class also holds a schedule script block whose actions and priority it
 * exposes.
 */
using System.Collections.Generic;
using System.Linq;
using App;
using App.Purchases;
using App.Scripts;
using Client.Utilities;

namespace BattleSchedules
{
	public class BattleTimeWindow
	{
		//每个时段的秒数
		const int SlotSeconds = 1800;
		const int SecondsPerDay = 86400;

		ScriptBlock _schedule;

		public void SetSchedule(ScriptBlock schedule)
		{
			_schedule = schedule;
		}

		public List<Purchase> GetScheduleItems()
		{
			// ToList copies the actions into a new list on each call.
			return _schedule.GetActions().ToList();
		}

		public int GetScheduleCount()
		{
			return _schedule.GetPriority();
		}

		/// <summary>
		/// Inside a row's [start × 1800, end × 1800) range, returns the seconds to that row's end.
		/// Example: row 40–44 at now 72000 gives 79200 − 72000 = 7200. Outside every window it
		/// returns 0.
		/// </summary>
		public int GetTimeUntilWindowEnd()
		{
			int now = GetSecondsOfDay();
			var table = GameGlobals.GetInstance().GetDataManager().GetBattleTimeTable();
			int count = table.Count;
			for (int i = 0; i < count; i++) {
				if (now >= table.GetItem(i).Value.GetStartSlot() * SlotSeconds && now < table.GetItem(i).Value.GetEndSlot() * SlotSeconds) {
					return table.GetItem(i).Value.GetEndSlot() * SlotSeconds - now;
				}
			}
			return 0;
		}

		/// <summary>
		/// Rows are walked in order. Between row i's end and row i+1's start, or before a row's
		/// start, it returns the seconds to that start. Inside a window, the loop falls through to
		/// the next row's start. Past or inside the last row, it wraps to the first row's start on
		/// the next day. Example: first start slot 20, now 86000 gives 36000 + 400 = 36400.
		/// </summary>
		public int GetTimeUntilNextWindow()
		{
			int now = GetSecondsOfDay();
			var table = GameGlobals.GetInstance().GetDataManager().GetBattleTimeTable();
			int count = table.Count;
			for (int i = 0; i < count; i++) {
				if (i < count - 1) {
					if (now >= table.GetItem(i).Value.GetEndSlot() * SlotSeconds) {
						if (now < table.GetItem(i + 1).Value.GetStartSlot() * SlotSeconds) {
							return table.GetItem(i + 1).Value.GetStartSlot() * SlotSeconds - now;
						}
					} else if (now < table.GetItem(i).Value.GetStartSlot() * SlotSeconds) {
						return table.GetItem(i).Value.GetStartSlot() * SlotSeconds - now;
					}
				} else {
					if (now >= table.GetItem(i).Value.GetEndSlot() * SlotSeconds) {
						return table.GetItem(0).Value.GetStartSlot() * SlotSeconds + (SecondsPerDay - now);
					} else if (now < table.GetItem(i).Value.GetStartSlot() * SlotSeconds) {
						return table.GetItem(i).Value.GetStartSlot() * SlotSeconds - now;
					}
					return table.GetItem(0).Value.GetStartSlot() * SlotSeconds + (SecondsPerDay - now);
				}
			}
			return 0;
		}

		/// <summary>
		/// Compares RecordIndex directly against the slot numbers, not against seconds.
		/// </summary>
		public bool IsInWindow()
		{
			int slot = GameGlobals.GetInstance().GetLocalLogic().RecordIndex;
			var table = GameGlobals.GetInstance().GetDataManager().GetBattleTimeTable();
			int count = table.Count;
			for (int i = 0; i < count; i++) {
				if (slot >= table.GetItem(i).Value.GetStartSlot() && slot < table.GetItem(i).Value.GetEndSlot()) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Minutes × 60 + hours × 3600 + seconds, each read from a separate server time call.
		/// Example: 13:05:09 gives 300 + 46800 + 9 = 47109.
		/// </summary>
		public int GetSecondsOfDay()
		{
			return int.Parse(GameHelpers.FormatTimestamp("mm", GameGlobals.GetInstance().GetLocalLogic().GetServerTime())) * 60
				+ int.Parse(GameHelpers.FormatTimestamp("HH", GameGlobals.GetInstance().GetLocalLogic().GetServerTime())) * 3600
				+ int.Parse(GameHelpers.FormatTimestamp("ss", GameGlobals.GetInstance().GetLocalLogic().GetServerTime()));
		}
	}
}
