/*
 * Window for the secret shop. It is opened with a BuyResultMessage: OnInit passes it to the view
 * model to set the refresh cost and load the items and purchase records, then broadcasts
 * ArmyBoxDestroy. Purchase builds a confirmation text from the selected material's currencies,
 * price, name and count. Once the player confirms, it sends a request with the item id and the
 * shop item id. Refresh shows the refresh cost, and its confirm action sends a request with the
 * shop item id.
 */
using System;
using App;
using App.Attributes;
using App.Events;
using App.Localization;
using App.Tables.Lookup;
using App.Text2;
using ArmyEvents;
using Client.Utilities;
using Game.Client;
using Game.MessageBox;
using Localization;
using Messages;
using Npc.Shop;
using ShopMessages2;
using Ui;
using global::Controls;

namespace Npc.Businessman
{
    [Name("UI_MysteriousBusinessman")]
    internal class BusinessmanScreen : BaseWindow
    {
        /// <summary>
        /// Holds the DataContext typed as BusinessmanViewModel.
        /// </summary>
        private BusinessmanViewModel viewModel;

        public BusinessmanScreen()
        {
            DataContext = new BusinessmanViewModel();
            viewModel = DataContext as BusinessmanViewModel;
        }

        public override void OnInit(ArmyEvent msg)
        {
            base.OnInit(msg);
            BuyResultMessage result = msg as BuyResultMessage;
            viewModel.ApplyShopState(result);
            viewModel.LoadShopItems(result.Data);
            EventBus.BroadcastEmpty(MessageKeys.ArmyBoxDestroy);
        }

        private void Close(StateButton btn)
        {
            Release();
        }

        private void Purchase(StateButton btn)
        {
            TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            LocalizedLookupTable itemTable = GameGlobals.GetInstance().GetDataManager().Item();
            string message = null;
            string walletText = null;
            // Both currencies are listed, separated by a comma, when both are set; otherwise the
            // one that is set is listed. With neither, walletText stays null and the message box
            // gets a null message.
            if (viewModel.SelectedMaterial.PrimaryWallet != 0 && viewModel.SelectedMaterial.SecondaryWallet != 0)
            {
                walletText = GameHelpers.GetWalletText((x.Game.WalletType)viewModel.SelectedMaterial.PrimaryWallet, true) + "," + GameHelpers.GetWalletText((x.Game.WalletType)viewModel.SelectedMaterial.SecondaryWallet, true);
            }
            else if (viewModel.SelectedMaterial.PrimaryWallet != 0)
            {
                walletText = GameHelpers.GetWalletText((x.Game.WalletType)viewModel.SelectedMaterial.PrimaryWallet, true);
            }
            else if (viewModel.SelectedMaterial.SecondaryWallet != 0)
            {
                walletText = GameHelpers.GetWalletText((x.Game.WalletType)viewModel.SelectedMaterial.SecondaryWallet, true);
            }
            if (walletText != null)
            {
                // The name is prefixed with the colour GetLevelColor picks for the item's
                // GetStat12 value, then followed by x and OwnedCount, so a count of 1 ends in x1.
                string itemText = ColorPalette.GetLevelColor(itemTable.GetItem(viewModel.SelectedMaterial.ItemId).Value.GetStat12()) + viewModel.SelectedMaterial.ItemName + "x" + viewModel.SelectedMaterial.OwnedCount;
                // The array alternates placeholder and replacement: one placeholder takes the
                // wallet text plus x and Price, the other takes the item text.
                message = LocaleHelper.FormatPlaceholders(localizer.Localize("goumai-querengoumai"), new string[] { "huobi", walletText + "x" + viewModel.SelectedMaterial.Price, "Name x count", itemText });
            }
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(message, MessageBox2.ButtonType.OKCancel, new Action(OnPurchaseConfirmed), null, null);
        }

        private void Refresh(StateButton btn)
        {
            GameHelpers.FindShopItem(GameDefinitions.GameConstants2.ShopType.SHOP_SECRET, BusinessmanViewModel.ShopIdValue);
            // RefreshCost was set by ApplyShopState from the latest BuyResultMessage, and
            // OnRefreshConfirmed is passed as the confirm action.
            GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(SpendingTips.ActivityConfig.prb, (DataContext as BusinessmanViewModel).RefreshCost, new Action(OnRefreshConfirmed));
        }

        private void OnPurchaseConfirmed()
        {
            int itemId = viewModel.SelectedMaterial.ItemId;
            // Uses the ShopItemId that LoadShopItems read from the secret shop entry.
            RequestSender.GetInstance().SendQuadOptionalRequest(GameGlobals.GetInstance().GetNetManager().GetResultCode(), itemId, viewModel.ShopItemId, 1);
        }

        private void OnRefreshConfirmed()
        {
            RequestSender.GetInstance().SendPairRequestI(GameGlobals.GetInstance().GetNetManager().GetResultCode(), viewModel.ShopItemId);
        }
    }
}
