using App.Attributes;

namespace Game.FightShop
{
    /// <summary>
    /// The shop page of the fight hall (FightTempleView opens it with GuiManager.OpenTabFightShop
    /// and finds it again by its type). Like the hall's other pages, it does not block the screen
    /// behind it.
    /// </summary>
    [Name("TabFightShop")]
    public class FightShopTab : global::Ui.BaseWindow
    {
        public override void OnDisplay()
        {
            base.OnDisplay();
            backCollider.enabled = false;
        }
    }
}
