/*
 * A user control for the army base panel, tied to the "Template_ArmyBase" template. Its
 * DataContext is cleared in the constructor and must be an ArmyInfo2 by the time ArmySet runs.
 * ArmySet disables that view model's button and opens the army settings page through
 * ArmyViewModel.ownerPage.
 */
using Annotations;
using global::App.Bindings.Sources;
using ArmyInfoData;
using ArmyPanels;
using ArmyViewModels;
using Controls;
using CustomControls;
using global::Dependency;

namespace ArmyUi
{
    [RegisteredName("ArmyBase")]
    class ArmyBase2 : CustomUserControl
    {
        public ArmyInfo2 armyInfo;
        public ArmyPage armyState;

        static ArmyBase2()
        {
            ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(ArmyBase2), new PropertyMetadata("ArmyBase"));
            ControlElement.TemplateProperty.SetTypeMetadata(typeof(ArmyBase2), new PropertyMetadata("Template_ArmyBase", null,
                        delegate(object a) { return ControlElement.LoadTemplate(a); }));
        }

        public ArmyBase2()
        {
            DataContext = null;
        }

        public void ArmySet(StateButton btn)
        {
            armyInfo = this.DataContext as ArmyInfo2;
            (this.DataContext as ArmyInfo2).DisableButton();
            ArmyViewModel.ownerPage.OpenArmySet();
        }

        public override void OnDisplay()
        {
            base.OnDisplay();
        }
    }
}
