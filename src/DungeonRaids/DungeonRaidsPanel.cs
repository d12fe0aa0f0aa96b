/*
 * Runs a window whose view model is created in the constructor and handed the window in OnDisplay,
 * once the scroll viewer and item list have been looked up by name. Button handlers read counters
 * and flags from that view model and send requests through the RequestSender singleton, sometimes
 * behind a confirmation box, then switch the view model's buttons on or off. When the view model
 * reports changed items, ArrangeOverride sums the item heights and scrolls to the end if they
 * overflow the viewer.
 */
using x.Game.GUI;

namespace DungeonRaids
{
    [App.Attributes.Name("UIDungeonRaids")]
    public class DungeonRaidsPanel : Ui.BaseWindow
    {
        public Ui.Scrolling.ScrollViewer ScrollPanel;
        public Widgets.GuiElement DungeonControl;
        /// <summary>
        /// Read back from DataContext right after it is assigned, so it is null when DataContext
        /// does not yield a DungeonSweepViewModel; ArrangeOverride checks for that.
        /// </summary>
        private App.Dungeons.DungeonSweepViewModel viewModel;

        public static void Dummy()
        {
        }
        public DungeonRaidsPanel()
        {
            DataContext = new App.Dungeons.DungeonSweepViewModel();
            viewModel = DataContext as App.Dungeons.DungeonSweepViewModel;
        }
        private void Close(global::Controls.StateButton btn)
        {
            Release();
        }
        /// <summary>
        /// After the base pass, adds each child's "Dungeonttdi" and "ItemText" heights; e.g. three
        /// children of 40 + 20 give 180, which against a 150-high viewer triggers the scroll.
        /// </summary>
        public override void ArrangeOverride(App.Layout.ArrangeRect rect)
        {
            base.ArrangeOverride(rect);
            if (viewModel != null && viewModel.ItemsChanged)
            {
                int totalHeight = 0;
                Widgets.GuiElement element;
                foreach (object child in (DungeonControl as App.Items2.ItemsControl).GetChildren())
                {
                    element = child as Widgets.GuiElement;
                    totalHeight += element.FindChildElement("Dungeonttdi").ActualHeight + element.FindChildElement("ItemText").ActualHeight;
                }
                if (ScrollPanel != null && totalHeight > ScrollPanel.ActualHeight)
                {
                    // Stepping through 0.1 first makes the final assignment of 1 differ from the
                    // value set just before it.
                    ScrollPanel.ScrollPosition = 0.1f;
                    ScrollPanel.ScrollPosition = 1f;
                }
            }
        }
        public void BugHp(global::Controls.StateButton btn)
        {
            App.GameGlobals.GetInstance().GetLocalPlayerState().BuyActivityTickets();
        }
        /// <summary>
        /// Elite difficulty sends 1 as the second argument and 1 as the last; otherwise an unlock
        /// requirement, or a RemainingCount of at least CurrentPage, sends CurrentPage with 0
        /// straight away.
        /// </summary>
        private void ClickStartRaids(global::Controls.StateButton btn)
        {
            App.Localization.TextLocalizer localizer;
            int level, flag;
            localizer = App.GameGlobals.GetInstance().GetCurrentUserData();
            if (App.Dungeons.DungeonSweepViewModel.Difficulty == App.Dungeons.DungeonSweepViewModel.DungeonType.Elite)
            {
                Game.Client.RequestSender.GetInstance().SendSceneListRequest(App.Dungeons.DungeonSweepViewModel.PendingIds, 1, viewModel.CheckedState, 1);
            }
            else if (viewModel.IsUnlockRequired())
            {
                Game.Client.RequestSender.GetInstance().SendSceneListRequest(App.Dungeons.DungeonSweepViewModel.PendingIds, viewModel.CurrentPage, viewModel.CheckedState, 0);
            }
            else if (viewModel.RemainingCount < viewModel.CurrentPage)
            {
                App.GameGlobals.GetInstance().GetGuiManager().OpenMessageBoxWithButtons(localizer.Localize("fubensaodang-shunjiantanxianchognzhitishi1"), Game.MessageBox.MessageBox2.ButtonType.Central, localizer.Localize("fubensaodang-shunjiantanxianchognzhitishi3"), 
                    localizer.Localize("fubensaodang-shunjiantanxianchognzhitishi2"), delegate
                    {
                        Game.Client.RequestSender.GetInstance().SendSceneListRequest(App.Dungeons.DungeonSweepViewModel.PendingIds, viewModel.CurrentPage, viewModel.CheckedState, 0);
                    }, delegate
                    {
                        App.GameGlobals.GetInstance().GetGuiManager().OpenVipPay();
                    }, null);
            }
            else
            {
                Game.Client.RequestSender.GetInstance().SendSceneListRequest(App.Dungeons.DungeonSweepViewModel.PendingIds, viewModel.CurrentPage, viewModel.CheckedState, 0);
            }
            // Set on every path, even before the message box is answered: a GetStat07 of 1 in the
            // VIP row for the player's Progress.Lv disables the buttons, any other value enables
            // them.
            level = App.GameGlobals.GetInstance().GetLocalPlayerState().Progress.Lv;
            flag = App.GameGlobals.GetInstance().GetDataManager().Vip().GetItem(level).Value.GetStat07();
            if (flag == 1)
            {
                viewModel.SetButtonsEnabled(false);
                return;
            }
            viewModel.SetButtonsEnabled(true);
        }
        /// <summary>
        /// ClickAdd, ClickJian and ClickMax each pass one AutoNumType step to the view model's
        /// ChangePage and keep no state here.
        /// </summary>
        private void ClickAdd(global::Controls.StateButton btn)
        {
            viewModel.ChangePage(x.Game.GUI.AutoNumType.Add);
        }
        private void ClickJian(global::Controls.StateButton btn)
        {
            viewModel.ChangePage(x.Game.GUI.AutoNumType.Sub);
        }
        private void ClickMax(global::Controls.StateButton btn)
        {
            viewModel.ChangePage(x.Game.GUI.AutoNumType.Max);
        }
        private void ClickAutoBattleCanel(global::Controls.StateButton btn)
        {
            Game.Client.RequestSender.GetInstance().SendNoArgRequestC();
        }
        /// <summary>
        /// Rounds RemainingTime up to whole blocks of 180 at 3 each: 0 gives 0, 360 gives 6, 400
        /// gives 2 * 3 + 3 = 9. The remainder test uses the integer part, so 360.5 also counts as
        /// exact and gives 6.
        /// </summary>
        private void ClickClearTime(global::Controls.StateButton btn)
        {
            int time;
            if ((int)viewModel.RemainingTime % 180 == 0)
            {
                time = (int)(viewModel.RemainingTime / 180f) * 3;
            }
            else
            {
                time = (int)(viewModel.RemainingTime / 180f) * 3 + 3;
            }
            App.GameGlobals.GetInstance().GetGuiManager().OpenRewardMessageOnce(SpendingTips.ActivityConfig.prl, time, delegate
            {
                // The request below is sent either way; only an RMB balance strictly above time
                // disables the buttons, so a balance equal to time leaves them enabled.
                if (App.GameGlobals.GetInstance().GetLocalPlayerState().GetWalletBalance(x.Game.WalletType.RMB) > time)
                {
                    viewModel.SetButtonsEnabled(false);
                }
                Game.Client.RequestSender.GetInstance().SendIdRequestH(App.Dungeons.DungeonSweepViewModel.DungeonId);
            });
        }

        /// <summary>
        /// Both lookups must come before OnOpened; ArrangeOverride casts DungeonControl without a
        /// null check, and each as-cast leaves its field null when the named element is missing or
        /// of another type.
        /// </summary>
        public override void OnDisplay()
        {
            base.OnDisplay();
            ScrollPanel = FindChildElement("Scroll") as Ui.Scrolling.ScrollViewer;
            DungeonControl = FindChildElement("DungeonControl") as App.Items2.ItemsControl;
            viewModel.OnOpened(this);
        }
    }
}
