/*
 * Gives a material list entry the "selected" template when it is the same object as the
 * container's SelectedItem, otherwise the "normal" one.
 */
using global::Dependency;
using Annotations;
using App.Templates;
using App.Items2;
using Login.Templates;

namespace MaterialTemplate
{
    [RegisteredName("CompoundMaterialTemplateSelector")]
    class CompoundMaterialTemplateSelector : TemplateSelectorBase
    {
        #region 方法
        public override DataTemplate SelectTemplate(object
            item, ViewModelBase container)
        {
            // Works only with an ItemsControl container, and its SelectedItem is compared by
            // reference rather than by equality.
            ItemsControl tmpList = container as ItemsControl;
            object selectedItem = tmpList.SelectedItem;
            if (object.ReferenceEquals(item, selectedItem))
            {
                return this.FindTemplate("selected");
            }
            return this.FindTemplate("normal");

        }
        #endregion
    }
}
