/*
 * Drives the dungeon selection window over a DungeonPanel data context. Button handlers turn the
 * clicked slot, the panel's mode and its page into a scene id, then either enter the scene, offer
 * a sweep or open the ClickChongZhi prompt. Before the sweep or bag window opens,
 * SaveWindowBackArgs stores the mode and both page numbers under "init:UIDungeon". OnDisplay
 * writes the next stage id under "dungeon:questid", and OnDestroy calls Take on that key. Scene
 * lists are split five per page in both GetSceneId and ClickSaoDang.
 */
using System;
using System.Collections.Generic;
using global::Controls;
using App;
using App.Attributes;
using App.Dungeons;
using App.Pairs2;
using App.Scenes;
using App.Widgets.Radio;
using Client.Utilities;
using DungeonState;
using DungeonUi;
using Game.Client;
using Game.MessageBox;
using GameDefinitions;
using ItemWrappers;
using Ui;

namespace DungeonWindow
{
	[NameAttribute("UIDungeon")]
	internal class DungeonWindow : BaseWindow
	{
		/// <summary>
		/// Runs once and is cleared by the next GetSceneId call.
		/// </summary>
		public Action PendingAction;
		public static void Dummy()
		{
		}
		public DungeonWindow()
		{
			DataContext = new DungeonPanel();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			GameGlobals.GetInstance().GetUiManager().Take("dungeon:questid");
		}

		protected override void SaveWindowBackArgs()
		{
			base.SaveWindowBackArgs();
			DungeonPanel panel = DataContext as DungeonPanel;
			SavedDungeonState state = new SavedDungeonState();
			state.Mode = panel.mode;
			state.NormalPage = panel.normalPageNumber;
			state.ElitePage = panel.elitePageNumber;
			GameGlobals.GetInstance().GetUiManager().SetValue("init:UIDungeon", state);
		}

		/// <summary>
		/// btn.Name must parse as an int, because it is the slot index within the current page. In
		/// normal mode, when fast explore and the scene are both unlocked, a two-button box offers
		/// plain entry or a one-scene sweep, and comm value 2010 is set to 1 unless it already is.
		/// In elite mode, a slot record for the scene with Second of at least 1 opens the
		/// ClickChongZhi prompt instead of entering.
		/// </summary>
		public void EnterDungeon(StateButton btn)
		{
			GameConstants2.InstanceType instanceType = (DataContext as DungeonPanel).mode;
			int index = int.Parse(btn.Name);
			int sceneID = GetSceneId(index);
			if (instanceType == GameConstants2.InstanceType.Normal)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(GameConstants2.FunctionUnlockType.FUNCTION_FASTEXPLORE) && GameGlobals.GetInstance().GetLocalPlayerState().IsSceneUnlocked(sceneID))
				{
					BaseWindow box = GameGlobals.GetInstance().GetGuiManager()
						.OpenMessageBoxWithButtons(
							GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-saodangtishi"),
							MessageBox2.ButtonType.TwoChoices,
							GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-busaodang"),
							GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-saodanganniu"),
							delegate
							{
								EnterScene(sceneID);
							},
							delegate
							{
								StartSweep(new List<int>
								{
									sceneID
								});
							},
							null
						);
					(box as MessageBox2).ShowGuideIfNeeded();
					int value;
					bool found = GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2010, out value);
					if (!found || value != 1)
					{
						GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2010, 1, true);
					}
					return;
				}
				EnterScene(sceneID);
				return;
			}
			List<Pair2> records = GameGlobals.GetInstance().GetLocalPlayerState().Achievements.GetSlots();
			Pair2 record = records.Find(delegate(Pair2 en)
			{
				return en.First == sceneID;
			});
			if (record != null && record.Second >= 1)
			{
				ClickChongZhi(null);
				return;
			}
			EnterScene(sceneID);
		}

		/// <summary>
		/// Normal mode reads sceneIDs[0], so the list must not be empty. An elite sweep opens only
		/// if some scene costs no more than the Primary scene. For example, a Primary cost of 8
		/// with scenes costing 10 and 6 passes on the second scene. An empty list leaves flag false
		/// and shows the locked message.
		/// </summary>
		private void StartSweep(List<int> sceneIDs)
		{
			if ((DataContext as DungeonPanel).mode == GameConstants2.InstanceType.Normal)
			{
				DungeonSweepViewModel.Difficulty = DungeonSweepViewModel.DungeonType.Normal;
				DungeonSweepViewModel.DungeonId = sceneIDs[0];
				DungeonSweepViewModel.PendingIds = sceneIDs;
				GameGlobals.GetInstance().GetGuiManager().OpenDungeonRaids();
				SaveWindowBackArgs();
				return;
			}
			DungeonSweepViewModel.Difficulty = DungeonSweepViewModel.DungeonType.Elite;
			DungeonSweepViewModel.PendingIds = sceneIDs;
			int num = GameGlobals.GetInstance().Dungeon.DungeonStats().Primary;
			bool flag = false;
			// Primary at 0 means no reference scene, so the sweep is refused with the locked message.
			if (num != 0)
			{
				foreach (int id in sceneIDs)
				{
					SceneEntry scene = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(id).Value;
					int limit = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(num).Value.GetCostAmount();
					if (scene.GetCostAmount() <= limit)
					{
						flag = true;
						break;
					}
				}
			}
			if (flag)
			{
				GameGlobals.GetInstance().GetGuiManager().OpenDungeonRaids();
				SaveWindowBackArgs();
				return;
			}
			GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("fubensaodang-weijiesuo"), MessageBox2.ButtonType.OK, null, null, null);
		}

		/// <summary>
		/// Needs more than 10 free bag slots, so exactly 10 gets the bag prompt. Release runs after
		/// the scene request and after showing the bag prompt, but not when tickets are bought
		/// instead.
		/// </summary>
		private void EnterScene(int a)
		{
			if (GameGlobals.GetInstance().GetLocalPlayerState().GetFreeBagSlots() > 10)
			{
				GameConstants2.InstanceType instanceType = (DataContext as DungeonPanel).mode;
				// Entry needs 5 stamina for normal stages and 10 for elite ones; when short, the
				// BuyActivityTickets call runs instead of the scene request.
				int num = instanceType == GameConstants2.InstanceType.Normal ? 5 : 10;
				if (num > GameGlobals.GetInstance().GetLocalPlayerState().SyncVersion())
				{
					GameGlobals.GetInstance().GetLocalPlayerState().BuyActivityTickets();
					return;
				}
				RequestSender.GetInstance().SendChangeScene(a);
				Release();
				return;
			}
			GameGlobals.GetInstance().GetGuiManager().OpenMessageBoxWithButtons(GameGlobals.GetInstance().GetCurrentUserData().Localize("fuben-baoguobuzu"), MessageBox2.ButtonType.TwoChoices, GameGlobals.GetInstance().GetCurrentUserData().Translate("daoju-beibao", false), GameGlobals.GetInstance().GetCurrentUserData().Translate("renwu-quxiao", false), delegate
			{
				GameGlobals.GetInstance().GetGuiManager().OpenBag();
				SaveWindowBackArgs();
			}, null, null);
			Release();
		}

		/// <summary>
		/// Slices the current scene's town instances for this mode to the range from (page-1)*5 up
		/// to min(page*5, count). With 7 instances, page 2 covers indices 5 and 6, so a = 1 returns
		/// list[6]. An a beyond the slice makes list2[a] throw.
		/// </summary>
		private int GetSceneId(int a)
		{
			GameConstants2.InstanceType instanceType = (DataContext as DungeonPanel).mode;
			int num = (DataContext as DungeonPanel).normalPageNumber;
			if (instanceType == GameConstants2.InstanceType.Elite)
			{
				num = (DataContext as DungeonPanel).elitePageNumber;
			}
			if (PendingAction != null)
			{
				PendingAction();
				PendingAction = null;
			}
			int num2 = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
			GameConstants2.InstanceType mode = (DataContext as DungeonPanel).mode;
			List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetTownInstances(num2, mode);
			List<ItemRef<SceneEntry>> list2 = new List<ItemRef<SceneEntry>>();
			int num3 = (num - 1) * 5;
			int num4 = num * 5;
			num4 = UnityEngine.Mathf.Min(num4, list.Count);
			for (int i = num3; i < num4; i++)
			{
				list2.Add(list[i]);
			}
			ItemRef<SceneEntry> entry = list2[a];
			return entry.ID;
		}

		/// <summary>
		/// A pending scene id with no InstanceScene entry stores 0; otherwise it stores the id that
		/// FindNextStage returns for it.
		/// </summary>
		public override void OnDisplay()
		{
			base.OnDisplay();
			int a = GameGlobals.GetInstance().GetLocalPlayerController().pendingSceneId;
			ItemRef<SceneEntry> quest = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(a);
			if (quest == null)
			{
				GameGlobals.GetInstance().GetUiManager().SetValue("dungeon:questid", 0);
			}
			else
			{
				GameGlobals.GetInstance().GetUiManager().SetValue("dungeon:questid", GameGlobals.GetInstance().Dungeon.FindNextStage(a).id);
			}
			DungeonPanel panel = DataContext as DungeonPanel;
			panel.LoadDungeonState();
		}

		public void AutoBattle(StateButton btn)
		{
			Release();
		}

		public void Close(StateButton btn)
		{
			Release();
		}

		/// <summary>
		/// The mode is set first so that UpdatePageVisibility sees the new value.
		/// </summary>
		public void ClickNormal(RadioButton btn)
		{
			(DataContext as DungeonPanel).mode = GameConstants2.InstanceType.Normal;
			(DataContext as DungeonPanel).UpdatePageVisibility();
		}

		public void ClickElite(RadioButton btn)
		{
			(DataContext as DungeonPanel).mode = GameConstants2.InstanceType.Elite;
			(DataContext as DungeonPanel).UpdatePageVisibility();
		}

		public void BugHp(StateButton btn)
		{
			GameGlobals.GetInstance().GetLocalPlayerState().BuyActivityTickets();
		}

		/// <summary>
		/// btn is null when this is called from EnterDungeon. The page index is captured now, and
		/// the request is sent only from the prompt's callback, at the cost GetClampedCost derives
		/// from the achievements checksum.
		/// </summary>
		public void ClickChongZhi(StateButton btn)
		{
			int page = (DataContext as DungeonPanel).eliteSuitIndex;
			int num = GameGlobals.GetInstance().GetLocalPlayerState().Achievements.GetChecksum();
			int num2 = GameHelpers.GetClampedCost(num);
			GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(SpendingTips.ActivityConfig.prk, num2, delegate
			{
				RequestSender.GetInstance().SendIdRequestAD(page);
			});
		}

		/// <summary>
		/// Collects only unlocked elite scenes on the current page, indices (page-1)*5 through
		/// page*5-1, capped by the list length; page 1 covers 0 to 4. StartSweep then decides
		/// whether any of them may be swept.
		/// </summary>
		public void ClickSaoDang(StateButton btn)
		{
			DungeonPanel panel = DataContext as DungeonPanel;
			int num = GameGlobals.GetInstance().GetGameFlow().GetCurrentSceneId();
			List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetTownInstances(num, GameConstants2.InstanceType.Elite);
			int page = panel.elitePageNumber;
			List<int> sceneIDs = new List<int>();
			int first = (page - 1) * 5;
			int num2 = page * 5 - 1;
			for (int i = first; i <= num2 && i < list.Count; i++)
			{
				if (GameGlobals.GetInstance().GetLocalPlayerState().IsSceneUnlocked(list[i].ID))
				{
					sceneIDs.Add(list[i].ID);
				}
			}
			StartSweep(sceneIDs);
		}
	}
}
