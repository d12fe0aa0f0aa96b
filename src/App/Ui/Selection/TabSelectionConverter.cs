/*
 * Chooses a data template for a list item: "selected" when the item is the very object the
 * container's SelectedItem holds, otherwise "normal".
 */
namespace App.Ui.Selection
{
    [global::Annotations.RegisteredName("TabPlayerTS")]
    class TabSelectionConverter : Login.Templates.TemplateSelectorBase
    {
        public static void Dummy() { }
        
        public override App.Templates.DataTemplate SelectTemplate(object item, global::Dependency.ViewModelBase container)
        {
            App.Items2.ItemsControl list = (object)container as App.Items2.ItemsControl;
            
            object selected = list.SelectedItem;
            
            // This is reference equality, so an equal but distinct object gets "normal".
            if (object.ReferenceEquals(item, selected))
            {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }
    }
}
