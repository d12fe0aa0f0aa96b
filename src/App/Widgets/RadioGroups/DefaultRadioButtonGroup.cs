/*
 * Concrete RadioButtonGroup subclass that adds no members of its own.
 */
namespace App.Widgets.RadioGroups
{
    class DefaultRadioButtonGroup : App.Widgets.Radio.RadioButton.RadioButtonGroup { }
}
