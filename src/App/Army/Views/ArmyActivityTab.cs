/*
 * Window showing the army activity list. A row's join button runs that row's activity through the
 * local player state and then closes the window.
 */
namespace App.Army.Views
{
    using global::Controls;
    using App.Army.Info;
    using App.Army.UnlockItems;
    using App.Attributes;
    using global::Ui;

    [Name("TabArmyActivity")]
    public class ArmyActivityTab : BaseWindow
    {
        public ArmyActivityTab()
        {
            DataContext = new ArmyInfoPanel();
        }

        private void ClickJoin(StateButton btn)
        {
            // The clicked button's own DataContext is its row, so the id comes from the clicked
            // row rather than from a list selection.
            ArmyUnlockItem item = btn.DataContext as ArmyUnlockItem;
            GameGlobals.GetInstance().GetLocalPlayerState().Activities.ExecuteActivity(item.armyId);
            this.Release();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            base.backCollider.enabled = false;
        }
    }
}
