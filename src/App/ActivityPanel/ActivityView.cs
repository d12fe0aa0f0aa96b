/*
 * Window that shows the activity pages and opens the chosen activity. OnDisplay sends two requests
 * and sets a fresh ActivityViewModel as DataContext. GoTo later reads that model's
 * SelectedActivity, opens the matching screen through the GUI manager and closes this window.
 */
using global::Controls;
using App.ActivityPages;
using global::App.Attributes;
using Arena;
using Game.Client;
using TenCutPanels;
using Ui;
namespace App.ActivityPanel
{
	[Name("ExcitingActivity")]
	internal class ActivityView : BaseWindow
	{
		private enum Activitys
		{
			WorldBoss1 = 1,
			WorldBoss2,
			GoldIsland,
			ArmyBattle,
			ArmyBoss,
			MysteriousExploration,
			SendVitality1,
			SendVitality2,
			Assistant,
			LuckyTurntable,
			Arena,
			TenCut,
			Pub,
			Soul,
			GrowingBoss,
			Rush,
			Auction,
			Treasure,
			None
		}
		private ActivityViewModel viewModel;
		public static void Dummy()
		{
		}
		public void Close(StateButton btn)
		{
			Release();
		}
		/// <summary>
		/// Every path ends in Release, so the window closes even for ids with no screen: the empty
		/// cases, the -1 placeholder and an unset selection of 0.
		/// </summary>
		public void GoTo(StateButton btn)
		{
			int page = viewModel.SelectedActivity;
			switch (page)
			{
			case 1001:
				GameGlobals.GetInstance().GetGuiManager().OpenIsland();
				break;
			case 1002:
				GameGlobals.GetInstance().GetGuiManager().OpenMisteriosoExplore();
				break;
			case 4001:
				GameGlobals.GetInstance().GetGuiManager().OpenArmyBattleMap();
				break;
			case 6004:
				GameGlobals.GetInstance().GetGuiManager().OpenSoul();
				break;
			case 6005:
			case 6008:
			case 6011:
			case 6012:
			case 6013:
			case 6014:
			case 6015:
				break;
			case 6006:
				GameGlobals.GetInstance().GetGuiManager().OpenFightTemple(typeof(ArenaTab));
				break;
			case 6007:
				GameGlobals.GetInstance().GetGuiManager().OpenWorshipGod();
				break;
			case 6009:
				GameGlobals.GetInstance().GetGuiManager().OpenFightTemple(typeof(TenCutPanel));
				break;
			case 6010:
				GameGlobals.GetInstance().GetGuiManager().OpenEverydayActivity();
				break;
			case 6016:
			case 6017:
			case 80001:
			case 80002:
			case 80003:
				GameGlobals.GetInstance().GetGuiManager().OpenLimitedTimeActivity();
				break;
			case 6018:
				GameGlobals.GetInstance().GetGuiManager().OpenTreasure();
				break;
			// -999 is the EmptyId entry that ActivityViewModel adds when an assistant counter's
			// second count is zero.
			case -999:
				GameGlobals.GetInstance().GetGuiManager().OpenAssistant();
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
			}
			Release();
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
			RequestSender.GetInstance().SendPairRequestS(1, -1);
			RequestSender.GetInstance().SendNoArgRequestZ();
			// A new view model is created on each display and subscribes again; its lists fill
			// only when a subscribed event arrives.
			base.DataContext = new ActivityViewModel(this);
			viewModel = (base.DataContext as ActivityViewModel);
		}
	}
}
