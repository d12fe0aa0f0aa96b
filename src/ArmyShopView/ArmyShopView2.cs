/*
 * A window registered as TabArmyShop that creates its own ArmyShopViewModel as its data context.
 * Its buy handler sends the model's SelectedItemId to the server.
 */
using global::Controls;
using App.Attributes;
using ArmyShopModel;
using Game.Client;
using Ui;

namespace ArmyShopView
{
    [Name("TabArmyShop")]
    public class ArmyShopView2:BaseWindow
    {
        public ArmyShopView2()
        {
            DataContext = new ArmyShopViewModel();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            // Runs after base.OnDisplay, so this setting is in effect each time the window is
            // shown.
            base.backCollider.enabled = false;
        }

        private void ClickBuy(StateButton btn)
        {
            ArmyShopViewModel err = DataContext as ArmyShopViewModel;
            RequestSender.GetInstance().SendIdRequestP(err.SelectedItemId);
        }
    }
}
