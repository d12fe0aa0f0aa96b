/*
 * Runs the normal shop window. After loading its markup it finds the three tab radio buttons, and
 * on display it creates a NormalShopViewModel that holds the item list, the selection and the tab
 * state. Tab clicks forward to the view model's SwitchTab. The buy button opens a confirmation
 * box, and each confirmation sends either a buy-back request or a shop purchase request built from
 * the view model's selected record.
 */
using System;
using System.Collections;
using App;
using App.Attributes;
using App.Localization;
using App.Widgets.Radio;
using Client.Utilities;
using Game.Client;
using Game.MessageBox;
using Localization;
using Logging;
using ShopViewModels;
using Ui;
using UiMarkup;
using x.Game;
using Controls;

namespace ShopUI
{
    [Name("UINormalShop")]
    class NormalShopPanel : BaseWindow
    {
        #region 控件绑定变量声明

        public RadioButton EquipTab;

        public RadioButton OtherTab;

        public RadioButton BuyBackTab;

        #endregion

        NormalShopViewModel viewModel = null;
        /// <summary>
        /// Selects which list the view model shows; the view model's SwitchTab handles each value.
        /// </summary>
        public enum TabType
        {
            Equip,
            Other,
            BuyBack
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            // Drains the base generator, yielding one unit of loader work per step, before looking
            // up the tabs.
            IEnumerator baseEnumerator = base.DoGenerateGameObjects();
            while (baseEnumerator.MoveNext())
            {
                yield return MarkupLoader.AddWork(1);
            }

            // The tab fields must be assigned before OnDisplay, because the view model's
            // constructor sets these buttons' Checked state.
            EquipTab = FindChildElement("EquipTab") as RadioButton;

            OtherTab = FindChildElement("OtherTab") as RadioButton;

            BuyBackTab = FindChildElement("BuyBackTab") as RadioButton;
        }

        /// <summary>
        /// 窗体显示时调用
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay();
            
            //初始化数据上下文
            DataContext = new NormalShopViewModel(this);
            viewModel = DataContext as NormalShopViewModel;
        }

        /// <summary>
        /// 关闭按钮单击事件
        /// </summary>
        /// <param name="btn"></param>
        void Close(StateButton btn)
        {
            Release();
        }

        /// <summary>
        /// 购买按钮单击事件
        /// </summary>
        /// <param name="btn"></param>
        void ClickBuy(StateButton btn)
        {
            TextLocalizer util = GameGlobals.GetInstance().GetCurrentUserData();
            
            // In the buy-back tab the price is UnitCost times Quantity in the MONEY wallet, so a
            // unit cost of 50 with quantity 3 shows x150. Confirming sends the record's Tier.
            if(viewModel.tabType == TabType.BuyBack)
            {
                String text = GameHelpers.GetWalletText(WalletType.MONEY, true);
                DebugLog.LogError(viewModel.selectedRecord.DisplayName + " ::: " + viewModel.selectedRecord.ItemId);
                string tempStr = LocaleHelper.FormatPlaceholders(util.Localize("goumai-querengoumai"), new string[] { "huobi"
                    , text + "x" + (viewModel.selectedRecord.UnitCost * viewModel.selectedRecord.Quantity).ToString(), "Name x count", viewModel.selectedRecord.DisplayName });

                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
                     tempStr
                        , MessageBox2.ButtonType.BT_OkCancel, delegate ()
                        {
                            RequestSender.GetInstance().SendPairRequestG(GameGlobals.GetInstance().GetNetManager().GetPlayerId(), viewModel.selectedRecord.Tier);
                        }, null, null);
                return;
            }

            //通过物品的 price wallettype 表里的类型  转 x.wallet
            string tempStr1 = GameHelpers.GetWalletText((WalletType)viewModel.selectedRecord.CostInfo.GetValue3(), true);
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
               LocaleHelper.FormatPlaceholders(util.Localize("goumai-querengoumai"), new string[] { "huobi"
                    , tempStr1 + "x" + viewModel.selectedRecord.CostInfo.GetValue4().ToString(), "Name x count", viewModel.selectedRecord.DisplayName })
                    , MessageBox2.ButtonType.BT_OkCancel, delegate ()
                    {
                        RequestSender.GetInstance().SendQuadOptionalRequest(GameGlobals.GetInstance().GetNetManager().GetPlayerId(), viewModel.selectedRecord.ItemId, viewModel.shopId, 1);
                    }, null, null);
        }

        /// <summary>
        /// 装备标签页按下
        /// </summary>
        /// <param name="btn"></param>
        void ClickEquipTab(RadioButton btn)
        {
            // After the switch the buy-back empty-state element is hidden.
            viewModel.SwitchTab(TabType.Equip);
            viewModel.HideBuyButton();
        }

        /// <summary>
        /// 物品标签页按下
        /// </summary>
        /// <param name="btn"></param>
        void ClickOtherTab(RadioButton btn)
        {
            viewModel.SwitchTab(TabType.Other);
        }

        /// <summary>
        /// 回购标签页按下
        /// </summary>
        /// <param name="btn"></param>
        void ClickBuyBackTab(RadioButton btn)
        {
            viewModel.SwitchTab(TabType.BuyBack);
        }
    }
}
