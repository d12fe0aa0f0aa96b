/*
 * Picks the "selected" template for the item that is, by reference, the owning ItemsControl's
 * SelectedItem, and the "normal" template for every other item.
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;


namespace Animal.Templates
{
    [RegisteredName("AnimalTemplateSelector")]
    class AnimalTemplateSelector : TemplateSelectorBase
    {
        public static void Dummy()
        {
        }

        public override DataTemplate SelectTemplate(object item, ViewModelBase buttonList)
        {
            var currentItem = (buttonList as ItemsControl).SelectedItem;
            if (ReferenceEquals(item, currentItem))
            {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }

    }
}
