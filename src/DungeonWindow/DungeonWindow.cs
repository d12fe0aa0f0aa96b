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
			GameGlobals.abht().GetUiManager().voo("dungeon:questid");
		}

		/// <summary>
		/// Stores mode and both page numbers under "init:UIDungeon" so returning to this window
		/// restores the same tab and pages.
		/// </summary>
		protected override void SaveWindowBackArgs()
		{
			base.SaveWindowBackArgs();
			DungeonPanel panel = DataContext as DungeonPanel;
			SavedDungeonState state = new SavedDungeonState();
			state.Mode = panel.mode;
			state.NormalPage = panel.normalPageNumber;
			state.ElitePage = panel.elitePageNumber;
			GameGlobals.abht().GetUiManager().vok("init:UIDungeon", state);
		}

		public void EnterDungeon(StateButton btn)
		{
			GameConstants2.InstanceType instanceType = (DataContext as DungeonPanel).mode;
			// The button name must be the 0-based slot index within the current page; a
			// non-numeric name makes int.Parse throw.
			int index = int.Parse(btn.Name);
			int sceneID = GetSceneId(index);
			if (instanceType == GameConstants2.InstanceType.Normal)
			{
				// A sweep is offered only when the fast-explore function is unlocked and the wdw
				// check passes for this scene; otherwise the stage is entered directly.
				if (GameGlobals.abht().GetLocalPlayerState().wdk(GameConstants2.FunctionUnlockType.FUNCTION_FASTEXPLORE) && GameGlobals.abht().GetLocalPlayerState().IsSceneUnlocked(sceneID))
				{
					BaseWindow box = GameGlobals.abht().GetGuiManager()
						.OpenMessageBoxWithButtons(
							GameGlobals.abht().GetCurrentUserData().Localize("fubensaodang-saodangtishi"),
							MessageBox2.ButtonType.TwoChoices,
							GameGlobals.abht().GetCurrentUserData().Localize("fubensaodang-busaodang"),
							GameGlobals.abht().GetCurrentUserData().Localize("fubensaodang-saodanganniu"),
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
					bool found = GameGlobals.abht().GetLocalPlayerState().wbr(2010, out value);
					// Key 2010 is written as 1 only when it is missing or different, so later
					// calls don't send a repeat write.
					if (!found || value != 1)
					{
						GameGlobals.abht().GetLocalPlayerState().wbq(2010, 1, true);
					}
					return;
				}
				EnterScene(sceneID);
				return;
			}
			List<Pair2> records = GameGlobals.abht().GetLocalPlayerState().Achievements.anan();
			Pair2 record = records.Find(delegate(Pair2 en)
			{
				return en.First == sceneID;
			});
			// In elite mode a stored count of 1 or more for this scene opens the refill prompt
			// instead of entering.
			if (record != null && record.Second >= 1)
			{
				ClickChongZhi(null);
				return;
			}
			EnterScene(sceneID);
		}

		private void StartSweep(List<int> sceneIDs)
		{
			if ((DataContext as DungeonPanel).mode == GameConstants2.InstanceType.Normal)
			{
				DungeonSweepViewModel.Difficulty = DungeonSweepViewModel.DungeonType.Normal;
				DungeonSweepViewModel.DungeonId = sceneIDs[0];
				DungeonSweepViewModel.PendingIds = sceneIDs;
				GameGlobals.abht().GetGuiManager().OpenDungeonRaids();
				SaveWindowBackArgs();
				return;
			}
			DungeonSweepViewModel.Difficulty = DungeonSweepViewModel.DungeonType.Elite;
			DungeonSweepViewModel.PendingIds = sceneIDs;
			int num = GameGlobals.abht().Dungeon.DungeonStats().Primary;
			bool flag = false;
			// Primary at 0 means no reference scene, so the sweep is refused with the locked message.
			if (num != 0)
			{
				foreach (int id in sceneIDs)
				{
					SceneEntry scene = GameGlobals.abht().GetDataManager().vjf().GetItem(id).Value;
					int limit = GameGlobals.abht().GetDataManager().vjf().GetItem(num).Value.GetCostAmount();
					// A sweep is allowed when at least one chosen scene costs no more than the
					// reference scene.
					if (scene.GetCostAmount() <= limit)
					{
						flag = true;
						break;
					}
				}
			}
			if (flag)
			{
				GameGlobals.abht().GetGuiManager().OpenDungeonRaids();
				SaveWindowBackArgs();
				return;
			}
			GameGlobals.abht().GetGuiManager().OpenMessageBox(GameGlobals.abht().GetCurrentUserData().Localize("fubensaodang-weijiesuo"), MessageBox2.ButtonType.OK, null, null, null);
		}

		private void EnterScene(int a)
		{
			// Free bag space must be above 10; otherwise the bag prompt opens and the window
			// closes.
			if (GameGlobals.abht().GetLocalPlayerState().GetFreeBagSlots() > 10)
			{
				GameConstants2.InstanceType instanceType = (DataContext as DungeonPanel).mode;
				// Entry needs 5 stamina for normal stages and 10 for elite ones; when short, the
				// wds call runs instead of the scene request.
				int num = instanceType == GameConstants2.InstanceType.Normal ? 5 : 10;
				if (num > GameGlobals.abht().GetLocalPlayerState().SyncVersion())
				{
					GameGlobals.abht().GetLocalPlayerState().BuyActivityTickets();
					return;
				}
				RequestSender.GetInstance().SendChangeScene(a);
				Release();
				return;
			}
			GameGlobals.abht().GetGuiManager().OpenMessageBoxWithButtons(GameGlobals.abht().GetCurrentUserData().Localize("fuben-baoguobuzu"), MessageBox2.ButtonType.TwoChoices, GameGlobals.abht().GetCurrentUserData().Translate("daoju-beibao", false), GameGlobals.abht().GetCurrentUserData().Translate("renwu-quxiao", false), delegate
			{
				GameGlobals.abht().GetGuiManager().OpenBag();
				SaveWindowBackArgs();
			}, null, null);
			Release();
		}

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
			int num2 = GameGlobals.abht().GetGameFlow().acao();
			GameConstants2.InstanceType mode = (DataContext as DungeonPanel).mode;
			List<ItemRef<SceneEntry>> list = GameGlobals.abht().GetDataManager().vjf().uwx(num2, mode);
			List<ItemRef<SceneEntry>> list2 = new List<ItemRef<SceneEntry>>();
			// Pages hold 5 scenes: page 2 covers list indices 5 to 9, with the end clamped to the
			// list length.
			int num3 = (num - 1) * 5;
			int num4 = num * 5;
			num4 = UnityEngine.Mathf.Min(num4, list.Count);
			for (int i = num3; i < num4; i++)
			{
				list2.Add(list[i]);
			}
			// Throws if slot a is past the filled part of a short last page.
			ItemRef<SceneEntry> entry = list2[a];
			return entry.ID;
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
			int a = GameGlobals.abht().GetLocalPlayerController().pendingSceneId;
			ItemRef<SceneEntry> quest = GameGlobals.abht().GetDataManager().vjf().GetItem(a);
			if (quest == null)
			{
				GameGlobals.abht().GetUiManager().vok("dungeon:questid", 0);
			}
			else
			{
				GameGlobals.abht().GetUiManager().vok("dungeon:questid", GameGlobals.abht().Dungeon.FindNextStage(a).id);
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
			GameGlobals.abht().GetLocalPlayerState().BuyActivityTickets();
		}

		public void ClickChongZhi(StateButton btn)
		{
			int page = (DataContext as DungeonPanel).eliteSuitIndex;
			int num = GameGlobals.abht().GetLocalPlayerState().Achievements.anau();
			int num2 = GameHelpers.GetClampedCost(num);
			GameGlobals.abht().GetGuiManager().OpenRewardMessageOnce(ur.ActivityConfig.prk, num2, delegate
			{
				RequestSender.GetInstance().SendIdRequestAD(page);
			});
		}

		public void ClickSaoDang(StateButton btn)
		{
			DungeonPanel panel = DataContext as DungeonPanel;
			int num = GameGlobals.abht().GetGameFlow().acao();
			List<ItemRef<SceneEntry>> list = GameGlobals.abht().GetDataManager().vjf().uwx(num, GameConstants2.InstanceType.Elite);
			int page = panel.elitePageNumber;
			List<int> sceneIDs = new List<int>();
			// Page 3 scans indices 10 to 14 and collects only scenes that pass the wdw check; if
			// none do, an empty list goes to StartSweep.
			int first = (page - 1) * 5;
			int num2 = page * 5 - 1;
			for (int i = first; i <= num2 && i < list.Count; i++)
			{
				if (GameGlobals.abht().GetLocalPlayerState().IsSceneUnlocked(list[i].ID))
				{
					sceneIDs.Add(list[i].ID);
				}
			}
			StartSweep(sceneIDs);
		}
	}
}
