using System;
using global::Controls;
using App;
using App.Attributes;
using App.Events;
using Game.Client;
using Game.MessageBox;
using SoulBinding;
using Ui;
namespace SoulBinding
{
	/// <summary>
	/// 灵魂互动页签
	/// </summary>
    [Name("TabInteractionSoul")]
    public class InteractionTab : BaseWindow
	{
        //定义数据上下文
        private ServantPanel xUIInventoryTabInteractionSoulDC;
		public InteractionTab()
			: base()
		{
			DataContext = new ServantPanel();
			xUIInventoryTabInteractionSoulDC = (ServantPanel)DataContext;
		}
        public void ClickLash(StateButton btn)
        {
            ServantPanel.hasPendingAction = true;
            xUIInventoryTabInteractionSoulDC.actionPending = true;
			RequestSender.GetInstance().SendIdRequestT(xUIInventoryTabInteractionSoulDC.SelectedServantId);
			//判断性别
			if(xUIInventoryTabInteractionSoulDC.SelectedGender == 0)
			{
				ServantPanel.pendingActionCode = 5;
			}else{
				ServantPanel.pendingActionCode = 6;
			}
        }
        public void ClickRelease(StateButton btn)
        {
            xUIInventoryTabInteractionSoulDC.actionPending = true;
			RequestSender.GetInstance().SendIdRequestV(xUIInventoryTabInteractionSoulDC.SelectedServantId);
        }

		//点击临时逃跑
		public void ClickEscape(StateButton btn)
		{
			GameGlobals.GetInstance().GetDataManager().MultiLanguage();
			if(GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.RMB)>50)
			{
				GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(SpendingTips.ActivityConfig.prh, 50,()=>{
					RequestSender.GetInstance().SendNoArgRequestO();
				});
			}else{
				GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetDataManager().FailTip().GetItem(-2048).Value.des, MessageBox2.ButtonType.OK, ()=>{
				}, null, null);
			}
		}

        public void ClickPlease(StateButton btn)
        {
            ServantPanel.hasPendingAction = true;
			RequestSender.GetInstance().SendNoArgRequestP();
			//判断性别
			if(xUIInventoryTabInteractionSoulDC.SelectedGender == 0)
			{
				ServantPanel.pendingActionCode = 7;
			}else{
				ServantPanel.pendingActionCode = 8;
			}
        }
        public void ClickResistance(StateButton btn)
        {
			RequestSender.GetInstance().SendNoArgRequestQ();
            Release();
            CloseItempTips();
			App.Events.EventSubscription sub = EventBus.Subscribe(Messages.MessageKeys.BattleEnd);
			sub.Handler = (ArmyEvents.ArmyEvent args) => {
				ServantPanel.hasPendingAction = true;
				GameGlobals.GetInstance().GetGuiManager().OpenSoul();
				//判断性别
				if(xUIInventoryTabInteractionSoulDC.SelectedGender == 0)
				{
					ServantPanel.pendingActionCode = 9;
				}else{
					ServantPanel.pendingActionCode = 10;
				}
				sub.Unsubscribe();
			};
		}

        public void ClickRun(StateButton btn)
        {
			RequestSender.GetInstance().SendNoArgRequestR();
        }
        /// <summary>
        /// 关闭物品tips
        /// </summary>
        void CloseItempTips()
        {
            SoulPages.SoulPage store = GameGlobals.GetInstance().GetGuiManager().GetPopup<SoulPages.SoulPage>();
            if (store != null)
            {
				store.Release();
            }
        }
		public override void OnDisplay()
		{
			base.OnDisplay();
			backCollider.enabled = false;
			xUIInventoryTabInteractionSoulDC.RefreshServantList();
		}

    }
}
