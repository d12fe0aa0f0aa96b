/*
 * Chooses a row template: the container's selected item gets "selected" and every other item gets
 * "normal".
 */
using global::Dependency;
using Annotations;
using App.Items2;
using App.Templates;
using Login.Templates;

namespace App.Ui.Selectors
{
    [RegisteredName("NomalSelector")]
    internal class ItemStyleSelector : TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object item, ViewModelBase container)
        {
            ItemsControl panel = container as ItemsControl;
            object selectItem = panel.SelectedItem;
            // Compared by reference, so an equal but distinct object gets the normal template.
            if (object.ReferenceEquals(item, selectItem))
                return FindTemplate("selected");
            else
                return FindTemplate("normal");
        }

    }
}
