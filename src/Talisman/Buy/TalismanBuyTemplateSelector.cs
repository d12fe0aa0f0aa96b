/*
 * Picks a template for each item of an ItemsControl. The item that is the control's current
 * SelectedItem gets "selected", and every other item gets "normal".
 */
using Annotations;
using App.Items2;
using App.Templates;
using Login.Templates;
using global::Dependency;

namespace Talisman.Buy
{
    [RegisteredName("TabTalismanBuyTS")]
    class TalismanBuyTemplateSelector : TemplateSelectorBase
    {
        public static void Dummy() { }

        public override DataTemplate SelectTemplate(object item, ViewModelBase container)
        {
            var control = (object)container as ItemsControl;
            var selected = control.SelectedItem;
            // The comparison is by reference, so an equal but distinct object still gets the
            // normal template.
            if (ReferenceEquals(item, selected))
            {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }
    }
}
