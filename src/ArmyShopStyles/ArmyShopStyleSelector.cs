using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;
namespace ArmyShopStyles
{
    /// <summary>
    /// Gives the selected shop cell the "selected" template and every other cell "normal".
    /// </summary>
    [RegisteredName("TabArmyShopTS")]
    internal class ArmyShopStyleSelector:TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object dd, ViewModelBase ob)
        {
            ItemsControl item = ob as ItemsControl;
            object selectedItem = item.SelectedItem;
            // Reference equality, so only the exact selected cell object matches.
            if(object.ReferenceEquals(dd, selectedItem))
            {
                return base.FindTemplate("selected");
            }
            return base.FindTemplate("normal");
        }
    }
}
