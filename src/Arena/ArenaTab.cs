/*
 * Runs the arena tab window. OnInit creates a BattleViewModel, makes it the DataContext and loads
 * arena info, opponents and records into it. The button handlers then send challenge, exchange and
 * cooldown-clear requests, and the paid paths wait for a confirmation message first. Challenge and
 * ClearCooling both price their action from the arena challenge table, selecting the row by
 * UsedCount. The record handlers either replay a saved fight or post it to chat as YAML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Arena
{
	[App.Attributes.NameAttribute("TabArena")]
	class ArenaTab : Ui.BaseWindow
	{
		/// <summary>
		/// Cached delegate to SendClearCooling. It is created on the first paid clear and then
		/// shared by every instance, because it is static.
		/// </summary>
		static Action clearCoolingAction;
		/// <summary>
		/// Only Challenge0 runs this callback. It runs once and is cleared before the challenge is
		/// sent.
		/// </summary>
		public Action PendingCallback;
		Arena.BattleViewModel viewModel; 
		public static void Dummy()
		{
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
			// Turned off on each display, after the base display logic has run.
			backCollider.enabled = false;
		}
		public override void OnInit(ArmyEvents.ArmyEvent a)
		{
			base.OnInit(a);
			// viewModel is the same object cast back, so the three refresh calls fill the bound
			// model.
			DataContext = new Arena.BattleViewModel();
			viewModel = DataContext as Arena.BattleViewModel;
			viewModel.RefreshArenaInfo();
			viewModel.LoadOpponents();
			viewModel.RefreshRecords();
		}
		void Challenge0(global::Controls.StateButton btn)
		{
			if(PendingCallback != null)
			{
				PendingCallback();
				PendingCallback = null;
			}
			Challenge(0);
		}
		void Challenge1(global::Controls.StateButton btn)
		{
			Challenge(1);
		}
		void Challenge2(global::Controls.StateButton btn)
		{
			Challenge(2);
		}
		void Challenge3(global::Controls.StateButton btn)
		{
			Challenge(3);
		}
		void Challenge(int a)
		{
			int b;
			Action c = null;
			// Opponent 0 is marked state 1 whenever the current rank is above its rank, whichever
			// index was clicked.
			if(viewModel.CurrentArena.CurrentRank > viewModel.Opponents[0].Opponent.rank)
			{
				viewModel.Opponents[0].State = 1;
			}
			// Free challenges are sent at once. After UsedCount reaches MaxCount, the request goes
			// into delegate c and only runs if the message is confirmed, with param B of row b
			// shown as the cost.
			if(viewModel.UsedCount >= viewModel.MaxCount)
			{
				b = 0;
				// Picks the config row that prices the next paid challenge. It is clamped to the
				// last row once the count reaches the table size. With 5 rows and 5 or more used, row
				// 5 is used and not row 6. A challenge row holds the cooldown, the buy cost and the clear cost
				// in its params A, B and C (that order is chosen: nothing else tells it).
				if(viewModel.UsedCount + 1 <= App.GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable()
					.GetChallenges().Count)
				{
					b = viewModel.UsedCount + 1;
				}
				else
				{
					b = App.GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable().GetChallenges().Count;
				}
				var d = this;
				// Index a is captured, so the rank is read from OpponentRanks when the delegate
				// runs.
				c = delegate()
				{
					Game.Client.RequestSender.GetInstance().SendTripleStateRequest(6006, (int)d.viewModel.OpponentRanks[a],
						-1);
				};
				App.GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(SpendingTips.ActivityConfig.BuyChallengeMessageId,
					App.GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable()
					.GetItem(b).Value.GetParamB(), c);
			}
			else
			{
				Game.Client.RequestSender.GetInstance().SendTripleStateRequest(6006, (int)viewModel.OpponentRanks[a], -1);
			}
		}
		void ExChange(global::Controls.StateButton btn)
		{
			Game.Client.RequestSender.GetInstance().SendNoArgRequestN();
		}
		void ClearCooling(global::Controls.StateButton btn)
		{
			int a;
			// Uses row UsedCount, not UsedCount + 1 as Challenge does. A cost of zero skips the
			// confirmation.
			a = App.GameGlobals.GetInstance().GetDataManager().GetArenaChallengeTable()
				.GetItem(viewModel.UsedCount).Value.GetParamC();
			if(a != 0)
			{
				App.GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(SpendingTips.ActivityConfig.ClearCoolingMessageId, a, clearCoolingAction ?? 
					(clearCoolingAction = SendClearCooling));
			}
			else
			{
				Game.Client.RequestSender.GetInstance().SendIdRequestS(6006);
			}
		}
		void LookOverVideo(global::Controls.StateButton btn)
		{
			// The coroutine polls the returned handle each frame and opens the fight temple view
			// once loading is done.
			var a = App.GameGlobals.GetInstance().GetLocalLogic().LoadPvpRecord(viewModel.SelectedRecord.VideoTitle);
			App.GameGlobals.GetInstance().TaskManager.StartTask(WaitAndOpenFightTemple(a), 0);
			// Any open view is released right away, before the load finishes.
			CloseFightTempleView();
		}
		IEnumerator WaitAndOpenFightTemple(TaskRuntime.TaskHandle task)
		{
			while(!task.IsDone())
			{
				yield return null;
			}
			App.GameGlobals.GetInstance().GetGuiManager().OpenFightTemple(typeof(ArenaTab));
		}
		static void SendClearCooling()
		{
			Game.Client.RequestSender.GetInstance().SendIdRequestS(6006);
		}
		void Display(global::Controls.StateButton btn)
		{
			var a = App.GameGlobals.GetInstance().GetDataManager().GetTextTable()
				.GetText("zhanshitishi", false);
			App.GameGlobals.GetInstance().GetGuiManager().SendChatMessage(App.Text2.ColorPalette.GreenColor + a, 
				null);
			string b = null;
			{
				var c = new App.Yaml.Mappings.YamlMapping();
				c.AddScalar("type", "battle");
				c.AddScalar("name", viewModel.SelectedRecord.VideoTitle);
				c.AddScalar("text", viewModel.SelectedRecord.VersusText);
				b = new App.Yaml.Documents.YamlDocument(c).ToYamlString();
			}
			// A carriage return is placed in front of the YAML before it is sent.
			b = "\r" + b;
			Game.Client.RequestSender.GetInstance().SendStateIdNameRequest(-1, b, 3);
		}
		void CloseFightTempleView()
		{
			var a = App.GameGlobals.GetInstance().GetGuiManager()
				.GetPopup<FightTemple.FightTempleView>();
			// Does nothing when no such popup is open.
			if(a != null)
			{
				a.Release();
			}
		}
	}
}
