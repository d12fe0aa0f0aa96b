/*
 * Keeps dungeon sweep results and turns them into dungeon names and grouped reward texts for the
 * sweep view. SetSweepInfo stores the save data, reads the maximum sweeps and ticket count, and
 * sets the view model's difficulty. GetDungeonNames sets the single/multi mode that
 * BuildSweepGroups later uses for grouping, so the names must be fetched first. BuildSweepGroups
 * merges battle settings by round and formats each round with BuildRewardText. GetRemainingBattles
 * reports seconds to the stored end time while IsBattle is set.
 */
using System;
using System.Collections.Generic;
using App;
using App.Dungeons;
using App.Numbers;
using App.Saves;
using App.Scenes;
using App.Text2;
using global::App.Collections2;
using AutoBattle;
using Client.Utilities;
using Game.Items3;
using ItemWrappers;
using x.Game;

namespace DungeonSweeps
{
	public class DungeonSweep
	{
		NumberList _dungeonList;
		SaveData _sweepInfo;
		bool _isBattle;
		List<string> _dungeonNames;
		public int MaxSweeps;
		int _ticketCount;
		/// <summary>
		/// Written by GetDungeonNames and read by BuildSweepGroups to choose how rounds are
		/// numbered.
		/// </summary>
		bool _isSingle;
		int _selectedIndex;

		public DungeonSweep()
		{
			_dungeonNames = new List<string>();
		}

		public void SetDungeonList(NumberList dungeonList)
		{
			_dungeonList = dungeonList;
		}

		/// <summary>
		/// Returns the same list object, cleared on each call. In single mode, dungeonId 0 means
		/// the first sweep score, which is also written to the view model; this needs SetSweepInfo
		/// first. In multi mode, names follow list order for values found in PendingIds, and a
		/// value matching several pending ids is added several times.
		/// </summary>
		public List<string> GetDungeonNames(bool single, int dungeonId)
		{
			_dungeonNames.Clear();
			_isSingle = single;
			if (single) {
				if (dungeonId == 0) {
					DungeonSweepViewModel.DungeonId = _sweepInfo.GetScores()[0];
					dungeonId = _sweepInfo.GetScores()[0];
				}
				ItemRef<SceneEntry> scene = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetItem(dungeonId);
				_dungeonNames.Add(scene.Value.name);
			} else {
				for (int i = 0; i < _dungeonList.GetValues().Count; i++) {
					foreach (int pendingId in DungeonSweepViewModel.PendingIds) {
						if (_dungeonList.GetValues()[i] == pendingId) {
							ItemRef<SceneEntry> scene = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetItem(_dungeonList.GetValues()[i]);
							_dungeonNames.Add(scene.Value.name);
						}
					}
				}
			}
			return _dungeonNames;
		}

		/// <summary>
		/// Difficulty is overwritten for every score, so the last score decides it. Example: 10145
		/// has remainder 45, in 41–60, giving Elite; 10120 gives Normal. An empty score list leaves
		/// it unchanged.
		/// </summary>
		public void SetSweepInfo(SaveData info)
		{
			_sweepInfo = info;
			MaxSweeps = info.GetExtra();
			for (int i = 0; i < _sweepInfo.GetScores().Count; i++) {
				if (_sweepInfo.GetScores()[i] % 100 >= 41 && _sweepInfo.GetScores()[i] % 100 <= 60) {
					DungeonSweepViewModel.Difficulty = DungeonSweepViewModel.DungeonType.Elite;
				} else {
					DungeonSweepViewModel.Difficulty = DungeonSweepViewModel.DungeonType.Normal;
				}
			}
			_ticketCount = _sweepInfo.GetRating();
		}

		/// <summary>
		/// In single mode the round is the item position plus one; otherwise it is the item's
		/// session id, so items sharing a session id pool their settings.
		/// </summary>
		public List<SweepGroup> BuildSweepGroups()
		{
			List<SweepGroup> groups = new List<SweepGroup>();
			GameGlobals.GetInstance().GetCurrentUserData();
			Dictionary<int, List<AutoBattleSettings>> byRound = new Dictionary<int, List<AutoBattleSettings>>(IntComparer.Default);
			for (int i = 0; i < _sweepInfo.GetItems().Count; i++) {
				int round;
				if (_isSingle) {
					round = i + 1;
				} else {
					round = _sweepInfo.GetItems()[i].GetSessionId();
				}
				for (int j = 0; j < _sweepInfo.GetItems()[i].GetSessions().Count; j++) {
					if (byRound.ContainsKey(round)) {
						List<AutoBattleSettings> existing = byRound[round];
						existing.Add(_sweepInfo.GetItems()[i].GetSessions()[j]);
					} else {
						List<AutoBattleSettings> created = new List<AutoBattleSettings>();
						created.Add(_sweepInfo.GetItems()[i].GetSessions()[j]);
						byRound.Add(round, created);
					}
				}
			}
			foreach (KeyValuePair<int, List<AutoBattleSettings>> pair in byRound) {
				groups.Add(new SweepGroup(pair.Key, BuildRewardText(pair.Value)));
			}
			// Sorting by GroupId ascending gives the output its order, since dictionary
			// enumeration order is not relied on.
			groups.Sort(CompareGroups);
			return groups;
		}

		private int CompareGroups(SweepGroup left, SweepGroup right)
		{
			if (left.GroupId > right.GroupId) {
				return 1;
			}
			if (left.GroupId < right.GroupId) {
				return -1;
			}
			return left.GetHashCode() - right.GetHashCode();
		}

		/// <summary>
		/// Each settings entry produces a header line and a reward line. Items are coloured by
		/// quality with their count. The colour is then reset, and currency actions with a non-zero
		/// value follow in green. Battle ids 501–999 get a round header showing id % 500, so 503
		/// shows 3. Ids 1001–159999 and ids above 160000 get two fixed headers. Ids 500, 1000,
		/// 160000 and below 501 print the raw id. An empty list returns null.
		/// </summary>
		public string BuildRewardText(List<AutoBattleSettings> list)
		{
			string result = null;
			for (int i = 0; i < list.Count; i++) {
				string reward = null;
				for (int j = 0; j < list[i].item.Count; j++) {
					ItemRecord config = GameGlobals.GetInstance().GetDataManager().GetItemTable().GetItem(list[i].item[j].itemId).Value;
					reward = reward + ColorPalette.GetLevelColor(config.GetStat12()) + config.name + "+" + list[i].item[j].GetCount() + "  ";
				}
				reward += ColorPalette.DefaultColor;
				for (int j = 0; j < list[i].GetActions().Count; j++) {
					WalletType wallet = GameHelpers.ToWalletType(list[i].GetActions()[j].GetMemberId());
					if (list[i].GetActions()[j].value != 0) {
						reward = reward + ColorPalette.GreenColor + GameHelpers.GetWalletText(wallet, false) + "+" + list[i].GetActions()[j].value + "   ";
					}
				}
				if (list[i].battleId > 500 && list[i].battleId < 1000) {
					result = result + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fubensaodang-zhixianlunci", new object[]{"count", list[i].battleId % 500}) + "\n" + reward + "\n";
				} else if (list[i].battleId > 1000 && list[i].battleId < 160000) {
					result = result + GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-tongguanjiangli") + "\n" + reward + "\n";
				} else if (list[i].battleId > 160000) {
					result = result + GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-baoxiang") + "\n" + reward + "\n";
				} else {
					result = result + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("fubensaodang-zhandolunci", new object[]{"count", list[i].battleId}) + "\n" + reward + "\n";
				}
			}
			return result;
		}

		/// <summary>
		/// 0 without sweep data or outside battle; otherwise the stored end time minus server time,
		/// which turns negative once that time has passed.
		/// </summary>
		public int GetRemainingBattles()
		{
			if (_sweepInfo == null || !IsBattle) {
				return 0;
			}
			int now = GameGlobals.GetInstance().GetLocalLogic().GetServerTime();
			int end = _sweepInfo.GetBonus();
			return end - now;
		}

		public int GetMaxSweeps()
		{
			return MaxSweeps;
		}

		public int GetTicketCount()
		{
			return _ticketCount;
		}

		public bool IsBattle {
			get {
				return _isBattle;
			}
			set {
				_isBattle = value;
			}
		}

		public void SetSelectedIndex(int index)
		{
			_selectedIndex = index;
		}

		public int GetSelectedIndex()
		{
			return _selectedIndex;
		}

		public class SweepGroup
		{
			public int GroupId;
			public string RewardText;

			public SweepGroup(int groupId, string rewardText)
			{
				GroupId = groupId;
				RewardText = rewardText;
			}
		}
	}
}
