/*
 * Drives a reward window that offers sign-in, online rewards and reward recovery. OnDisplay
 * creates a SignRewardPanel as the data context and keeps a typed reference to it. The
 * radio-button handlers use that reference to switch modes and tabs, so they depend on OnDisplay
 * having run first. The button handlers send requests through RequestSender, and each reads its
 * item from the button's DataContext. DoGenerateGameObjects builds the base markup and then looks
 * up two radio buttons by name.
 */
namespace OnlineRewards
{
	using global::Controls;
	using App;
	using App.ActivityReward;
	using App.Attributes;
	using App.Localization;
	using App.TaskReward;
	using App.Widgets.Radio;
	using Game.Client;
	using Game.MessageBox;
	using Game.Rewards2;
	using System.Collections;
	using Ui;
	using UiMarkup;
	using UnityEngine;
	using x.Game;
	
	[Name("UIOnlineRewardSign")]
	internal class OnlineRewardSignPanel : BaseWindow
	{
		/// <summary>
		/// The three modes the panel can show; each matching Enter handler selects one.
		/// </summary>
		public enum OnlineRewardSignType
		{
			GetReward,
			Sign,
			RewardBack
		}
		
		private SignRewardPanel rewardPanel;
		
		public RadioButton everydaySignButton;
		
		public RadioButton getRewardRadio;
		
		public override void OnDisplay()
		{
			base.OnDisplay();
			this.DataContext = new SignRewardPanel(this);
			this.rewardPanel = (this.DataContext as SignRewardPanel);
		}
		
		private void EnterGetReward(RadioButton xbtn)
		{
			// SwitchSignType is called before currentSignType is updated, so while it runs the
			// field still holds the previous mode.
			this.rewardPanel.SwitchSignType(OnlineRewardSignPanel.OnlineRewardSignType.GetReward);
			this.rewardPanel.currentSignType = OnlineRewardSignPanel.OnlineRewardSignType.GetReward;
		}
		
		private void EnterSign(RadioButton xbtn)
		{
			this.rewardPanel.SwitchSignType(OnlineRewardSignPanel.OnlineRewardSignType.Sign);
			this.rewardPanel.currentSignType = OnlineRewardSignPanel.OnlineRewardSignType.Sign;
		}
		
		private void EnterRewardBack(RadioButton xbtn)
		{
			this.rewardPanel.SwitchSignType(OnlineRewardSignPanel.OnlineRewardSignType.RewardBack);
			this.rewardPanel.currentSignType = OnlineRewardSignPanel.OnlineRewardSignType.RewardBack;
		}
		
		private void OnlineRewardBtn(StateButton btn)
		{
			RequestSender.GetInstance().SendPairRequestL(6002, -1);
		}
		
		private void GetRewardBtn(StateButton btn)
		{
			// An available task sends its TaskIndex. Any other task sends its ConfigId with -1,
			// the same request shape OnlineRewardBtn uses with 6002.
			TaskItem taskItem = btn.DataContext as TaskItem;
			if (taskItem.IsAvailable)
			{
				RequestSender.GetInstance().SendIdRequestU(taskItem.TaskIndex);
			}
			else
			{
				RequestSender.GetInstance().SendPairRequestL(taskItem.ConfigId, -1);
			}
		}
		
		private void SignBtn(StateButton btn)
		{
			RequestSender.GetInstance().SendNoArgRequestI();
		}
		
		/// <summary>
		/// Tab handlers pass fixed indexes 1 through 5 to ShowTabDetail.
		/// </summary>
		private void EnterTabOne(RadioButton xbtn)
		{
			this.rewardPanel.ShowTabDetail(1);
		}
		
		private void EnterTabTwo(RadioButton xbtn)
		{
			this.rewardPanel.ShowTabDetail(2);
		}
		
		private void EnterTabThree(RadioButton xbtn)
		{
			this.rewardPanel.ShowTabDetail(3);
		}
		
		private void EnterTabFour(RadioButton xbtn)
		{
			this.rewardPanel.ShowTabDetail(4);
		}
		
		private void EnterTabFive(RadioButton xbtn)
		{
			this.rewardPanel.ShowTabDetail(5);
		}
		
		private void YinLiangBack(StateButton btn)
		{
			ActivityConsumeItem consumeItem = btn.DataContext as ActivityConsumeItem;
			// The second argument separates the two recovery methods: this handler sends 0 and
			// YuanBaoBack sends 1, both with the item's Amount.
			RequestSender.GetInstance().SendPairRequestR(consumeItem.Amount, 0);
		}
		
		private void YuanBaoBack(StateButton btn)
		{
			// The RMB wallet is compared against the item's YinLiangCost. If the balance is lower,
			// a localized message box opens whose callback is OpenVipPayAndClose; otherwise the
			// request is sent.
			if (GameGlobals.GetInstance().GetLocalPlayerState().Wallets[WalletType.RMB] < (btn.DataContext as ActivityConsumeItem).YinLiangCost)
			{
				TextLocalizer table = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
				string text = table.Localize("jianglizhaohui-yuanbaobuzu");
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, MessageBox2.ButtonType.Default, this.OpenVipPayAndClose, null, null);
			}
			else
			{
				ActivityConsumeItem consumeItem = btn.DataContext as ActivityConsumeItem;
				RequestSender.GetInstance().SendPairRequestR(consumeItem.Amount, 1);
			}
		}
		
		public override IEnumerator DoGenerateGameObjects()
		{
			// The base coroutine is stepped manually. For each of its steps this coroutine yields
			// MarkupLoader.AddWork(1) and discards the base's own yielded value.
			IEnumerator enumerator = this.BaseGenerateGameObjects();
			while (enumerator.MoveNext())
			{
				yield return MarkupLoader.AddWork(1);
			}
			// The lookups run only after base generation finishes, so the named children exist by
			// then. The as casts leave a field null if an element is missing or has another type.
			this.everydaySignButton = (this.FindChildElement("EverydaySign") as RadioButton);
			this.getRewardRadio = (this.FindChildElement("GetRewardRadio") as RadioButton);
			yield break;
		}
		
		private void Close(StateButton btn)
		{
			this.Release();
		}
		
		/// <summary>
		/// The message-box callback opens VIP payment and then releases this window.
		/// </summary>
		private void OpenVipPayAndClose()
		{
			GameGlobals.GetInstance().GetGuiManager().OpenVipPay();
			this.Release();
		}
		
		/// <summary>
		/// Returns the base class coroutine so DoGenerateGameObjects can drive it step by step.
		/// </summary>
		private IEnumerator BaseGenerateGameObjects()
		{
			return base.DoGenerateGameObjects();
		}
	}
}
