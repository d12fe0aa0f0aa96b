/*
 * A shop exchange window. OnDisplay makes a fresh ExchangePage the data context, and ClickItem
 * makes the clicked cell the selected item and has the page refresh from it. Exchange then asks
 * the player to confirm. A cost has up to two slots on the selected item's CostInfo: an id from
 * GetValue3 or GetValue5 and a per-unit amount from GetValue4 or GetValue6. An id of 0 leaves that
 * slot out. If the exchanged item's stat 7 equals inputItemType, the player types an amount and
 * BuildCostText rebuilds the message from it; otherwise a plain OK/Cancel box confirms a single
 * unit.
 */
using System;
using App;
using App.Attributes;
using App.Gods;
using App.Localization;
using App.MessageBox;
using App.Tables.Lookup;
using App.Text2;
using App.Widgets.Radio;
using Client.Utilities;
using Exchange.Pages;
using Game.Client;
using Game.MessageBox;
using Ui;

namespace Shop.Exchange {
	[Name("UI_Exchange")]
	internal class ExchangeDialog: BaseWindow {
		/// <summary>
		/// Typed copy of the data context, set in OnDisplay; Exchange, BuildCostText and both
		/// confirm handlers read page.SelectedItem, so an item must have been selected first.
		/// </summary>
		private ExchangePage page;
		/// <summary>
		/// Compared with the exchanged item's stat 7 to choose the amount input box; the
		/// constructor sets it to 1.
		/// </summary>
		private int inputItemType;
		public override void OnDisplay() {
			base.OnDisplay();
			this.DataContext = new ExchangePage();
			this.page = this.DataContext as ExchangePage;
		}
		private void Close(global::Controls.StateButton btn) {
			this.Release();
		}
		/// <summary>
		/// Builds the one-unit cost text. Each nonzero id is named as an item when IsPartnerId is
		/// true, else by its wallet label, then followed by " X " and its per-unit amount. The two
		/// parts are joined with no separator: amounts 5 and 2 give "A X 5B X 2".
		/// </summary>
		private void Exchange(global::Controls.StateButton btn) {
			TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetLocalizer();
			LocalizedLookupTable itemTable = GameGlobals.GetInstance().GetDataManager().GetItemTable();
			string costText = "";
			int firstCost = this.page.SelectedItem.CostInfo.GetValue3();
			int secondCost = this.page.SelectedItem.CostInfo.GetValue5();
			if (firstCost != 0) {
				if (GameHelpers.IsPartnerId(firstCost)) {
					costText += GameHelpers.GetItemDisplayName(firstCost);
				} else {
					costText += GameHelpers.GetWalletLabel(firstCost, true);
				}
				costText = costText + " X " + this.page.SelectedItem.CostInfo.GetValue4();
			}
			if (secondCost != 0) {
				if (GameHelpers.IsPartnerId(secondCost)) {
					costText += GameHelpers.GetItemDisplayName(secondCost);
				} else {
					costText += GameHelpers.GetWalletLabel(secondCost, true);
				}
				costText = costText + " X " + this.page.SelectedItem.CostInfo.GetValue6();
			}
			// The item is looked up by CostInfo.itemId; the OK and Cancel labels in this branch
			// get the white colour prefix.
			if (itemTable.GetItem(this.page.SelectedItem.CostInfo.itemId).Record.GetStat7() == this.inputItemType) {
				Gui.GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
				string message = localizer.LocalizeFormat("shangdian-xiaohao", new object[] {"Name", costText, "ItemName", this.page.SelectedItem.DisplayName});
				string okText = ColorPalette.WhiteColor + localizer.Translate("btn-queding", false);
				string cancelText = ColorPalette.WhiteColor + localizer.Translate("renwu-quxiao", false);
				guiManager.OpenInputBox(MessageBoxModel.MessageType.Number, message, okText, cancelText, new Action<string>(this.OnConfirmAmount), null, new Func<string, string>(this.BuildCostText));
			} else {
				Gui.GuiManager guiManager2 = GameGlobals.GetInstance().GetGuiManager();
				string message = localizer.LocalizeFormat("shangdian-xiaohao", new object[] {"Name", costText, "ItemName", this.page.SelectedItem.DisplayName});
				// Without the amount box, OnConfirmSingle sends a fixed amount of 1.
				guiManager2.OpenMessageBox(message, MessageBox2.ButtonType.OKCancel, new Action(this.OnConfirmSingle), null, null);
			}
		}
		private void ClickItem(RadioButton btn) {
			// The as cast yields null for a DataContext that is not a CostItemCell; the update
			// calls that follow run after the new selection is stored.
			this.page.SelectedItem = btn.DataContext as CostItemCell;
			this.page.SetPanelVisibility(true, App2.GuiCore.Visibility.Visible);
			this.page.UpdateItemIndex();
			this.page.UpdateMaterialIcons();
			this.page.UpdateOwnCosts();
		}
		/// <summary>
		/// Rebuilds the confirmation message for the amount in text, multiplying each per-unit
		/// amount by it. With per-unit 5 and 2 and text "3" the cost part is "AX15,BX6"; with only
		/// the second slot set it is "BX6". Text that int.Parse rejects (empty, letters, out of int
		/// range) ends in the catch, which returns an empty string.
		/// </summary>
		private string BuildCostText(string text) {
			TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().GetLocalizer();
			string result = "";
			string firstName = "";
			string secondName = "";
			int firstCost = this.page.SelectedItem.CostInfo.GetValue3();
			int secondCost = this.page.SelectedItem.CostInfo.GetValue5();
			if (firstCost != 0) {
				if (GameHelpers.IsPartnerId(firstCost)) {
					firstName += GameHelpers.GetItemDisplayName(firstCost);
				} else {
					firstName += GameHelpers.GetWalletLabel(firstCost, true);
				}
			}
			if (secondCost != 0) {
				if (GameHelpers.IsPartnerId(secondCost)) {
					secondName += GameHelpers.GetItemDisplayName(secondCost);
				} else {
					secondName += GameHelpers.GetWalletLabel(secondCost, true);
				}
			}
			try {
				int amount = int.Parse(text);
				int firstTotal = this.page.SelectedItem.CostInfo.GetValue4() * amount;
				int secondTotal = this.page.SelectedItem.CostInfo.GetValue6() * amount;
				string costText = "";
				// Only these three combinations add text; with both ids 0 the cost part stays
				// empty.
				if (firstCost != 0 && secondCost != 0) {
					costText = costText + firstName + "X" + firstTotal + "," + secondName + "X" + secondTotal;
				}
				if (firstCost == 0 && secondCost != 0) {
					costText = costText + secondName + "X" + secondTotal;
				}
				if (firstCost != 0 && secondCost == 0) {
					costText = costText + firstName + "X" + firstTotal;
				}
				result += localizer.LocalizeFormat("shangdian-xiaohao", new object[] {"Name", costText, "ItemName", this.page.SelectedItem.DisplayName});
				return result;
			} catch (Exception) {
				return "";
			}
		}
		public ExchangeDialog(): base() {
			this.inputItemType = 1;
		}
		private void OnConfirmAmount(string text) {
			int itemId = this.page.SelectedItem.ItemId;
			int amount = 1;
			try {
				// If parsing or sending throws, the catch swallows it and the request is dropped.
				amount = int.Parse(text);
				// Arguments in order: the net manager's result code, the selected item id, the
				// page's shop item id and the amount; OnConfirmSingle uses the same order with 1.
				RequestSender.GetInstance().SendQuadOptionalRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(), itemId, this.page.ShopItemId, amount);
			} catch (Exception) {
			}
		}
		private void OnConfirmSingle() {
			int itemId = this.page.SelectedItem.ItemId;
			RequestSender.GetInstance().SendQuadOptionalRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(), itemId, this.page.ShopItemId, 1);
		}
	}
}
