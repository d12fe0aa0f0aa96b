/*
 * Binds this window to a TurntableController, which loads its turn pages each time the window is
 * displayed. A radio button picks a hero: the button's Name is parsed as an integer and passed to
 * SelectHero. Entering writes the controller's SelectedHeroId into
 * ArmyBattleViewModel2.InstanceIndex, opens the army battle window and then releases this one.
 */
using App;
using App.Attributes;
using App.TurntableView;
using App.Widgets.Radio;
using ArmyBattleViewModel;
using Ui;
using Widgets;

namespace ArmyBattles
{
    [NameAttribute("UIArmyBattleMap")]
    internal class ArmyBattleMapView : BaseWindow
    {
        private TurntableController mModel;

        public static void Dummy()
        {
        }


        public ArmyBattleMapView()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.mModel = new TurntableController();
            base.DataContext = this.mModel;
        }

        private void Close(global::Controls.StateButton btn)
        {
            base.Release();
        }

        private void ClickHero(RadioButton btn)
        {
            // Button names must be plain integers such as "3"; int.Parse throws FormatException on
            // any other name.
            int num = int.Parse(btn.Name);
            this.mModel.SelectHero(num);
        }

        private void EnterHero(global::Controls.StateButton btn)
        {
            // InstanceIndex is assigned before OpenArmyBattle runs, so the selected id is already
            // stored when that window opens.
            ArmyBattleViewModel2.InstanceIndex = this.mModel.SelectedHeroId;
            GameGlobals.GetInstance().GetGuiManager().OpenArmyBattle();
            base.Release();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
            this.mModel.LoadTurnPages();
            GuiElement bigBg = this.FindChildElement("BigBg");
            UIPanel uIPanel = bigBg.GameObject.AddComponent<UIPanel>();
            // Message gets the higher panel depth (104 against 103 for BigBg).
            uIPanel.depth = 103;
            GuiElement message = this.FindChildElement("Message");
            UIPanel uIPanel2 = message.GameObject.AddComponent<UIPanel>();
            uIPanel2.depth = 104;
        }
    }
}
