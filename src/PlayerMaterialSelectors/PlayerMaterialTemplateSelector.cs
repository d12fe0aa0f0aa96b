/*
 * Returns the "selected" template for the item that is the very object the owning list control has
 * selected, and "normal" for every other item, including an equal but distinct object.
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace PlayerMaterialSelectors
{
    [RegisteredName("PlayerMaterialTemplateSelector")]
    class PlayerMaterialTemplateSelector : TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object item, ViewModelBase element)
        {
            // element must be an ItemsControl; otherwise the as-cast gives null and reading
            // SelectedItem throws.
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
