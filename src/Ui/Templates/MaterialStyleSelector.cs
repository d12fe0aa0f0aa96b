/*
 * Template selector registered as MaterialTemplateSelector. It treats the container as an
 * ItemsControl and returns the selected template for the one item that is reference-equal to the
 * list's SelectedItem, and the normal template for every other item.
 */
using Annotations;
using App.Items2;
using App.Templates;
using Login.Templates;
using global::Dependency;

namespace Ui.Templates
{
    [RegisteredName("MaterialTemplateSelector")]
    internal class MaterialStyleSelector : TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object item, ViewModelBase container)
        {
            ItemsControl list = container as ItemsControl;
            object selected = list.SelectedItem;
            if (object.ReferenceEquals(item,selected))
            {
                return FindTemplate("selected");
            }
            else
            {
                return FindTemplate("normal");
            }
        }
    }
}
