/*
 * Chooses templates for the tavern list, registered as UIPubTS: "selected" for the item that is
 * the container's current selection and "normal" for every other item.
 */
namespace PubTemplates
{
    using App.Items2;
    using App.Templates;
    using global::Dependency;
    using Login.Templates;

    /// <summary>
    /// 酒馆列表项模板选择器
    /// </summary>
    [Annotations.RegisteredName("UIPubTS")]
    internal class SelectedItemTemplateSelector : TemplateSelectorBase
    {
        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public SelectedItemTemplateSelector()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
        }
        #endregion

        #region 方法
        public override DataTemplate SelectTemplate(
            object item, ViewModelBase container)
        {
            // The container is expected to be an ItemsControl; any other type makes itemsControl
            // null, and the next line throws.
            ItemsControl itemsControl = (object)container as ItemsControl;
            object selectedItem = itemsControl.SelectedItem;
            // Reference identity, not value equality, decides the match.
            if (ReferenceEquals(item, selectedItem))
            {
                return this.FindTemplate("selected");
            }

            return this.FindTemplate("normal");
        }
        #endregion
    }
}
