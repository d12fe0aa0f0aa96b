/*
 * Window for answering applications to join the army. Each answer button reads the applicant id
 * that the view model took from the selected row and sends it with a code: 1 for agree, 0 for
 * ignore. Ignore-all first asks for confirmation and then sends id 0 with code 0. Observation
 * hands the selected id to the friends panel, opens the social window and closes this one.
 */
namespace App.Army.Apply
{
    using global::Controls;
    using App.Army.ApplyList;
    using App.Attributes;
    using ArmyViewModels;
    using FriendsUi;
    using Game.Client;
    using Game.MessageBox;
    using System;
    using global::Ui;

    [Name("TabArmyApply")]
    public class ArmyApplyTab : BaseWindow
    {
        /// <summary>
        /// Created on first use and then shared by every instance, since IgnoreAll is static and
        /// needs no window.
        /// </summary>
        private static Action cachedIgnoreAll;

        public ArmyApplyTab()
        {
            DataContext = new ArmyApplyViewModel();
        }

        private void ClickAgree(StateButton btn)
        {
            ArmyApplyViewModel model = DataContext as ArmyApplyViewModel;
            RequestSender.GetInstance().SendPairRequestQ(model.selectedArmyId, 1);
        }

        private void ClickAllIgnore(StateButton btn)
        {
            if (cachedIgnoreAll == null)
            {
                cachedIgnoreAll = new Action(IgnoreAll);
            }
            // Nothing is sent until OK is pressed, because the cancel callback is null.
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-huluesuoyoutishi"), MessageBox2.ButtonType.OKCancel, cachedIgnoreAll, null, null);
        }

        private void ClickIgnore(StateButton btn)
        {
            ArmyApplyViewModel model = DataContext as ArmyApplyViewModel;
            RequestSender.GetInstance().SendPairRequestQ(model.selectedArmyId, 0);
        }

        private void ClickObservation(StateButton btn)
        {
            ArmyApplyViewModel model = DataContext as ArmyApplyViewModel;
            FriendsPanel.SelectedUid = model.selectedArmyId;
            GameGlobals.GetInstance().GetGuiManager().OpenSocialAndWhisper();
            // PendingRoute is a static field, so the 3 set on the next line outlives this window
            // even though it has already been released.
            this.Release();
            ArmyViewModel.PendingRoute = 3;
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            base.backCollider.enabled = false;
        }

        /// <summary>
        /// Id 0 with code 0 is the ignore-all request, and it is also what a placeholder row's id
        /// would produce.
        /// </summary>
        private static void IgnoreAll()
        {
            RequestSender.GetInstance().SendPairRequestQ(0, 0);
        }
    }
}
