/*
 * Shows a window with three explore entries, using an ActivityPanel3 as its data context, and each
 * entry's button handler sends SendIdRequestAE with that entry's reward index. If the panel's
 * RushState.AnswerId already names a different entry, the switch costs 200000 from the MONEY
 * wallet. The player must confirm first, and the balance is checked only when the confirmation
 * fires. When the balance is too low, a box shows the shortfall and no request is sent. The panel
 * is created in OnDisplay, so the handlers need the window displayed before they run.
 */
using Game.Client;
using Game.MessageBox;
using LuckyActivity;
using UnityEngine;

namespace App.Explore
{
    [App.Attributes.Name("UIMisteriosoExplore")]
    internal class ExploreEntryView : global::Ui.BaseWindow
    {
        private const int SwitchCost = 200000;

        /// <summary>
        /// Typed view of the DataContext set in OnDisplay. It is null until then, and each Enter
        /// handler dereferences it.
        /// </summary>
        private ActivityPanel3 panel;

        /// <summary>
        /// Fetched once in the constructor and used for both message-box texts.
        /// </summary>
        private App.Localization.TextLocalizer localizer;

        public ExploreEntryView()
        {
            this.localizer = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            // A new ActivityPanel3 is built on every display, so nothing held by the previous one
            // carries over. The cast on the next line spares the handlers from casting DataContext
            // each time.
            this.DataContext = new ActivityPanel3(this);
            this.panel = (this.DataContext as ActivityPanel3);
        }

        /// <summary>
        /// A nonzero AnswerId that differs from Reward1Index means another entry is already chosen,
        /// so coming here costs 200000 and needs confirmation. An AnswerId of 0, or one equal to
        /// Reward1Index, sends the request at once.
        /// </summary>
        private void EnterExplore1(global::Controls.StateButton btn)
        {
            if (this.panel.RushState.AnswerId != 0 && this.panel.RushState.AnswerId != this.panel.Reward1Index)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(this.localizer.LocalizeFormat("mijing-changjingqiehuan", new object[]
                {
                    "rmb",
                    200000
                }), MessageBox2.ButtonType.OKCancel, delegate
                {
                    // The balance is read when OK is pressed, not when the box opened, so anything
                    // spent in between is counted.
                    if (GameGlobals.GetInstance().GetLocalPlayerState().Wallets[x.Game.WalletType.MONEY] < 200000)
                    {
                        // Shows what is still missing: with 150000 in the MONEY wallet the text
                        // gets 200000 - 150000 = 50000.
                        GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(this.localizer.LocalizeFormat("mijing-yuanbaohaicha", new object[]
                        {
                            "rmb",
                            200000 - GameGlobals.GetInstance().GetLocalPlayerState().Wallets[x.Game.WalletType.MONEY]
                        }), MessageBox2.ButtonType.OK, null, null, null);
                    }
                    else
                    {
                        RequestSender.GetInstance().SendIdRequestAE(this.panel.Reward1Index);
                    }
                }, null, null);
            }
            else
            {
                RequestSender.GetInstance().SendIdRequestAE(this.panel.Reward1Index);
            }
        }

        /// <summary>
        /// Same flow as EnterExplore1, with Reward2Index as both the compared and the requested id.
        /// </summary>
        private void EnterExplore2(global::Controls.StateButton btn)
        {
            if (this.panel.RushState.AnswerId != 0 && this.panel.RushState.AnswerId != this.panel.Reward2Index)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(this.localizer.LocalizeFormat("mijing-changjingqiehuan", new object[]
                {
                    "rmb",
                    200000
                }), MessageBox2.ButtonType.OKCancel, delegate
                {
                    if (GameGlobals.GetInstance().GetLocalPlayerState().Wallets[x.Game.WalletType.MONEY] < 200000)
                    {
                        GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(this.localizer.LocalizeFormat("mijing-yuanbaohaicha", new object[]
                        {
                            "rmb",
                            200000 - GameGlobals.GetInstance().GetLocalPlayerState().Wallets[x.Game.WalletType.MONEY]
                        }), MessageBox2.ButtonType.OK, delegate { }, null, null);
                    }
                    else
                    {
                        RequestSender.GetInstance().SendIdRequestAE(this.panel.Reward2Index);
                    }
                }, null, null);
            }
            else
            {
                RequestSender.GetInstance().SendIdRequestAE(this.panel.Reward2Index);
            }
        }

        /// <summary>
        /// Same flow as EnterExplore1, with Reward3Index as both the compared and the requested id.
        /// </summary>
        private void EnterExplore3(global::Controls.StateButton btn)
        {
            if (this.panel.RushState.AnswerId != 0 && this.panel.RushState.AnswerId != this.panel.Reward3Index)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(this.localizer.LocalizeFormat("mijing-changjingqiehuan", new object[]
               {
                  "rmb",
                  200000
               }), MessageBox2.ButtonType.OKCancel, delegate
               {
                   if (GameGlobals.GetInstance().GetLocalPlayerState().Wallets[x.Game.WalletType.MONEY] < 200000)
                   {
                       GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(this.localizer.LocalizeFormat("mijing-yuanbaohaicha", new object[]
                       {
                            "rmb",
                            200000 - GameGlobals.GetInstance().GetLocalPlayerState().Wallets[x.Game.WalletType.MONEY]
                       }), MessageBox2.ButtonType.OK, delegate { }, null, null);
                   }
                   else
                   {
                       RequestSender.GetInstance().SendIdRequestAE(this.panel.Reward3Index);
                   }
               }, null, null);
            }
            else
            {
                RequestSender.GetInstance().SendIdRequestAE(this.panel.Reward3Index);
            }
        }

        /// <summary>
        /// Button handler that routes to the public CloseView.
        /// </summary>
        private void Close(global::Controls.StateButton btn)
        {
            this.CloseView();
        }

        public void CloseView()
        {
            this.Release();
        }
    }
}
