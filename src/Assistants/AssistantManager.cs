/*
 * Tracks assistant status entries (first count is the id, second the status, third the state) and
 * talent slots. Subscribe routes AssistantRefresh events to OnAssistantEvent. That handler
 * replaces or merges Assistants, broadcasts HelperDone for entries turning to status 2, recounts
 * status-1 entries into ActiveCount and announces the change. ApplyUpdate builds or patches Slots
 * from a guild roster. CountUnlocked tallies the game functions the main player can use, reading
 * the Assistants list held by the global instance.
 */
using System;
using System.Collections.Generic;
using Activities;
using App;
using App.Events;
using App.Events.Groups;
using App.GameFunctions;
using App.Messages.Ranking2;
using App.Talents;
using ArmyEvents;
using ArmyFinishedEvents;
using ArmyRefreshEvents;
using Assistant.ViewModel;
using BattleCounters;
using ItemWrappers;
using Logging;
using Messages;

namespace Assistants
{
	public class AssistantManager
	{
		/// <summary>
		/// Holds the subscription made in Subscribe.
		/// </summary>
		SubscriptionGroup _subscriptions;
		public List<CounterValues> Assistants;
		public int ActiveCount;
		public int UnlockedCount;
		public int ReadyCount;
		public List<TalentEntry> Slots;

		public AssistantManager()
		{
			_subscriptions = new SubscriptionGroup();
			Assistants = new List<CounterValues>();
			Slots = new List<TalentEntry>();
		}

		public void Subscribe()
		{
			// The handler takes the base ArmyEvent type and casts it to ArmyRefreshEvent itself.
			_subscriptions.SubscribeDefault(MessageKeys.AssistantRefresh, new Action<ArmyEvent>(OnAssistantEvent));
		}

		public CounterValues FindAssistant(int id)
		{
			return Assistants.Find(h => h.GetFirstCount() == id);
		}

		/// <summary>
		/// Capacity 1 appends every member as a slot without clearing the slots already there. Any
		/// other capacity patches slots matched by talent id, where the member position is the
		/// talent id.
		/// </summary>
		public void ApplyUpdate(Guild.GuildRoster roster)
		{
			if (roster.GetCapacity() == 1) {
				for (int i = 0; i < roster.Members().Count; i++) {
					RankingMessage member = roster.Members()[i];
					Slots.Add(new TalentEntry(member.GetPosition(), member.Num, member.GetTotal()));
				}
			} else {
				foreach (RankingMessage member in roster.Members()) {
					int index = Slots.FindIndex(slot => slot.TalentId == member.GetPosition());
					// Inserting at the index and then removing index + 1 swaps the slot in place;
					// a member with no slot is appended instead.
					if (index < 0) {
						Slots.Add(new TalentEntry(member.GetPosition(), member.Num, member.GetTotal()));
						continue;
					}
					Slots.Insert(index, new TalentEntry(member.GetPosition(), member.Num, member.GetTotal()));
					Slots.RemoveAt(index + 1);
				}
			}
			EventBus.BroadcastEmpty(MessageKeys.RankingRefreshed);
		}

		public List<TalentEntry> GetSlots()
		{
			return Slots;
		}

		/// <summary>
		/// Counts unlocked slots and caches the total in ReadyCount.
		/// </summary>
		public int CountReady()
		{
			ReadyCount = 0;
			foreach (TalentEntry slot in Slots) {
				if (slot.IsUnlocked) {
					ReadyCount++;
				}
			}
			return ReadyCount;
		}

		/// <summary>
		/// One row replaces the whole list with the incoming cells, raising no HelperDone and no
		/// AssistantStatusChanged. Otherwise each incoming cell is merged into the list by id.
		/// </summary>
		public void OnAssistantEvent(ArmyEvent evt)
		{
			ArmyRefreshEvent refresh = evt as ArmyRefreshEvent;
			ActiveCount = 0;
			if (refresh.AssistantResponse.GetRows() == 1) {
				Assistants = refresh.AssistantResponse.GetCells();
			} else {
				foreach (CounterValues incoming in refresh.AssistantResponse.GetCells()) {
					bool found = false;
					foreach (CounterValues current in Assistants) {
						if (current.GetFirstCount() == incoming.GetFirstCount()) {
							// Fires only on a change into status 2; current 1 with incoming 2
							// broadcasts HelperDone with that id, while 2 arriving again raises
							// nothing.
							if (current.GetSecondCount() != incoming.GetSecondCount() && incoming.GetSecondCount() == 2) {
								ArmyFinishedEvent finished = new ArmyFinishedEvent();
								finished.AssistantId = incoming.GetFirstCount();
								EventBus.Broadcast(MessageKeys.HelperDone, finished);
							}
							// The loop does not stop at the first match, so every existing entry
							// with this id is updated in place.
							current.SetThirdCount(incoming.GetThirdCount());
							current.SetSecondCount(incoming.GetSecondCount());
							found = true;
						}
					}
					// Ids not yet known are appended as the incoming object itself.
					if (!found) {
						Assistants.Add(incoming);
					}
				}
				EventBus.BroadcastEmpty(MessageKeys.AssistantStatusChanged);
			}
			// ActiveCount is rebuilt over the whole list after either path, counting status 1
			// only.
			foreach (CounterValues assistant in Assistants) {
				if (assistant.GetSecondCount() == 1) {
					ActiveCount++;
				}
			}
			EventBus.BroadcastEmpty(MessageKeys.AssistantCountChanged);
		}

		/// <summary>
		/// A function qualifies when its unlock check passes and the main player's level is at
		/// least its lv. The pending activity counts once if it qualifies. Other qualifying
		/// functions count when their entry has status 1. Status 2 is recorded but not counted. A
		/// function with no entry, or another status, is counted in the second pass. Example: three
		/// qualifying functions with status 1, status 2 and no entry give 1 + 0 + 1 = 2.
		/// </summary>
		public int CountUnlocked()
		{
			UnlockedCount = 0;
			List<int> counted = new List<int>();
			List<GameFunction> functions = GameGlobals.GetInstance().GetDataManager().GetFunctionTable().GetAllFunctions();
			ItemRef<GameFunction> pending = GameGlobals.GetInstance().GetDataManager().GetFunctionTable().GetItem(AssistantViewModel.pendingActivityId);
			if (pending != null && AssistantViewModel.pendingActivityId != 0 && GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(pending.Value.unlock) && GameGlobals.GetMainPlayer().GetProfile().Level >= pending.Value.lv) {
				UnlockedCount++;
				counted.Add(AssistantViewModel.pendingActivityId);
			}
			foreach (GameFunction function in functions) {
				if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(function.unlock) && function.id != AssistantViewModel.pendingActivityId && GameGlobals.GetMainPlayer().GetProfile().Level >= function.lv) {
					foreach (CounterValues assistant in GameGlobals.GetInstance().Assistant.Assistants) {
						if (assistant.GetFirstCount() == function.id) {
							// Logs the raw status cast to ActivityFinishStatus.
							DebugLog.LogInfo((ActivityViewModel.ActivityFinishStatus)assistant.GetSecondCount());
							if (assistant.GetSecondCount() == 1) {
								UnlockedCount++;
								counted.Add(function.id);
							} else if (assistant.GetSecondCount() == 2) {
								counted.Add(function.id);
							}
						}
					}
				}
			}
			foreach (GameFunction function in functions) {
				bool found = counted.FindIndex(id => id == function.id) != -1;
				if (!found && GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(function.unlock) && function.id != AssistantViewModel.pendingActivityId && GameGlobals.GetMainPlayer().GetProfile().Level >= function.lv) {
					UnlockedCount++;
				}
			}
			return UnlockedCount;
		}

		/// <summary>
		/// Returns the third count of the first entry with this id, or 0 when none matches.
		/// </summary>
		public int GetAssistantState(int id)
		{
			foreach (CounterValues assistant in Assistants) {
				if (assistant.GetFirstCount() == id) {
					return assistant.GetThirdCount();
				}
			}
			return 0;
		}

		public void ClearState()
		{
		}
	}
}
