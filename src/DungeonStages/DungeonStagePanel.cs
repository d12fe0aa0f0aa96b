/*
 * Builds a view model for one page of up to five dungeon stage slots, exposing each slot's name,
 * icon and visibility flags as bindable properties. The constructor stores the page and mode, then
 * calls RefreshStages, which takes the current scene's stages for that mode from GetPageStages and
 * fills each slot through RefreshStage. RefreshStage chooses the boss or normal frame, the lock
 * state from IsStageUnlocked, and in Elite mode the death flag from HasOwnedItem. After
 * construction, OnInstanceEnter recomputes only the Elite death flags whenever the subscribed
 * instance-enter message arrives. All stage data, player level and progress are read from
 * GameGlobals on each call rather than cached, except the value kept in firstStageId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using global::App.Bindings.Sources;
using App;
using App.Bindings2;
using App.Events.Groups;
using App.Pairs2;
using App.Scenes;
using ArmyEvents;
using global::Dependency;
using ItemWrappers;
using Messages;
using StageRef = ItemWrappers.ItemRef<App.Scenes.SceneEntry>;
using Visibility = App2.GuiCore.Visibility;
using InstanceType = GameDefinitions.GameConstants2.InstanceType;
namespace DungeonStages
{
	public class DungeonStagePanel : ViewModelBase
	{
		/// <summary>
		/// Slot-numbered static properties follow one pattern for slots 1 to 5: a name string, an
		/// icon string, and Visibility flags for boss frame, normal frame, lock, unlock, death and
		/// whether the slot holds a stage at all.
		/// </summary>
		public static BindableProperty Slot1Name;

		public static BindableProperty Slot1Icon;

		public static BindableProperty Slot1BossVisible;

		public static BindableProperty Slot1NormalVisible;

		public static BindableProperty Slot1LockVisible;

		public static BindableProperty Slot1UnlockVisible;

		public static BindableProperty Slot1DeathVisible;

		public static BindableProperty Slot2Name;

		public static BindableProperty Slot2Icon;

		public static BindableProperty Slot2BossVisible;

		public static BindableProperty Slot2NormalVisible;

		public static BindableProperty Slot2LockVisible;

		public static BindableProperty Slot2UnlockVisible;

		public static BindableProperty Slot2DeathVisible;

		public static BindableProperty Slot3Name;

		public static BindableProperty Slot3Icon;

		public static BindableProperty Slot3BossVisible;

		public static BindableProperty Slot3NormalVisible;

		public static BindableProperty Slot3LockVisible;

		public static BindableProperty Slot3UnlockVisible;

		public static BindableProperty Slot3DeathVisible;

		public static BindableProperty Slot4Name;

		public static BindableProperty Slot4Icon;

		public static BindableProperty Slot4BossVisible;

		public static BindableProperty Slot4NormalVisible;

		public static BindableProperty Slot4LockVisible;

		public static BindableProperty Slot4UnlockVisible;

		public static BindableProperty Slot4DeathVisible;

		public static BindableProperty Slot5Name;

		public static BindableProperty Slot5Icon;

		public static BindableProperty Slot5BossVisible;

		public static BindableProperty Slot5NormalVisible;

		public static BindableProperty Slot5LockVisible;

		public static BindableProperty Slot5UnlockVisible;

		public static BindableProperty Slot5DeathVisible;

		public static BindableProperty Slot1HaveItemVisible;

		public static BindableProperty Slot2HaveItemVisible;

		public static BindableProperty Slot3HaveItemVisible;

		public static BindableProperty Slot4HaveItemVisible;

		public static BindableProperty Slot5HaveItemVisible;

		/// <summary>
		/// Switches between the normal-mode and elite-mode parts of the view; UpdateModeVisibility
		/// keeps exactly one of this pair Visible.
		/// </summary>
		public static BindableProperty NormalModeVisible;

		public static BindableProperty EliteModeVisible;

		/// <summary>
		/// Each per-instance array maps slot index 0..4 to the static property of slot 1..5, so
		/// loops can address a slot by its position in the page list.
		/// </summary>
		private BindableProperty[] haveItemProperties;

		private BindableProperty[] nameProperties;

		private BindableProperty[] iconProperties;

		private BindableProperty[] bossProperties;

		private BindableProperty[] normalProperties;

		private BindableProperty[] lockProperties;

		private BindableProperty[] unlockProperties;

		private BindableProperty[] deathProperties;

		public ItemRef<SceneEntry> SelectedStage;

		/// <summary>
		/// One-based page index: page 1 covers stages 0-4 of the mode's list, page 2 covers 5-9,
		/// and so on.
		/// </summary>
		public int PageNumber;

		public InstanceType Mode;

		/// <summary>
		/// Holds GetBonusScore of the first stage on the page as of the last RefreshStages, and
		/// stays 0 if the page was empty.
		/// </summary>
		private int firstStageId;

		public static void Dummy()
		{
		}

		/// <summary>
		/// Registers 42 properties: seven per slot for five slots, five have-item flags and the two
		/// mode flags, each under the binding name given as the first argument.
		/// </summary>
		static DungeonStagePanel()
		{
			// Registered defaults describe an unlocked boss slot: boss and unlock Visible, normal,
			// lock and death Hidden, have-item Visible, both mode flags Visible until
			// UpdateModeVisibility runs.
			Slot1Name = BindableProperty.Register("Name1", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot1Icon = BindableProperty.Register("Icon1", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot1BossVisible = BindableProperty.Register("IsBoss1", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot1NormalVisible = BindableProperty.Register("NotBoss1", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot1LockVisible = BindableProperty.Register("Lock1", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot1UnlockVisible = BindableProperty.Register("Unlock1", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot1DeathVisible = BindableProperty.Register("Death1", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot2Name = BindableProperty.Register("Name2", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot2Icon = BindableProperty.Register("Icon2", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot2BossVisible = BindableProperty.Register("IsBoss2", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot2NormalVisible = BindableProperty.Register("NotBoss2", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot2LockVisible = BindableProperty.Register("Lock2", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot2UnlockVisible = BindableProperty.Register("Unlock2", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot2DeathVisible = BindableProperty.Register("Death2", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot3Name = BindableProperty.Register("Name3", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot3Icon = BindableProperty.Register("Icon3", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot3BossVisible = BindableProperty.Register("IsBoss3", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot3NormalVisible = BindableProperty.Register("NotBoss3", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot3LockVisible = BindableProperty.Register("Lock3", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot3UnlockVisible = BindableProperty.Register("Unlock3", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot3DeathVisible = BindableProperty.Register("Death3", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot4Name = BindableProperty.Register("Name4", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot4Icon = BindableProperty.Register("Icon4", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot4BossVisible = BindableProperty.Register("IsBoss4", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot4NormalVisible = BindableProperty.Register("NotBoss4", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot4LockVisible = BindableProperty.Register("Lock4", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot4UnlockVisible = BindableProperty.Register("Unlock4", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot4DeathVisible = BindableProperty.Register("Death4", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot5Name = BindableProperty.Register("Name5", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot5Icon = BindableProperty.Register("Icon5", typeof(string), typeof(DungeonStagePanel), new PropertyMetadata(""));
			Slot5BossVisible = BindableProperty.Register("IsBoss5", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot5NormalVisible = BindableProperty.Register("NotBoss5", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot5LockVisible = BindableProperty.Register("Lock5", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot5UnlockVisible = BindableProperty.Register("Unlock5", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot5DeathVisible = BindableProperty.Register("Death5", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Hidden));
			Slot1HaveItemVisible = BindableProperty.Register("HaveItem1", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot2HaveItemVisible = BindableProperty.Register("HaveItem2", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot3HaveItemVisible = BindableProperty.Register("HaveItem3", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot4HaveItemVisible = BindableProperty.Register("HaveItem4", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			Slot5HaveItemVisible = BindableProperty.Register("HaveItem5", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			NormalModeVisible = BindableProperty.Register("ShowNormal", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
			EliteModeVisible = BindableProperty.Register("ShowElite", typeof(Visibility), typeof(DungeonStagePanel), new PropertyMetadata(Visibility.Visible));
		}

		public DungeonStagePanel(int a, InstanceType b, bool c, bool d, SubscriptionGroup e)
		{
			// The slot arrays must be filled before RefreshStages runs, since it and RefreshStage
			// index them by slot position.
			this.haveItemProperties = new BindableProperty[]
			{
				Slot1HaveItemVisible,
				Slot2HaveItemVisible,
				Slot3HaveItemVisible,
				Slot4HaveItemVisible,
				Slot5HaveItemVisible
			};
			this.nameProperties = new BindableProperty[]
			{
				Slot1Name,
				Slot2Name,
				Slot3Name,
				Slot4Name,
				Slot5Name
			};
			this.iconProperties = new BindableProperty[]
			{
				Slot1Icon,
				Slot2Icon,
				Slot3Icon,
				Slot4Icon,
				Slot5Icon
			};
			this.bossProperties = new BindableProperty[]
			{
				Slot1BossVisible,
				Slot2BossVisible,
				Slot3BossVisible,
				Slot4BossVisible,
				Slot5BossVisible
			};
			this.normalProperties = new BindableProperty[]
			{
				Slot1NormalVisible,
				Slot2NormalVisible,
				Slot3NormalVisible,
				Slot4NormalVisible,
				Slot5NormalVisible
			};
			this.lockProperties = new BindableProperty[]
			{
				Slot1LockVisible,
				Slot2LockVisible,
				Slot3LockVisible,
				Slot4LockVisible,
				Slot5LockVisible
			};
			this.unlockProperties = new BindableProperty[]
			{
				Slot1UnlockVisible,
				Slot2UnlockVisible,
				Slot3UnlockVisible,
				Slot4UnlockVisible,
				Slot5UnlockVisible
			};
			this.deathProperties = new BindableProperty[]
			{
				Slot1DeathVisible,
				Slot2DeathVisible,
				Slot3DeathVisible,
				Slot4DeathVisible,
				Slot5DeathVisible
			};
			// PageNumber and Mode have to be set first because GetPageStages and every visibility
			// rule read them.
			this.PageNumber = a;
			this.Mode = b;
			this.RefreshStages();
			this.UpdateModeVisibility();
			// Only after the first full refresh does the panel listen for instance-enter messages,
			// which update just the death flags.
			e.SubscribeDefault(MessageKeys.InstanceEnterNum, new Action<ArmyEvent>(this.OnInstanceEnter));
		}

		/// <summary>
		/// Rebuilds the page list so index i lines up with the same slot RefreshStages filled; in
		/// Normal mode the loop changes nothing.
		/// </summary>
		private void OnInstanceEnter(ArmyEvent a)
		{
			List<StageRef> list = this.GetPageStages();
			for (int i = 0; i < list.Count; i++)
			{
				StageRef data = list[i];
				if (this.Mode == InstanceType.Elite)
				{
					if (this.HasOwnedItem(data))
					{
						base.SetValue(this.deathProperties[i], Visibility.Visible);
					}
					else
					{
						base.SetValue(this.deathProperties[i], Visibility.Hidden);
					}
				}
			}
		}

		private void UpdateModeVisibility()
		{
			if (this.Mode == InstanceType.Normal)
			{
				base.SetValue(NormalModeVisible, Visibility.Visible);
				base.SetValue(EliteModeVisible, Visibility.Hidden);
			}
			else
			{
				base.SetValue(NormalModeVisible, Visibility.Hidden);
				base.SetValue(EliteModeVisible, Visibility.Visible);
			}
		}

		/// <summary>
		/// Slices the current scene's stage list for this mode into the current page; the end index
		/// is clamped to the list length, so with 7 stages page 2 gives indices 5 and 6, and a page
		/// past the end gives an empty list.
		/// </summary>
		public List<StageRef> GetPageStages()
		{
			int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
			List<StageRef> list = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetStages(num, this.Mode);
			List<StageRef> list2 = new List<StageRef>();
			int num2 = (this.PageNumber - 1) * 5;
			int num3 = this.PageNumber * 5;
			num3 = Mathf.Min(num3, list.Count);
			for (int i = num2; i < num3; i++)
			{
				list2.Add(list[i]);
			}
			return list2;
		}

		private void RefreshStages()
		{
			List<StageRef> list = this.GetPageStages();
			// Fills slots from the page list in order; GetPageStages never returns more than five
			// stages, so the index stays within the five-entry arrays.
			for (int i = 0; i < list.Count; i++)
			{
				if (i == 0)
				{
					this.firstStageId = list[i].Value.GetBonusScore();
				}
				base.SetValue(this.haveItemProperties[i], Visibility.Visible);
				StageRef data = list[i];
				this.RefreshStage(data, i);
			}
			// Slots beyond the page's stage count are hidden, for example slots 3 to 5 when only
			// two stages remain on the last page.
			for (int j = list.Count; j < 5; j++)
			{
				base.SetValue(this.haveItemProperties[j], Visibility.Hidden);
			}
		}

		public int GetFirstStageId()
		{
			return this.firstStageId;
		}

		/// <summary>
		/// Sets every visual flag of one slot from stage data, where a is the zero-based slot index
		/// into the property arrays.
		/// </summary>
		private void RefreshStage(StageRef data, int a)
		{
			int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
			List<StageRef> list = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetStages(num, this.Mode);
			int num2;
			if (this.Mode == InstanceType.Normal)
			{
				num2 = GameGlobals.GetInstance().Dungeon.GetProgress().LastNormalStageId;
			}
			else
			{
				num2 = GameGlobals.GetInstance().Dungeon.GetProgress().LastEliteStageId;
			}
			int num3 = list.FindIndex((StageRef data2) => data2.ID == num2);
			if (num3 < list.Count - 1)
			{
				StageRef item = list[num3 + 1];
				if (item.Value.GetSortOrder() <= GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Level)
				{
					num2 = list[num3 + 1].ID;
				}
			}
			// A stage whose GetUnlockLevel is 1 shows the boss frame, and any other value shows
			// the normal frame; the two flags are always set as opposite values.
			if (data.Value.GetUnlockLevel() == 1)
			{
				base.SetValue(this.bossProperties[a], Visibility.Visible);
				base.SetValue(this.normalProperties[a], Visibility.Hidden);
			}
			else
			{
				base.SetValue(this.bossProperties[a], Visibility.Hidden);
				base.SetValue(this.normalProperties[a], Visibility.Visible);
			}
			// Locked and unlocked stages get the same icon and name; only the lock and unlock
			// flags differ between the two branches.
			if (this.IsStageUnlocked(data, this.Mode == InstanceType.Normal))
			{
				base.SetValue(this.iconProperties[a], data.Value.GetHintText());
				base.SetValue(this.nameProperties[a], data.Value.name);
				base.SetValue(this.lockProperties[a], Visibility.Hidden);
				base.SetValue(this.unlockProperties[a], Visibility.Visible);
			}
			else
			{
				base.SetValue(this.iconProperties[a], data.Value.GetHintText());
				base.SetValue(this.nameProperties[a], data.Value.name);
				base.SetValue(this.lockProperties[a], Visibility.Visible);
				base.SetValue(this.unlockProperties[a], Visibility.Hidden);
			}
			// Death flags are set only in Elite mode, so in Normal mode they keep the value they
			// had before, initially the registered default Hidden.
			if (this.Mode == InstanceType.Elite)
			{
				if (this.HasOwnedItem(data))
				{
					base.SetValue(this.deathProperties[a], Visibility.Visible);
				}
				else
				{
					base.SetValue(this.deathProperties[a], Visibility.Hidden);
				}
			}
		}

		/// <summary>
		/// Looks for an achievement slot pair whose First equals the stage ID and reports true when
		/// its Second is at least 1; with no matching pair the result is false, and with several
		/// matches only the first found counts.
		/// </summary>
		private bool HasOwnedItem(StageRef data)
		{
			List<Pair2> list = GameGlobals.GetInstance().GetLocalPlayerState().Achievements.GetSlots();
			Pair2 en = list.Find((Pair2 entry) => entry.First == data.ID);
			if (en == null)
			{
				return false;
			}
			return en.Second >= 1;
		}

		/// <summary>
		/// Player level comes first: a stage whose GetSortOrder exceeds the main player's level is
		/// locked in either mode, whatever the progress says.
		/// </summary>
		private bool IsStageUnlocked(StageRef data, bool a)
		{
			if (GameGlobals.GetMainPlayer().GetActorInfo().Level < data.Value.GetSortOrder())
			{
				return false;
			}
			int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
			List<StageRef> list = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetStages(num, this.Mode);
			// Normal mode turns the last cleared stage ID into a frontier ID, and every stage
			// whose id is at or below the frontier counts as unlocked.
			if (this.Mode == InstanceType.Normal)
			{
				int num2 = GameGlobals.GetInstance().Dungeon.GetProgress().LastNormalStageId;
				int num3 = list.FindIndex((StageRef data2) => data2.ID == num2);
				StageRef item = GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetItem(num2);
				// With nothing cleared, the frontier is the scene's first stage.
				if (num2 == 0)
				{
					num2 = list[0].ID;
				}
				else if (item != null && num3 == -1 && item.Value.GetRankOrder() < num)
				{
					num2 = list[0].ID;
				}
				else if (item != null && num3 == -1 && item.Value.GetRankOrder() > num)
				{
					num2 = list[list.Count - 1].ID;
				}
				else if (item != null && num3 != -1 && num3 < list.Count - 1)
				{
					num2 = list[num3 + 1].ID;
				}
				return data.Value.id <= num2;
			}
			// Elite mode ranks stages by GetCostAmount relative to the last cleared elite stage
			// instead of by ID.
			int lastEliteStageId = GameGlobals.GetInstance().Dungeon.GetProgress().LastEliteStageId;
			// With no elite stage cleared, only stages whose cost amount is 1 can open, and they
			// also need a required-star value of 0 or a passing IsSceneUnlocked check on that
			// value.
			if (lastEliteStageId == 0)
			{
				if (data.Value.GetCostAmount() == 1)
				{
					if (data.Value.GetRequiredStars() == 0)
					{
						return true;
					}
					return GameGlobals.GetInstance().GetLocalPlayerState().IsSceneUnlocked(data.Value.GetRequiredStars());
				}
				else
				{
					return false;
				}
			}
			else
			{
				// With last cleared cost amount 3, stages at cost 1 to 3 open outright, a stage at
				// cost 4 opens only if its star requirement is 0 or passes IsSceneUnlocked, and
				// cost 5 or more stays locked.
				if (data.Value.GetCostAmount() < GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetItem(lastEliteStageId).Value.GetCostAmount() + 1)
				{
					return true;
				}
				if (data.Value.GetCostAmount() == GameGlobals.GetInstance().GetDataManager().GetSceneTable().GetItem(lastEliteStageId).Value.GetCostAmount() + 1)
				{
					if (data.Value.GetRequiredStars() == 0)
					{
						return true;
					}
					return GameGlobals.GetInstance().GetLocalPlayerState().IsSceneUnlocked(data.Value.GetRequiredStars());
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Any mode other than Elite reports "Normal".
		/// </summary>
		public string GetModeName()
		{
			if (this.Mode == InstanceType.Elite)
			{
				return "Elite";
			}
			return "Normal";
		}
	}
}
