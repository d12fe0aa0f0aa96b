/*
 * Legion battle window, bound to a new ArmyBattleViewModel2. Tab and join/fight buttons forward to
 * the model or send requests with the selected army id. The two replay handlers build dated record
 * keys, start loading, release the window, and wait in a task that caches the selected tab and
 * then closes all windows. OnDisplay restores that cached tab (tab 1 if none is cached) before
 * refreshing the instance names.
 */
using TaskRuntime;
using App;
using App.Attributes;
using Client.Utilities;
using Game.Client;
using Ui;
using UnityEngine;
using App2.GuiCore;

using Button = global::Controls.StateButton;
using Node = App.Widgets.Radio.RadioButton;
namespace ArmyBattleView
{
	//军团战

	[Name("UIArmyBattle")]
	class ArmyBattleView2 : BaseWindow
	{
		private ArmyBattleViewModel.ArmyBattleViewModel2 model;
		private int cacheInstance;
		public ArmyBattleView2()
		{
			cacheInstance = 1;
			model = new ArmyBattleViewModel.ArmyBattleViewModel2();
			DataContext = model;
		}
		private void Close(Button btn)
		{
			Release();
		}
		private void ClickPoint(Node btn)
		{
			// The radio button's Name must parse as the tab number 1 to 3; anything else throws.
			model.SelectIndex(int.Parse(btn.Name));
		}
		private void LookBattle(Button btn)
		{
			var single = btn.DataContext as ArmyBattleRecord.BattleRecordItemModel;
			var instanceid = GameGlobals.GetInstance().GetLocalPlayerState().LegionBattle.GetCurrentInstance();
			// The key places the server date first, then the instance's version and flags, and the
			// report's sequence and retries; retries minus one is passed as the index.
			string key = string.Format("Army_Battle_{4}_{0}_{1}_{2}_{3}", instanceid.GetVersion(), instanceid.GetFlags(), single.Battle.GetSequence(), single.Battle.GetRetries(), GameHelpers.FormatServerTime("yyyy_MM_dd"));
			var id = GameGlobals.GetInstance().GetLocalLogic().LoadArmyRecord(key, instanceid, single.Battle.GetRetries() - 1);
			GameGlobals.GetInstance().TaskManager.StartTask(WaitForReplay(id), 0u);
			// The window is released at once; WaitForReplay keeps running and still reads the
			// model afterwards.
			Release();
		}
		private void LookTeamBattle(Button btn)
		{
			var team = btn.DataContext as TeamBattleItem.TeamBattleItemModel;
			System.Collections.Generic.List<string> key = new System.Collections.Generic.List<string>();
			for (int i = 0; i < team.Record.GetRank(); i++)
			{
				// One key per round from 1 to Rank; the date comes from the first ten characters
				// of data, parsed as yyyy-MM-dd and rewritten with underscores.
				string path = string.Format("Army_Battle_{4}_{0}_{1}_{2}_{3}", team.Record.GetHeader().GetVersion(), team.Record.GetHeader().GetFlags(), team.Record.GetKind(), (i + 1), System.DateTime.ParseExact(team.Record.data.Substring(0, 10), "yyyy-MM-dd", null).ToString("yyyy_MM_dd"));
				key.Add(path);
			}
			var id = GameGlobals.GetInstance().GetLocalLogic().LoadArmyRecords(key, team.Record.GetHeader());
			GameGlobals.GetInstance().TaskManager.StartTask(WaitForReplay(id), 0u);
			Release();
		}
		private System.Collections.IEnumerator WaitForReplay(TaskHandle task)
		{
			// Polls once per frame until loading finishes.
			while (!task.IsDone())
			{
				yield return null;
			}
			cacheInstance = this.model.SelectedIndex;
			// Read back in OnDisplay, so reopening the window selects the same tab.
			GameGlobals.GetInstance().GetUiManager().SetCache("ArmyBattle:currIndex", this.model.SelectedIndex);
			GameGlobals.GetInstance().GetGuiManager().CloseAll();
		}
		private void ClickAdd(Button btn)
		{
			RequestSender.GetInstance().SendIdRequestZ(model.SelectedArmyId);
		}
		private void ClickFight(Button btn)
		{
			RequestSender.GetInstance().SendIdRequestAA(model.SelectedArmyId);
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
			var curr = GameGlobals.GetInstance().GetUiManager().GetCache("ArmyBattle:currIndex");
			if (curr == null)
			{
				model.SelectIndex(1);
			}
			else
			{
				// The cached value is unboxed as an int, so only ints may be stored under this
				// key.
				model.SelectIndex((int)curr);
			}
			model.RefreshInstance();
		}
	}
}
