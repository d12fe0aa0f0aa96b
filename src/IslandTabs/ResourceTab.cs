/*
 * Window for the island tab. On display it binds a fresh IslandBattleViewModel, refreshes it and
 * sends the copper request as the default choice. Each click handler sends one fixed number pair
 * through SendOptionalPairRequest: 2 with 2, 1 or 0 for the three radio buttons, 4 with 0 to 3 for
 * the four state buttons, and 5 with 0 for clearing time. Clearing time first asks for
 * confirmation.
 */
using App;
using App.Attributes;
using App.Widgets.Radio;
using Game.Client;
using IslandBattle;
using Ui;

namespace IslandTabs
{
    [Name("TabIsland")]
    internal class ResourceTab : BaseWindow
    {
        private IslandBattleViewModel viewModel;

        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;

            // A new view model is created on every display and set as the DataContext before it is
            // refreshed.
            viewModel = new IslandBattleViewModel();
            DataContext = viewModel;
            viewModel.RefreshView();
            // Sends the copper request directly, with no button, so the tab opens on that choice.
            ClickCopper(null);
        }

        private void ClickCopper(RadioButton btn)
        {
            RequestSender.GetInstance().SendOptionalPairRequest(2, 2);
        }

        private void ClickSilver(RadioButton btn)
        {
            RequestSender.GetInstance().SendOptionalPairRequest(2, 1);
        }

        private void ClickGold(RadioButton btn)
        {
            RequestSender.GetInstance().SendOptionalPairRequest(2, 0);
        }

        private void ClickMoneyDamage(global::Controls.StateButton btn)
        {
            RequestSender.GetInstance().SendOptionalPairRequest(4, 0);
        }

        private void ClickRmbDamage(global::Controls.StateButton btn)
        {
            RequestSender.GetInstance().SendOptionalPairRequest(4, 1);
        }

        private void ClickMoneyHp(global::Controls.StateButton btn)
        {
            RequestSender.GetInstance().SendOptionalPairRequest(4, 2);
        }

        private void ClickRmbHp(global::Controls.StateButton btn)
        {
            RequestSender.GetInstance().SendOptionalPairRequest(4, 3);
        }

        private void ClickClearTime(global::Controls.StateButton btn)
        {
            // The shown price is (GetStat11 + 1) × 10, so a stat of 2 shows 30. The request is
            // sent only from the OK action of the message box.
            var cdTime = (GameGlobals.GetInstance().GetLocalPlayerState().Skins.GetStat11() + 1) * 10;
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(
                GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat(
                    "xiaofeitishi-jinyindaoCD",
                    new object[] { "rmb", cdTime }
                ),
                Game.MessageBox.MessageBox2.ButtonType.OKCancel,
                () => { RequestSender.GetInstance().SendOptionalPairRequest(5, 0); },
                null,
                null
            );
        }
    }
}
