using global::Controls;
using App.ArmyReward.Models;
using App.RewardModel;
using global::App.Attributes;
using Game.Client;
using Ui;
namespace App.RewardDialog
{
	[Name("RewardAny")]
	internal class RewardAnyView : BaseWindow
	{
		private RewardModel2 rewardModel;
		public static void Dummy()
		{
		}
		public override void OnDisplay()
		{
			base.OnDisplay();
			// A fresh model per display resets the amount to "1" every time the dialog opens.
			base.DataContext = new RewardModel2();
			rewardModel = (base.DataContext as RewardModel2);
		}
		private void OKAction(StateButton btn)
		{
			// Message starts as "1"; int.Parse throws if the bound text was changed to something
			// non-numeric.
			RequestSender.GetInstance().SendTripleRequestG(ArmyRewardModel.SelectedMemberId, ArmyRewardModel.SelectedItemId, int.Parse(rewardModel.Message));
			Release();
		}
		private void CancelAction(StateButton btn)
		{
			Release();
		}
	}
}
