/*
 * Picks the item template for the other-army member list. The item that is the same object as the
 * control's SelectedItem gets the "selected" template, and every other item gets the "normal" one.
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace App.OtherArmy.Styles
{
    [RegisteredName("TabOtherArmyTS")]
    internal class OtherArmyStyleSelector : TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object item, ViewModelBase selfCB)
        {
            ItemsControl sender = (object)selfCB as ItemsControl;
            object selectedItem = sender.SelectedItem;
            if (object.ReferenceEquals(item, selectedItem))
            {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }
    }
}
