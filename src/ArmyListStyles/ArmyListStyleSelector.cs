/*
 * Picks the row template for the control registered as TabArmyListTS: an item that is the very
 * object selected in the owning ItemsControl, compared by reference, gets "selected", and any
 * other item gets "normal".
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;
namespace ArmyListStyles
{
    [RegisteredName("TabArmyListTS")]
    internal class ArmyListStyleSelector:TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object dd, ViewModelBase ob)
        {
            ItemsControl item = ob as ItemsControl;
            object selectedItem = item.SelectedItem;
            if(object.ReferenceEquals(dd, selectedItem))
            {
                return base.FindTemplate("selected");
            }
            return base.FindTemplate("normal");
        }
    }
}
