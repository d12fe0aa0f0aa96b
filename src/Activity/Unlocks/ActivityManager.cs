/*
 * Keeps activity records keyed by id, plus a lock flag, and answers whether an activity can
 * progress, be entered or is open. CanProgress reads only the record's Progress and Limit. The
 * open checks read the activity's schedule entry from the local player's Invites: a set of allowed
 * days from GetBonus and a half-open time window from GetSlot to GetGrade. CanEnter adds a
 * remaining-count check for 6016 and 6017. ExecuteActivity maps an id to a scene change, a request
 * or a GUI screen. Several members are alternate names for the same dictionary or check.
 */
using System.Collections.Generic;
using Activity.Records;
using App;
using App.Messages.Equipment;
using Arena;
using Client.Utilities;
using Game.Client;
using GameDefinitions;
using Logging;

namespace Activity.Unlocks
{
	public class ActivityManager
	{
		public Dictionary<int, ActivityRecord> Activities;
		public bool IsLocked;
		// Callers name Activities ActivityMap and Records as well.
		public Dictionary<int, ActivityRecord> ActivityMap { get { return Activities; } }
		public Dictionary<int, ActivityRecord> Records { get { return Activities; } }
		// The sign-in panel names the records Tasks, and the flag the activity info carries with them
		// (level 1), which picks its online-reward table, IsQualifying.
		public Dictionary<int, ActivityRecord> Tasks { get { return Activities; } }
		public bool IsQualifying { get { return IsLocked; } }

		/// <summary>
		/// False when locked, when the id has no record, when Progress has reached Limit, or when
		/// Progress is -1. Example: Limit 3 and Progress 2 gives true; Progress 3 gives false.
		/// </summary>
		public bool CanProgress(int activityId)
		{
			if (IsLocked)
			{
				return false;
			}
			if (Activities.ContainsKey(activityId))
			{
				if (Activities[activityId].Progress >= Activities[activityId].Limit)
				{
					return false;
				}
				return (Activities[activityId].Progress != -1);
			}
			return false;
		}

		public ActivityRecord GetActivity(int activityId)
		{
			if (Activities.ContainsKey(activityId))
			{
				return Activities[activityId];
			}
			return null;
		}

		/// <summary>
		/// Count is 1 for ApplyByOne unlocks, otherwise the remaining uses (Limit - Progress). The
		/// result is (baseValue * player level + offset) * count * factor, truncated by the int
		/// cast. Example: 10, level 20, offset 5, 3 remaining, factor 1.5 gives 205 * 3 * 1.5 =
		/// 922.5, so 922.
		/// </summary>
		public int CalculateReward(int activityId, int baseValue, int offset, int unused, float factor)
		{
			int count = 1;
			GameConstants2.FunctionUnlockType unlockType = GameHelpers.GetFunctionUnlockType(activityId);
			if (unlockType == GameConstants2.FunctionUnlockType.ApplyByOne)
			{
				count = 1;
			}
			else
			{
				// This path indexes Activities directly, so the id must have a record.
				count = Activities[activityId].Limit - Activities[activityId].Progress;
			}
			return (int)((baseValue * GameGlobals.GetMainPlayer().GetActorInfo().Level + offset) * count * factor);
		}

		/// <summary>
		/// Dispatches on the id; an unlisted id only logs an error.
		/// </summary>
		public void ExecuteActivity(int activityId)
		{
			switch (activityId)
			{
				case 2001:
					RequestSender.GetInstance().SendChangeScene(80001);
					break;
				case 2002:
					RequestSender.GetInstance().SendChangeScene(80002);
					break;
				case 3001:
					RequestSender.GetInstance().SendChangeScene(80003);
					break;
				case 1002:
					GameGlobals.GetInstance().GetGuiManager().OpenMisteriosoExplore();
					break;
				case 1001:
					GameGlobals.GetInstance().GetGuiManager().OpenIsland();
					break;
				case 6006:
					GameGlobals.GetInstance().GetGuiManager().OpenFightTemple(typeof(ArenaTab));
					break;
				case 6007:
					GameGlobals.GetInstance().GetGuiManager().OpenWorshipGod();
					break;
				case 6004:
					GameGlobals.GetInstance().GetGuiManager().OpenSoul();
					break;
				case 4001:
					GameGlobals.GetInstance().GetGuiManager().OpenArmyBattleMap();
					break;
				case 6010:
					RequestSender.GetInstance().SendChangeScene(3000);
					break;
				case 7006:
					GameGlobals.GetInstance().GetGuiManager().OpenAuction();
					break;
				case 7007:
					GameGlobals.GetInstance().GetGuiManager().OpenRush();
					break;
				case 7008:
					GameGlobals.GetInstance().GetGuiManager().OpenPub();
					break;
				case 6018:
					GameGlobals.GetInstance().GetGuiManager().OpenTreasure();
					break;
				case 6016:
				case 6017:
					// Both ids send the same request, passing the id itself and -1.
					RequestSender.GetInstance().SendPairRequestL(activityId, -1);
					break;
				case 6022:
					GameGlobals.GetInstance().GetGuiManager().OpenWorldMap();
					break;
				default:
					DebugLog.LogError("activity id error : " + activityId);
					break;
			}
		}

		/// <summary>
		/// Requires the schedule check first. For 6016 and 6017 it also needs a record whose Limit
		/// exceeds Number. Example: Limit 5 and Number 5 gives false.
		/// </summary>
		public bool CanEnter(int activityId, int day, int time)
		{
			GameGlobals.GetInstance().GetLocalPlayerState().Invites.FindItem(activityId);
			bool open = this.IsOpenAt(activityId, day, time);
			if (!open)
			{
				return false;
			}
			if (activityId == 6016 || activityId == 6017)
			{
				ActivityRecord record = GameGlobals.GetInstance().GetLocalPlayerState().Activities.GetActivity(activityId);
				if (record != null && record.Limit - record.Number > 0)
				{
					return true;
				}
				return false;
			}
			return open;
		}

		/// <summary>
		/// The current day is RecordLength and the current time is GetRecordIndex on the local
		/// logic.
		/// </summary>
		public bool CanEnterToday(int activityId)
		{
			return this.CanEnter(activityId, GameGlobals.GetInstance().GetLocalLogic().RecordLength, GameGlobals.GetInstance().GetLocalLogic().GetRecordIndex());
		}

		// Whether the activity is open at the current day and time.
		public bool IsOpen(int activityId)
		{
			return this.IsAvailableToday(activityId);
		}

		// Whether the activity is open at the given day and time (CanEnter).
		public bool IsOpen(int activityId, int day, int time)
		{
			return this.CanEnter(activityId, day, time);
		}

		// The name callers reading the activities as status flags use (PlayerState.Status): set while the activity is open.
		public bool IsSet(int activityId)
		{
			return this.IsAvailableToday(activityId);
		}

		/// <summary>
		/// Same schedule check as CanEnter at the current day and time, but without the 6016/6017
		/// count rule.
		/// </summary>
		public bool IsAvailableToday(int activityId)
		{
			int nowDay = GameGlobals.GetInstance().GetLocalLogic().RecordLength;
			int nowTime = GameGlobals.GetInstance().GetLocalLogic().GetRecordIndex();
			return this.IsOpenAt(activityId, nowDay, nowTime);
		}

		/// <summary>
		/// The day must appear in the list that SplitDigits builds from GetBonus. The time must lie
		/// in [GetSlot, GetGrade). Example: slot 10 and grade 20 accepts time 10 and rejects time
		/// 20.
		/// </summary>
		private bool IsOpenAt(int activityId, int day, int time)
		{
			EquipmentMessage config = GameGlobals.GetInstance().GetLocalPlayerState().Invites.FindItem(activityId);
			List<int> days = GameHelpers.SplitDigits(config.GetBonus());
			if (days.FindIndex((int value) => value == day) == -1)
			{
				return false;
			}
			if (time < config.GetSlot() || time >= config.GetGrade())
			{
				return false;
			}
			return true;
		}

		public ActivityManager()
		{
			// Starts with no records and IsLocked false.
			Activities = new Dictionary<int, ActivityRecord>();
		}
	}
}
