using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;
namespace SoulBinding
{
    /// <summary>
    /// 互动界面列表DataTemplateSelector
    /// </summary>
    [RegisteredName("TabInteractionSoulDCTS")]
    class ServantStyleSelector : TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object item, ViewModelBase parent)
        {
            ItemsControl lash = (object)parent as ItemsControl;
            object SelectedItem = lash.SelectedItem;
            if (object.ReferenceEquals(item, SelectedItem))
            {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }
    }
}
