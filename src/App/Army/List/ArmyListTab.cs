/*
 * Window listing armies. Apply sends the selected army's id to the server. Check stores that id in
 * the UI manager under "ArmyId:info" and then opens the other-army tab.
 */
namespace App.Army.List
{
    using global::Controls;
    using App.Attributes;
    using ArmyPanel;
    using Game.Client;
    using global::Ui;

    [Name("TabArmyList")]
    public class ArmyListTab : BaseWindow
    {
        public ArmyListTab()
        {
            DataContext = new ArmyListViewModel();
        }

        private void ClickApply(StateButton btn)
        {
            // The id is read from the view model at click time.
            RequestSender.GetInstance().SendIdRequestM((DataContext as ArmyListViewModel).GetSelectedId());
        }

        private void ClickCheck(StateButton btn)
        {
            GameGlobals.GetInstance().GetUiManager().SetValue("ArmyId:info", (DataContext as ArmyListViewModel).GetSelectedId());
            GameGlobals.GetInstance().GetGuiManager().OpenTabOtherArmy();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            base.backCollider.enabled = false;
        }
    }
}
