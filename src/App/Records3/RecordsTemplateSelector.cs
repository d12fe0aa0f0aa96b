/*
 * Picks the data template for a list entry: "selected" when the entry is the exact object its
 * ItemsControl has selected, otherwise "normal".
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace App.Records3
{
    [RegisteredName("RecordsTemplateSelector")]
    class RecordsTemplateSelector : TemplateSelectorBase
    {
        public static void Dummy()
        {
        }

        public override DataTemplate SelectTemplate(object item, ViewModelBase container)
        {
            ItemsControl itemsControl = (object)container as ItemsControl;
            object selectedItem = itemsControl.SelectedItem;
            // Identity decides, not Equals, so an equal but distinct object gets "normal".
            if (object.ReferenceEquals(item, selectedItem))
            {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }
    }
}
