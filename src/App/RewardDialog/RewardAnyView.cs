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
			// Message starts as "1" and takes digits only (the markup's Integer validation); an
			// empty amount sends nothing and the box stays.
			int amount;
			if (!int.TryParse(rewardModel.Message, out amount)) return;
			RequestSender.GetInstance().SendTripleRequestG(ArmyRewardModel.SelectedMemberId, ArmyRewardModel.SelectedItemId, amount);
			Release();
		}
		private void CancelAction(StateButton btn)
		{
			Release();
		}
	}
}
