/*
 * Picks the template named selected for the parent list's currently selected item and the one
 * named normal for every other item.
 */
using App.Templates;
using App.Items2;
using Annotations;
using global::Dependency;
using Login.Templates;

namespace App.Templates2
{
    [RegisteredName("TestTemplateSelector")]
    class TestTemplateSelector : TemplateSelectorBase
    {
        public static void Dummy() { }

        public override DataTemplate SelectTemplate(object item, ViewModelBase parentView)
        {
            // parentView must be an ItemsControl; otherwise view is null and reading SelectedItem
            // throws.
            ItemsControl view = parentView as ItemsControl;
            object tSelectedItem = view.SelectedItem;
            // Reference comparison: an equal but distinct object, or a boxed value, gets the
            // normal template.
            if (object.ReferenceEquals(item,tSelectedItem))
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
