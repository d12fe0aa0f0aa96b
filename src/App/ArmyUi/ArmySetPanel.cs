/*
 * Tab window for editing army settings over an ArmyBaseModel. Save sends the model's QQ,
 * description and notice fields in one request. Both Save and Cancel release the window and return
 * ParentPage to its previous state, so ParentPage must be set before either button is clicked.
 */
using global::Controls;
using App.ArmyBase;
using App.Attributes;
using ArmyPanels;
using Game.Client;
using Ui;

namespace App.ArmyUi
{
    [Name("TabArmySet")]
    public class ArmySetPanel : BaseWindow
    {
        public ArmyPage ParentPage;

        #region logic
        public ArmySetPanel()
        {
            this.DataContext = new ArmyBaseModel();
           
        }

        void ClickCancel(StateButton btn)
        {
            Release();
            ParentPage.BackToPrevState();
        }
        void ClickSave(StateButton btn)
        {
            Release();
            ArmyBaseModel ck = this.DataContext as ArmyBaseModel;

            //告知服务端 UI本地变化
            RequestSender.GetInstance().SendTwoStringRequest(ck.QqNumber, ck.Description, ck.Notice);
            ParentPage.BackToPrevState();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;

        }
        #endregion
    }
}
