using App.Attributes;

namespace Game.ArmyMessage
{
    /// <summary>
    /// The message page of the army window. ArmyPage opens it, hides its header buttons and sets
    /// armyController; closing the page returns the army window to the page before it. It lists the army's events.
    /// </summary>
    [Name("TabArmyMessage")]
    public class ArmyMessageTab : global::Ui.BaseWindow
    {
        public ArmyPanels.ArmyPage armyController;

        public ArmyMessageTab()
        {
            DataContext = new ArmyMessageViewModel();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;
        }

        // Named by the page's markup.
        private void ClickCancel(global::Controls.StateButton btn)
        {
            Release();
            if (armyController != null)
            {
                armyController.BackToPrevState();
            }
        }
    }
}
