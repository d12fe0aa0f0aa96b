/*
 * Gives an item the "selected" template only when it is the same reference as the list control's
 * SelectedItem; every other item, equal or not, gets "normal".
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace PlayerSelectors
{
    [RegisteredName("PlayerTemplateSelector")]
    class PlayerTemplateSelector : TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object item, ViewModelBase element)
        {
            // A non-ItemsControl element makes the cast null, and the SelectedItem read then
            // throws.
            ItemsControl itemsControl = (object)element as ItemsControl;
            object selectedItem = itemsControl.SelectedItem;

            if (object.ReferenceEquals(item, selectedItem))
            {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }
    }
}
