/*
 * Chooses the "selected" data template for the list entry that is, by reference, the container's
 * SelectedItem, and "normal" for every other entry.
 */
using global::Dependency;
using Annotations;
using App.Templates;
using App.Items2;
using Login.Templates;

namespace KeyTemplate
{
    [RegisteredName("KeyTemplateSelector")]
    class KeyTemplateSelector : TemplateSelectorBase
    {
        #region 方法
        public override DataTemplate SelectTemplate(object
           item, ViewModelBase container)
        {
            // The container must be an ItemsControl; any other type gives a null here and a
            // NullReferenceException on the next line.
            ItemsControl tmpList = container as ItemsControl;
            object SelectedItem = tmpList.SelectedItem;
            if (object.ReferenceEquals(item, SelectedItem))
            {
                return this.FindTemplate("selected");
            }
            return this.FindTemplate("normal");

        }
        #endregion
    }
}
