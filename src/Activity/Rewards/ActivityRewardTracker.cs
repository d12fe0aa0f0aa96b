/*
 * Holds the player's arena standing plus four lists that are refreshed from server batches.
 * ApplyRank stores the standing and then uses GetRemaining to decide whether to set a notice flag
 * on the local player state. UpdateItems and UpdateRewards treat a batch whose count is 1 as a
 * fresh start and clear first, and merge later batches in. UpdateStates and UpdateEvents replace
 * their list outright.
 */
using System.Collections.Generic;
using App;
using App.Messages.Score2;
using Game.Battle2;
using Game.Note;
using Game.Unit;
using ItemBatchProto;
using ItemSetProto;
using Leaderboards;
using Playlists;
using TaggedItemProto;

namespace Activity.Rewards
{
	public class ActivityRewardTracker
	{
		public Arena.ArenaStanding Rank;
		public List<ScoreRecord> Rewards;
		public List<BattleResultRecord> Items;
		public List<UnitRecord> States;
		public List<NoteRecord> Events;

		public void ApplyRank(Ranking3 ranking)
		{
			// Rank is assigned before GetRemaining is called, because GetRemaining reads
			// Rank.lastChallengeTime.
			this.Rank = new Arena.ArenaStanding(ranking.rank, ranking.Points, ranking.Entries);
			if (this.GetRemaining() > 0)
			{
				GameGlobals.GetInstance().GetLocalPlayerState().PendingDebtNotice = true;
			}
		}

		/// <summary>
		/// Seconds left before the next challenge: cooldown of the chosen arena row, plus the last
		/// challenge time, minus elapsed seconds; a positive value means still cooling down.
		/// </summary>
		public int GetRemaining()
		{
			int number = GameGlobals.GetInstance().GetLocalPlayerState().Activities.Activities[6006].Number;
			int index;
			// Uses the row after activity 6006's Number unless that runs past the row count.
			// Example: Number 2 with 5 rows uses row 3; Number 5 with 5 rows stays on row 5.
			if (number + 1 <= GameGlobals.GetInstance().GetDataManager().Arena().GetItems().Count)
			{
				index = number + 1;
			}
			else
			{
				index = number;
			}
			// Example: cooldown 600, lastChallengeTime 1000, elapsed 1300 gives 300.
			return GameGlobals.GetInstance().GetDataManager().Arena().GetItem(index).Value.GetCooldown() + this.Rank.lastChallengeTime - GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds();
		}

		public void UpdateItems(TaggedItemBatch batch)
		{
			// A Total of 1 clears the list before filling it; any other Total appends with no
			// duplicate check.
			if (batch.Total == 1)
			{
				this.Items.Clear();
				foreach (BattleResultRecord current in batch.Items)
				{
					this.Items.Add(current);
				}
			}
			else
			{
				foreach (BattleResultRecord current2 in batch.Items)
				{
					this.Items.Add(current2);
				}
			}
			// Sorts by GetScore, highest first; List.Sort is unstable, so equal scores may swap.
			this.Items.Sort(delegate(BattleResultRecord first, BattleResultRecord second)
			{
				if (first.GetScore() > second.GetScore())
				{
					return -1;
				}
				if (first.GetScore() < second.GetScore())
				{
					return 1;
				}
				return 0;
			});
		}

		public void UpdateStates(ItemBatch batch)
		{
			// Keeps the batch's own list reference, not a copy.
			this.States = batch.Items;
		}

		public void UpdateEvents(Playlist2 playlist)
		{
			this.Events = playlist.Tracks;
		}

		public void UpdateRewards(ItemSet itemSet)
		{
			if (itemSet.Count == 1)
			{
				this.Rewards.Clear();
				foreach (ScoreRecord current in itemSet.Items)
				{
					this.Rewards.Add(current);
				}
			}
			else
			{
				// Merges by first value: every existing reward with a matching first value takes
				// the incoming second value, and only unmatched items are appended. Example:
				// existing (5,10), incoming (5,30) and (7,1) gives (5,30),(7,1).
				for (int i = 0; i < itemSet.Items.Count; i++)
				{
					bool found = false;
					for (int j = 0; j < this.Rewards.Count; j++)
					{
						if (this.Rewards[j].GetFirstValue() == itemSet.Items[i].GetFirstValue())
						{
							this.Rewards[j].SetSecondValue(itemSet.Items[i].GetSecondValue());
							found = true;
						}
					}
					if (!found)
					{
						this.Rewards.Add(itemSet.Items[i]);
					}
				}
			}
		}

		public ActivityRewardTracker()
		{
			this.Rewards = new List<ScoreRecord>();
			this.Items = new List<BattleResultRecord>();
			this.States = new List<UnitRecord>();
			this.Events = new List<NoteRecord>();
		}
	}
}
