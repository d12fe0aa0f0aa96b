/*
 * A treasure-draw popup. Its buttons send draw requests and record the chosen draw in
 * Model.drawMode, which the reward screen's LongGongRewardModel later reads through
 * TreasureDrawPanel.UiRoot. Paid draws first compare the RMB wallet balance with the rmb cost in
 * rows 1, 2 and 3 of the draw cost table. With enough balance, the matching button is disabled and
 * the request is sent. With too little, a message box opens whose callbacks only refresh the
 * ten-draw buttons. Closing releases both this window and ParentPage.
 */
using System;
using System.Collections;
using UnityEngine;
using App.Attributes;
using Game.Client;
using Game.MessageBox;
using TreasureDraw;
using Ui;

namespace App.Treasure
{
    /// <summary>
    /// 点击按钮后弹出来的UI界面
    /// </summary>
    [NameAttribute("UITreasure")]
    public class TreasurePage : BaseWindow
    {
        public TreasureDrawPanel Model;
        public Action OnClosed;
        /// <summary>
        /// Starts as a fresh BaseWindow, so the null check in OnDestroy matters only if a caller
        /// assigns null.
        /// </summary>
        public BaseWindow ParentPage = new BaseWindow();

        public TreasurePage()
        {
            Model = new TreasureDrawPanel(this);
            DataContext = Model;         
        }

        //关闭事件
        public void Close(global::Controls.StateButton btn)
        {
            Release();
            ParentPage.Release();
        }

        //单抽
        public void ClickReceive(global::Controls.StateButton btn)
        {
            // Sends the VIP countdown flag as the first argument, with no balance check, and sets
            // drawMode 1, which the reward screen turns into 500.
            RequestSender.GetInstance().SendBoolBoolIntRequest(Model.vipCountdownRunning, false, 1);
            Model.drawMode = 1;
        }

        //10
        public void ClickReceive2(global::Controls.StateButton btn)
        {
            // OnClosed fires at most once, because it is cleared after the call.
            if (OnClosed != null)
            {
                OnClosed();
                OnClosed = null;
            }

            Model.DestroyBubbles();

            // While the refresh countdown runs, this draw costs row 1 of the cost table. Otherwise
            // it is sent with true as the first argument and no balance check.
            if (Model.refreshCountdownRunning)
            {
                int rmb = GameGlobals.GetInstance().GetDataManager().GetDrawCostTable().GetItem(1).itemBase.rmb;

                if (GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.RMB) >= rmb)
                {
                    Model.SetButtonEnabled(false, 1);
                    RequestSender.GetInstance().SendBoolBoolIntRequest(false, false, 2);
                }
                else
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("tongyongtishi-yuanbaobuzu", new object[] { "rmb", rmb }), MessageBox2.ButtonType.OK, () => OnReceive2AlertCallback2(), null, () => OnReceive2AlertYuanBao2());
                }
                // Set whether or not the balance was enough, so after a refused draw drawMode is
                // still 2.
                Model.drawMode = 2;
            }
            else
            {
                Model.SetButtonEnabled(false, 1);
                RequestSender.GetInstance().SendBoolBoolIntRequest(true, false, 2);
                Model.drawMode = 2;
            }
        }

        private void OnReceive2AlertCallback2()
        {
            Model.UpdateTenDrawButtons();
        }

        private void OnReceive2AlertYuanBao2()
        {
            Model.UpdateTenDrawButtons();
        }

        public void ClickBtn(global::Controls.StateButton btn)
        {
            var model = btn.DataContext as ItemBriefs.ItemBrief;
            string tip = model.ItemSource;
            if (!string.IsNullOrEmpty(tip))
            {
                var point = Client.Utilities.GameHelpers.GetUiScaledPosition(btn.GameObject);
                // The tooltip is placed 60 units to the right of the button, with its y coordinate
                // negated.
                GameGlobals.GetInstance().GetGuiManager().ShowTooltip("StringTip", new App.Text.TextView(tip), new Vector3(point.x + 60, -point.y, point.z));
            }
        }

        //活动规则
        public void ClickWeek(global::Controls.StateButton btn)
        {
            string tip = Model.itemDescription;
            if (!string.IsNullOrEmpty(tip))
            {
                var point = Client.Utilities.GameHelpers.GetUiScaledPosition(btn.GameObject);
                GameGlobals.GetInstance().GetGuiManager().ShowTooltip("StringTip", new App.Text.TextView(tip), new Vector3(point.x + 60, -point.y, point.z));
            }
        }

        //10x
        public void ClickReceive2Ten(global::Controls.StateButton btn)
        {
            Model.DestroyBubbles();

            // Uses cost row 2 and sends true as the second argument; drawMode 3 is set even when
            // the balance falls short.
            int rmb = GameGlobals.GetInstance().GetDataManager().GetDrawCostTable().GetItem(2).itemBase.rmb;
            if (GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.RMB) >= rmb)
            {
                Model.SetButtonEnabled(false, 2);
                RequestSender.GetInstance().SendBoolBoolIntRequest(false, true, 2);
            }
            else
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("tongyongtishi-yuanbaobuzu", new object[] { "rmb", rmb }), MessageBox2.ButtonType.OK, () => OnReceive2AlertCallback2(), null, () => OnReceive2AlertYuanBao2());
            }
            Model.drawMode = 3;
        }

        //100单抽
        public void ClickReceive3(global::Controls.StateButton btn)
        {
            Model.DestroyBubbles();

            // Uses cost row 3 and passes 3 as the last argument, then sets drawMode 4. The reward
            // screen maps both 3 and 4 to 2000.
            int rmb = GameGlobals.GetInstance().GetDataManager().GetDrawCostTable().GetItem(3).itemBase.rmb;
            if (GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.RMB) >= rmb)
            {
                Model.SetButtonEnabled(false, 3);
                RequestSender.GetInstance().SendBoolBoolIntRequest(false, false, 3);
            }
            else
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("tongyongtishi-yuanbaobuzu", new object[] { "rmb", rmb }), MessageBox2.ButtonType.OK, () => OnReceive3AlertCallback(), null, () => OnReceive3AlertYuanBao());
            }
            Model.drawMode = 4;
        }

        public void ClickOK(global::Controls.StateButton btn)
        {
            Model.UpdateTenDrawButtons();
        }

        private void OnReceive3AlertCallback()
        {
            Model.UpdateTenDrawButtons();
        }

        private void OnReceive3AlertYuanBao()
        {
            Model.UpdateTenDrawButtons();
        }

        #region override

        public override void OnDisplay()
        {
            base.OnDisplay();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // After the base teardown, releases the parent first and then this window.
            if (ParentPage != null)
            {
                ParentPage.Release();
            }
            Release();
        }
        #endregion

        #region provider

        public override IEnumerator DoGenerateGameObjects()
        {
            // Runs the base generator to its end but yields MarkupLoader.AddWork(1) in place of
            // each value the base produces; the base's own values are dropped.
            IEnumerator inner = base.DoGenerateGameObjects();
            while (inner.MoveNext())
            {
                yield return UiMarkup.MarkupLoader.AddWork(1);
            }
        }

        #endregion

        #region arrange

        public override void ArrangeOverride(App.Layout.ArrangeRect a)
        {
            base.ArrangeOverride(a);
        }
        #endregion
    }
}
