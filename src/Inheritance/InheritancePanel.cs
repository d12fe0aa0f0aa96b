/*
 * Drives the inheritance window. OnInit builds the view model and loads the event data into it.
 * The left and right buttons place the current partner into one of two sides, first clearing the
 * other side when it holds the same partner, so one partner never fills both. The inheritance
 * button sends a pair request with the left and right partner ids, asking for confirmation first
 * when the view model flags a warning.
 */
using global::Controls;
using App;
using App.Attributes;
using App.Localization;
using ArmyEvents;
using Game.Client;
using Game.MessageBox;
using Localization;
using Ui;
namespace Inheritance
{
    [Name("UIInheritance")]
    internal class InheritancePanel : BaseWindow
    {
        private InheritanceUi.InheritancePanel viewModel;
        private void Close(StateButton btn)
        {
            this.Release();
        }
        /// <summary>
        /// With a current item, it becomes the left item (both branches below do the same); with
        /// none, the left side is reset and emptied.
        /// </summary>
        private void ClickLeftButton(StateButton btn)
        {
            // When the right side already holds this partner, it is reset so the partner is not on
            // both sides.
            if (viewModel.CurrentItem != null && viewModel.RightItem != null && viewModel.CurrentItem.PartnerId == viewModel.RightItem.PartnerId)
            {
                viewModel.ResetSide(false);
                viewModel.RightItem = null;
            }
            if (viewModel.LeftItem == null && viewModel.CurrentItem != null)
            {
                viewModel.LeftItem = viewModel.CurrentItem;
                viewModel.UpdateSide(viewModel.CurrentItem, true);
                return;
            }
            if (viewModel.CurrentItem != null)
            {
                viewModel.LeftItem = viewModel.CurrentItem;
                viewModel.UpdateSide(viewModel.CurrentItem, true);
                return;
            }
            viewModel.ResetSide(true);
            viewModel.LeftItem = null;
        }
        /// <summary>
        /// Mirror of ClickLeftButton for the right side.
        /// </summary>
        private void ClickRightButton(StateButton btn)
        {
            if (viewModel.CurrentItem != null && viewModel.LeftItem != null && viewModel.CurrentItem.PartnerId == viewModel.LeftItem.PartnerId)
            {
                viewModel.ResetSide(true);
                viewModel.LeftItem = null;
            }
            if (viewModel.RightItem == null && viewModel.CurrentItem != null)
            {
                viewModel.RightItem = viewModel.CurrentItem;
                viewModel.UpdateSide(viewModel.CurrentItem, false);
                return;
            }
            if (viewModel.CurrentItem != null)
            {
                viewModel.RightItem = viewModel.CurrentItem;
                viewModel.UpdateSide(viewModel.CurrentItem, false);
                return;
            }
            viewModel.ResetSide(false);
            viewModel.RightItem = null;
        }
        private void ClickInheritance(StateButton btn)
        {
            TextLocalizer language = GameGlobals.Instance().GetDataManager().GetLocalizer();
            // Uses the partner ids of both sides, so LeftItem and RightItem are expected to be set
            // before this runs.
            if (!viewModel.ShowWarning)
            {
                RequestSender.GetInstance().SendPairRequestN(viewModel.LeftItem.PartnerId, viewModel.RightItem.PartnerId);
                return;
            }
            // The warning text fills the "Name" placeholder. The request is sent only from the
            // positive callback, so declining sends nothing.
            string content = LocaleHelper.FormatPlaceholders(language.Translate("chuancheng-shuxingyichu", false), new object[] { "Name", viewModel.WarningText });
            GameGlobals.Instance().GetGuiManager().OpenMessageBox(content, MessageBox2.ButtonType.PositiveNegativeButton, delegate
            {
                RequestSender.GetInstance().SendPairRequestN(viewModel.LeftItem.PartnerId, viewModel.RightItem.PartnerId);
            }, null, null);
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
        }

        public override void OnInit(ArmyEvent a)
        {
            base.OnInit(a);
            // The view model becomes the DataContext before LoadInheritance, so the event data
            // goes into the instance the window is bound to.
            this.DataContext = new InheritanceUi.InheritancePanel(this);
            this.viewModel = (this.DataContext as InheritanceUi.InheritancePanel);
            this.viewModel.LoadInheritance(a);
        }
    }
}
