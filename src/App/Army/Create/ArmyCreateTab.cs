/*
 * Window for founding an army. Create checks the name held by the view model for valid form and
 * for sensitive words, and sends it to the server only when both checks pass; otherwise it shows a
 * naming notice. The view model, given this window, releases it after the creation reply.
 */
namespace App.Army.Create
{
    using global::Controls;
    using App.Army.CreateForm;
    using App.Attributes;
    using Client.Utilities;
    using Game.Client;
    using Game.MessageBox;
    using global::Ui;

    [Name("TabArmyCreate")]
    public class ArmyCreateTab : BaseWindow
    {
        public ArmyCreateTab()
        {
            // Passes itself so the view model can release the window when the army player message
            // arrives.
            DataContext = new ArmyCreateViewModel(this);
        }

        private void Close(StateButton btn)
        {
            this.Release();
        }

        private void ClickCreate(StateButton btn)
        {
            ArmyCreateViewModel model = DataContext as ArmyCreateViewModel;
            // Both checks must pass. Any failure shows the same notice without saying which check
            // failed.
            if (GameHelpers.IsValidName(model.armyName) && GameGlobals.GetInstance().GetDataManager().SensitiveWord().HasNoReplacementKeys(model.armyName))
            {
                RequestSender.GetInstance().SendStringRequestC(model.armyName);
            }
            else
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("xitongtishi-qiming"), MessageBox2.ButtonType.OK, null, null, null);
            }
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            base.backCollider.enabled = false;
        }
    }
}
