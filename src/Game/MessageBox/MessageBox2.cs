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
        /// Which buttons the box shows. ConfirmDialog shows the single OK row for OKOnly, social
        /// "tell / next time" labels for TellNext, and OK plus Cancel for every other value. The
        /// second spellings after Default are the same layouts under the names some callers use.
        /// </summary>
        public enum ButtonType
        {
            OK,
            OKOnly,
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
            Close(action);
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
