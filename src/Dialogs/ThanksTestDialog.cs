/*
 * A window registered under a name; its Confirm handler calls Release.
 */
using App.Attributes;
using Ui;

namespace Dialogs
{
    [Name("UI_ThanksTest")]
    internal class ThanksTestDialog : BaseWindow
    {
        private void Confirm(global::Controls.StateButton btn)
        {
            Release();
        }
    }
}
