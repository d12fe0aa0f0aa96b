/*
 * Handles the partner warehouse window's buttons over a PartnerWarehouseViewModel set as its data
 * context. The buttons close the window, buy more capacity behind a confirmation box, and send a
 * request to move the selected partner. OnDisplay hides the action button, and the view model
 * shows it again once a partner is selected.
 */
namespace App.Partner.Warehouse
{
	[global::App.Attributes.Name("UIPartnerWarehouse")]
	internal class PartnerWarehouseWindow : global::Ui.BaseWindow
	{
		private global::App.Player.Profile.PlayerProfile2 activePartner;

		private static global::System.Action buyCapacityAction;

		public PartnerWarehouseWindow()
		{
            this.DataContext = new global::App.Partner.WarehouseViewModels.PartnerWarehouseViewModel();
		}

		private void Close(global::Controls.StateButton btn)
		{
			this.Release();
		}

		private void BugCapacity(global::Controls.StateButton btn)
		{
			 // The tier requested is one past the expansions already bought. With a base of 10 and
			 // a capacity of 12, extra is 2 and tier 3 is looked up. A null result shows nothing.
			 int extra = global::App.GameGlobals.GetInstance().GetLocalPlayerState().WarehouseCapacity - global::GameConstants.GameConstants2.BaseWarehouseCapacity;
            global::ItemWrappers.ItemRef<global::Data.Purchases.PurchaseData> purchase = global::App.GameGlobals.GetInstance().GetDataManager().GetWarehouseExpansions().GetItem((extra + 1));
            if (purchase != null)
            {
                global::Gui.GuiManager gui = global::App.GameGlobals.GetInstance().GetGuiManager();
                string message = global::App.GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("xiaofeitishi-huobancangku", new object[] { "rmb", purchase.Value.rmb });
                // The confirm delegate is created once and cached in a static field, so every
                // window reuses the same Action.
                if (PartnerWarehouseWindow.buyCapacityAction == null)
				{
					PartnerWarehouseWindow.buyCapacityAction = new global::System.Action(PartnerWarehouseWindow.OnBuyCapacityConfirmed);
				}
				gui.OpenMessageBox(message, global::Game.MessageBox.MessageBox2.ButtonType.OKCancel, PartnerWarehouseWindow.buyCapacityAction, null, null);
            }

		}

		private void Active(global::Controls.StateButton btn)
		{
			this.activePartner = ((global::App.Partner.WarehouseViewModels.PartnerWarehouseViewModel)this.DataContext).SelectedPartner;
            // Sends the partner id with a flag that is true when its energy is 0, the same test
            // ApplySelection uses to pick the button text.
            global::Game.Client.RequestSender.GetInstance().SendBoolStateRequest(this.activePartner.partnerId, this.activePartner.GetEnergy() == 0);
		}

		public override void OnDisplay()
		{
			 base.OnDisplay();
            ((global::App.Partner.WarehouseViewModels.PartnerWarehouseViewModel)this.DataContext).HideShowButton();
		}

		private static void OnBuyCapacityConfirmed()
		{
			global::Game.Client.RequestSender.GetInstance().SendStateOnlyRequestG();
		}
	}
}
