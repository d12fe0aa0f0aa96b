/*
 * Runs the limited shop window. On display it creates a LimitBuyPanel as its DataContext and keeps
 * a typed reference for the click handlers. Clicking an item sets panel.selectedRecord, which
 * ClickBuy and ConfirmBuy then read, so an item must be picked before buying.
 */
using System;
using App;
using App.Attributes;
using App.Gods;
using App.Localization;
using App.Widgets.Radio;
using Client.Utilities;
using Game.Client;
using Game.MessageBox;
using Localization;
using ShopLimit;
using Ui;

namespace App.Shops
{
	[Name("UILimitShop")]
	internal class LimitShopView : BaseWindow
	{
		private LimitBuyPanel panel;

		public bool isPurchased;

		private void Close(global::Controls.StateButton btn)
		{
			this.Release();
		}

		public override void OnDisplay()
		{
			base.OnDisplay();
			DataContext = new LimitBuyPanel(this);
			panel = DataContext as LimitBuyPanel;
		}

		private void ClickBuy(global::Controls.StateButton btn)
		{
			// After ConfirmBuy sets isPurchased, later buy clicks open no prompt.
			if (!this.isPurchased)
			{
				TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
				string text = GameHelpers.GetWalletText((x.Game.WalletType)this.panel.selectedRecord.CostInfo.GetValue3(), true);
				int num = this.panel.selectedRecord.CostInfo.GetValue4();
				string text2 = num.ToString();
				string text3 = this.panel.selectedRecord.DisplayName;
				// The prompt fills placeholders from name and value pairs: the currency text
				// joined with "x" and the price, then the item's display name.
				string text4 = LocaleHelper.FormatPlaceholders(localizer.Localize("goumai-querengoumai"), new object[]
				{
					"huobi",
					text + "x" + text2,
					"Name x count",
					text3
				});
				Gui.GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
				string msg = text4;
				guiManager.OpenMessageBox(msg, MessageBox2.ButtonType.ConfirmCancel, new Action(this.ConfirmBuy), null, null);
			}
		}

		private void ClickRefresh(global::Controls.StateButton btn)
		{
			// Refresh sends the session id and this panel's shopId.
			RequestSender.GetInstance().SendPairRequestH(GameGlobals.GetInstance().GetNetManager().GetSessionId(), this.panel.shopId);
		}

		private void ClickItem(RadioButton btn)
		{
			this.panel.selectedRecord = (btn.DataContext as CostItemCell);
			this.panel.SetItemIndex(this.panel.selectedRecord.ItemId);
			// The panel is given the picked ItemId, its buyCount and the cell's Quantity.
			this.panel.UpdateLightLimit(this.panel.buyCount, this.panel.selectedRecord.Quantity);
		}

		private void ConfirmBuy()
		{
			// Sends the session id, the item, the shop and 1, then marks the purchase so that
			// ClickBuy stops prompting.
			RequestSender.GetInstance().SendQuadOptionalRequest(GameGlobals.GetInstance().GetNetManager().GetSessionId(), this.panel.selectedRecord.ItemId, this.panel.shopId, 1);
			this.isPurchased = true;
		}
	}
}
