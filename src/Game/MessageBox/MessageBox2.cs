using App.Attributes;
using ConfirmDialogs;

namespace Game.MessageBox
{
    /// <summary>
    /// The message box window ("MessageBox" markup) that GuiManager opens with a ConfirmDialog as its
    /// DataContext. The dialog only holds the callbacks; this window runs the one that belongs to
    /// the pressed button, after closing itself, so a callback may open the next box.
    /// </summary>
    [Name("MessageBox")]
    public class MessageBox2 : global::Ui.BaseWindow
    {
        /// <summary>
        /// Which buttons the box shows. ConfirmDialog shows the single OK row for OKOnly (OK is its
        /// other spelling), social "tell / next time" labels for TellNext, and OK plus Cancel for
        /// every other value. The second spellings after Default are the same layouts under the
        /// names some callers use.
        /// </summary>
        public enum ButtonType
        {
            OK,
            OKOnly = OK,
            OKCancel,
            YesNo,
            Yes,
            Cancel,
            Confirm,
            ConfirmCancel,
            PositiveButton,
            PositiveNegativeButton,
            TwoChoices,
            JumpAndCancel,
            Central,
            TellNext,
            Default = OK,
            Ok = OK,
            OkCancel = OKCancel,
            BT_OkCancel = OKCancel,
            YES_OR_NO = YesNo,
            kNoWithYes = YesNo
        }

        // The comm value the dungeon window sets once the player has seen the sweep guide.
        private const int SweepGuideSeenKey = 2010;

        /// <summary>
        /// Runs, besides the dialog's own confirm action, when OK is pressed: tutorials wait on it.
        /// Assigning replaces the callback the box had.
        /// </summary>
        public System.Action OkCallback;

        /// <summary>
        /// Until the player has seen the sweep guide, puts a guide arrow on the box's second button
        /// (the right half of the button row). The arrow goes at the next touch, or with the box.
        /// </summary>
        public void ShowGuideIfNeeded()
        {
            int seen;
            if (App.GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(SweepGuideSeenKey, out seen) && seen == 1)
            {
                return;
            }
            App.Layout.ArrangeRect bounds = GetArrangedBounds();
            UnityEngine.GameObject arrow = UiFactories.WidgetFactory.CreateGuideArrow("", 0, 0, false);
            UiFactories.WidgetFactory.AttachToParent(arrow, GameObject);
            // The box's origin is its top-left corner with y down; the button row is taken to be
            // the bottom fifth of the box (a chosen layout, the markup does not say).
            int x = bounds.Width * 3 / 4;
            int y = -(bounds.Height * 9 / 10);
            arrow.transform.localPosition = new UnityEngine.Vector3(x, y, 0f);
            arrow.GetComponent<x.NGUI.MonoBehavior.GuideArrow>().SetTargetPos(x, y);
        }

        // The button handlers below are named by the box's markup.
        private void OK(global::Controls.StateButton btn)
        {
            ConfirmDialog dialog = DataContext as ConfirmDialog;
            System.Action action = null;
            if (dialog != null)
            {
                // A paid dialog sends its spend first; any other dialog makes this a no-op.
                dialog.ConfirmSelection();
                action = dialog.OnConfirm;
            }
            System.Action okCallback = OkCallback;
            Close(action);
            if (okCallback != null)
            {
                okCallback();
            }
        }

        private void Cancel(global::Controls.StateButton btn)
        {
            ConfirmDialog dialog = DataContext as ConfirmDialog;
            Close(dialog != null ? dialog.OnCancel : null);
        }

        private void Dismiss(global::Controls.StateButton btn)
        {
            ConfirmDialog dialog = DataContext as ConfirmDialog;
            Close(dialog != null ? dialog.OnDismiss : null);
        }

        private void Close(System.Action action)
        {
            Release();
            if (action != null)
            {
                action();
            }
        }
    }
}
