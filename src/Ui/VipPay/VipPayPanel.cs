/*
 * A window with VIP and payment tabs, driven through a `VipPanel` that becomes its data context
 * each time it is shown. Each tab handler sets the checked state of four tabs and the active
 * `VIPPayType`, so the tab handlers need `OnDisplay` to have run first. Reward buttons send fixed
 * server requests, and `Purchase` closes the window before it starts a platform payment.
 */
using App;
using App.Attributes;
using App.Vip;
using App.VipRecharge;
using App.Widgets.Radio;
using Game.Client;
using Ui;
using global::Controls;

namespace Ui.VipPay
{
	[Name("UIVIPPay")]
	internal class VipPayPanel : BaseWindow
	{
		private VipPanel vipPanel;

		public VipPayPanel()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
			// A new `VipPanel` is created on every display, so tab state does not carry over
			// between showings.
			this.DataContext = new VipPanel();
			this.vipPanel = (this.DataContext as VipPanel);
			this.EnterPay(null);
		}

		private void EnterVIP(RadioButton btn)
		{
			// The four flags follow the order VIP, Pay, gift bag, everyday welfare, which differs
			// from the order of the enum members.
			this.vipPanel.SetTabChecked(true, false, false, false);
			this.vipPanel.SetActiveTab(VipPayPanel.VIPPayType.VIP);
		}

		private void EnterPay(RadioButton btn)
		{
			this.vipPanel.SetTabChecked(false, true, false, false);
			this.vipPanel.SetActiveTab(VipPayPanel.VIPPayType.Pay);
		}

		private void EnterVIPGiftBag(RadioButton btn)
		{
			this.vipPanel.SetTabChecked(false, false, true, false);
			this.vipPanel.SetActiveTab(VipPayPanel.VIPPayType.VIPGiftBag);
		}

		private void EnterEverydayWelfare(RadioButton btn)
		{
			this.vipPanel.SetTabChecked(false, false, false, true);
			this.vipPanel.SetActiveTab(VipPayPanel.VIPPayType.EverydayWelfare);
		}

		private void ClickPay(StateButton btn)
		{
			this.vipPanel.SetTabChecked(false, true, false, false);
			this.vipPanel.SetActiveTab(VipPayPanel.VIPPayType.Pay);
		}

		private void VIPGetReward(StateButton btn)
		{
			object context = btn.DataContext;
			// Sends a fixed request code with -1 and leaves the panel's state unchanged.
			RequestSender.GetInstance().SendPairRequestL(6012, -1);
		}

		private void VIPOnlineGetReward(StateButton btn)
		{
			object context = btn.DataContext;
			RequestSender.GetInstance().SendPairRequestL(6013, -1);
		}

		private void Purchase(StateButton btn)
		{
			this.Release();
			RechargeItem rechargeItem = btn.DataContext as RechargeItem;
			// Expects the button's `DataContext` to be a `RechargeItem`; any other context yields
			// null here and the call throws. The record's `GetWidth()` value is passed as text.
			GameGlobals.GetInstance().GetPlatformManager().StartPayTask(rechargeItem.GetRecord().GetWidth().ToString());
		}

		private void Close(StateButton btn)
		{
			this.Release();
		}

		public enum VIPPayType
		{
			VIP,
			Pay,
			EverydayWelfare,
			VIPGiftBag
		}
	}
}
