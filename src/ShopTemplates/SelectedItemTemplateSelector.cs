/*
 * Picks the template for a list entry: the entry that is the same object as the container's
 * SelectedItem gets the "selected" template, and every other entry gets "normal".
 */
using Annotations;
using App.Items2;
using App.Templates;
using Login.Templates;
using Dependency;

namespace ShopTemplates
{
    [RegisteredName("ItemsTemplateSelector")]
    class SelectedItemTemplateSelector : TemplateSelectorBase
    {
        /// <summary>
        /// 返回对应的模板
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, ViewModelBase container)
        {
            // The container is cast to ItemsControl, so this selector expects to be used by an
            // ItemsControl.
            var panel = container as ItemsControl;
            if (ReferenceEquals(item, panel.SelectedItem))
                return FindTemplate("selected");
            else
                return FindTemplate("normal");
        }
    }
}
