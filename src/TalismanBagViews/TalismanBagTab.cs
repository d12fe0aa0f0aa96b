/*
 * Provides the talisman bag tab window. It creates a TalismanBagModel as its data context, loads
 * roles each time it is displayed, and turns button clicks into server requests for the model's
 * SelectedItem, identified by its Rank. Splitting is refused with a tip for slot selections, and
 * it asks for confirmation only for higher-tier upgradable talismans. Equip or unequip sends the
 * role, the item and whether the item came from the bag. Upgrade sends the item alone.
 */
namespace TalismanBagViews
{
    using App;
    using App.Attributes;
    using App.ItemRecords;
    using Game.Client;
    using Game.MessageBox;
    using System;
    using TalismanBagModels;
    using Ui;

    [NameAttribute("TabTalismanBag")]
    internal class TalismanBagTab : BaseWindow
    {
        public Action PendingAction;
        public TalismanBagModel ViewModel;

        public TalismanBagTab()
        {
            this.DataContext = new TalismanBagModel(this);
        }

        private void ClickSplit(global::Controls.StateButton btn)
        {
            TalismanBagModel.CurrShowType showType = (this.DataContext as TalismanBagModel).ShowType;
            if (showType == TalismanBagModel.CurrShowType.Body)
            {
                // Only a bag selection may be split. A slot selection shows a fail tip and sends
                // nothing.
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetDataManager().FailTip().GetItem(-1888).Value.des, MessageBox2.ButtonType.OK, null, null, null);
            }
            else
            {
                Action confirmCall = null;
                // The context captures the record at click time, so confirming later splits that
                // record even if the selection has changed in the meantime.
                SplitContext context = new SplitContext();
                context.data = (this.DataContext as TalismanBagModel).SelectedItem;
                if (context.data == null)
                {
                    return;
                }
                // When attribute 1 is 4 or lower, or attribute 12 is zero, the split request is
                // sent at once. For example, attribute 1 of 5 with a nonzero attribute 12 opens
                // the confirmation box, and the request is sent only from its OK callback.
                if ((context.data.Config.GetAttr1() <= 4) || (context.data.Config.GetAttr12() == 0))
                {
                    RequestSender.GetInstance().SendIdRequestD(context.data.Rank);
                }
                else
                {
                    if (confirmCall == null)
                    {
                        confirmCall = new Action(context.ConfirmSplit);
                    }
                    GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetCurrentUserData().Localize("fabao-fenjiequeren"), MessageBox2.ButtonType.OK, confirmCall, null, null);
                }
            }
        }

        private void ClickUpDown(global::Controls.StateButton btn)
        {
            // The tab's own PendingAction runs once before the request and is then cleared.
            if (this.PendingAction != null)
            {
                this.PendingAction();
                this.PendingAction = null;
            }
            TalismanBagModel model = this.DataContext as TalismanBagModel;
            ItemRecord item = model.SelectedItem;
            if (item != null)
            {
                // The flag is true for a bag selection and false otherwise, matching the button
                // text chosen by UpdateUpDownText.
                RequestSender.GetInstance().SendBoolFlagRequest(model.SelectedRoleId, item.Rank, model.ShowType == TalismanBagModel.CurrShowType.Bag);
            }
        }

        private void ClickUpgrade(global::Controls.StateButton btn)
        {
            ItemRecord item = (this.DataContext as TalismanBagModel).SelectedItem;
            if (item != null)
            {
                RequestSender.GetInstance().SendIdRequestE(item.Rank);
            }
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            (this.DataContext as TalismanBagModel).LoadRoles();
            this.backCollider.enabled = false;
            this.ViewModel = this.DataContext as TalismanBagModel;
        }

        private sealed class SplitContext
        {
            public ItemRecord data;

            public void ConfirmSplit()
            {
                if (this.data != null)
                {
                    RequestSender.GetInstance().SendIdRequestD(this.data.Rank);
                }
            }
        }
    }
}
