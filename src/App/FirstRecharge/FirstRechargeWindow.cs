/*
 * Window for the first-recharge offer. On display it creates a FirstRechargeViewModel bound to
 * itself and keeps it in ViewModel. The claim button sends its request and, like the close button,
 * releases the window and then destroys the effect objects the view model created.
 */
namespace App.FirstRecharge
{
    using App;
    using App.Attributes;
    using global::Ui;
    using Game.Client;
    using global::Controls;
    using App.FirstRechargePanel;
    using UnityEngine;

    [NameAttribute("UI_FirstRecharge")]
    class FirstRechargeWindow : BaseWindow
    {
        public FirstRechargeViewModel ViewModel;

        public override void OnDisplay()
        {
            base.OnDisplay();
            DataContext = new FirstRechargeViewModel(this);
            ViewModel = DataContext as FirstRechargeViewModel;
        }


        public void Close(StateButton btn)
        {
            Release();
            ViewModel.DestroyObjects();
        }

        public void Recharge(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().ShowRecharge();
        }

        public void Lingqu(StateButton btn)
        {
            RequestSender.GetInstance().SendEmptyRequest();
            Release();
            ViewModel.DestroyObjects();
        }

        public void ClickItemTip(StateButton btn)
        {
            // The tip is built by the view model from the gift item bound to the button.
            ViewModel.ShowItemTip(btn);
        }

        public new static void Dummy()
        {
        }
    }
}
