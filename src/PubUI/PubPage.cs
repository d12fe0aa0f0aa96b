/*
 * Runs the tavern window. It builds a PubViewModel in its constructor and releases the window on
 * the close button. On the order button it asks the player to confirm the price of the next order
 * before sending the order request.
 */
namespace PubUI
{
    using global::Controls;
    using App;
    using App.Attributes;
    using Game.Client;
    using PubViewModels;
    using Ui;
    using SpendingTips;
    using System;
    using UnityEngine;

    /// <summary>
    /// 酒馆界面(UIPub)
    /// </summary>
    [Name("UIPub")]
    internal class PubPage : BaseWindow
    {
        #region 属性、字段
        public Action OrderCompleted;

        private PubViewModel viewModel;
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public PubPage()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            // The view model is created here, so its info request goes out as soon as the page is
            // constructed.
            this.DataContext = new PubViewModel();
            this.viewModel = this.DataContext as PubViewModel;
        }
        #endregion

        #region 方法
        private void Close(StateButton btn)
        {
            this.Release();
        }

        private void ClickOrder(StateButton btn)
        {
            // The price entry is one past the selected item's Extra, capped at the vlt() table
            // count: Extra 2 gives 3, and Extra 9 with 5 entries gives 5.
            int num = GameGlobals.GetInstance().GetLocalPlayerState().Pets.GetSelectedItem().Extra + 1;
            if (num > GameGlobals.GetInstance().GetDataManager().vlt().Count)
            {
                num = GameGlobals.GetInstance().GetDataManager().vlt().Count;
            }

            // SendOrder is passed as the confirm callback, together with the rmb price of the
            // chosen vlt() entry.
            GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(ActivityConfig.pro,
                GameGlobals.GetInstance().GetDataManager().vlt().GetItem(num).Value.rmb, SendOrder);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay();
        }
        #endregion

        #region 补丁方法

        private static void SendOrder()
        {
            RequestSender.GetInstance().SendNoArgRequestAA();
        }
        #endregion
    }
}
