/*
 * Provides the talisman exchange tab. It binds a TalismanPanel and refreshes it on each display.
 * On the buy button it checks the selected entry's three requirement attributes against the
 * player's talisman state, asks for confirmation, and sends the purchase request with the entry
 * id.
 */
namespace TalismanBuyViews
{
    using App;
    using App.Attributes;
    using App.Localization;
    using Game.Client;
    using Game.MessageBox;
    using Talisman.Panels;
    using System;

    [NameAttribute("TabTalismanBuy")]
    internal class TalismanBuyTab : Ui.BaseWindow
    {
        public TalismanBuyTab()
        {
            this.DataContext = new TalismanPanel();
        }

        private void ClickBuy(global::Controls.StateButton btn)
        {
            Action call = null;
            TalismanPanel panel = this.DataContext as TalismanPanel;
            TextLocalizer localizer = GameGlobals.GetInstance().GetDataManager().MultiLanguage();
            // If all three requirements are zero or below, the click does nothing. Otherwise they
            // are checked in order: attribute 4 against the maximum level, attribute 5 against the
            // used slots, and attribute 6 against the unlocked count. The first unmet one shows
            // the same fail tip and stops.
            if (((panel.SelectedEntry.GetAttr4() > 0) || (panel.SelectedEntry.GetAttr5() > 0)) || (panel.SelectedEntry.GetAttr6() > 0))
            {
                // For example, attribute 4 of 10 with a maximum level of 8 stops here, even if the
                // other two requirements are met.
                if (GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetMaxLevel() < panel.SelectedEntry.GetAttr4())
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetDataManager().FailTip().GetItem(-1889).Value.des, MessageBox2.ButtonType.OK, null, null, null);
                    return;
                }
                if (GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetUsedSlots() < panel.SelectedEntry.GetAttr5())
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetDataManager().FailTip().GetItem(-1889).Value.des, MessageBox2.ButtonType.OK, null, null, null);
                    return;
                }
                if (GameGlobals.GetInstance().GetLocalPlayerState().Craft.GetUnlockedCount() < panel.SelectedEntry.GetAttr6())
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(GameGlobals.GetInstance().GetDataManager().FailTip().GetItem(-1889).Value.des, MessageBox2.ButtonType.OK, null, null, null);
                }
                else
                {
                    if (call == null)
                    {
                        call = new Action(this.ConfirmBuy);
                    }
                    GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(localizer.Localize("fabao-duihuanqueren"), MessageBox2.ButtonType.OK, call, null, null);
                }
            }
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            (this.DataContext as TalismanPanel).Refresh();
            this.backCollider.enabled = false;
        }

        /// <summary>
        /// SelectedEntry is read again when the OK callback runs. A selection changed while the box
        /// is open therefore buys the newly selected entry.
        /// </summary>
        private void ConfirmBuy()
        {
            RequestSender.GetInstance().SendIdRequestF((this.DataContext as TalismanPanel).SelectedEntry.id);
        }
    }
}
