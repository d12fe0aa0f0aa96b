/*
 * Window for viewing another army. It creates an OtherArmyModel as its data context and offers
 * close, check, apply and return handlers. Check opens the selected member's player info and
 * closes both this window and the army list. Apply sends a join request for the stored army id and
 * disables the apply button.
 */
using global::Controls;
using App;
using App.Army.List;
using App.Attributes;
using App.OtherArmy.Models;
using ArmyViewModels;
using FriendsUi;
using Game.Client;
using Ui;

//军团成员的查看  

namespace App.OtherArmy
{
    /// <summary>
    /// 军团信息查看界面（成员列表，申请加入）
    /// </summary>
    [Name("TabOtherArmy")]
    public class OtherArmyPanel : BaseWindow
    {
        #region logic
        public OtherArmyPanel()
        {
            this.DataContext = new OtherArmyModel();
        }

        //关闭此界面
        void Close(StateButton btn)
        {
            Release();
        }

        void ClickCheck(StateButton btn)
        {
            OtherArmyModel ck = this.DataContext as OtherArmyModel;
            // Requires a selected member. The uid is passed to the friends panel through a static
            // field before the player info window opens.
            FriendsPanel.SelectedUid = ck.SelectedMember.uid;

            GameGlobals.GetInstance().GetGuiManager().OpenPlayerInfo();
            Release();
            CloseArmyList();
            ArmyViewModel.PendingRoute = 1;
        }

        void ClickApply(StateButton btn)
        {
            //军团加入请求
            object id = GameGlobals.GetInstance().GetUiManager().QueryValue("ArmyId:info");
            // Does nothing when no "ArmyId:info" value is stored.
            if (id == null)
                return;

            RequestSender.GetInstance().SendIdRequestM((int)id);

            OtherArmyModel ck = this.DataContext as OtherArmyModel;
            ck.DisableButton();
        }

        void ClickReturn(StateButton btn)
        {
            Release();
        }

        //关闭军团列表
        void CloseArmyList()
        {
            // The army list tab is released only if the GUI manager finds one.
            ArmyListTab jt = GameGlobals.GetInstance().GetGuiManager().FindComponent<ArmyListTab>();
            if(jt != null)
            {
                jt.Release();
            }
        }
        public override void OnDisplay()
        {
            base.OnDisplay();
        }
        #endregion
    }
}
