/*
 * Picks the row template for a list. The item that is the control's current selection, compared by
 * reference, gets the "selected" template, and every other item gets "normal".
 */
namespace TalismanStyles
{
    using Annotations;
    using App.Items2;
    using App.Templates;
    using global::Dependency;
    using Login.Templates;

    [RegisteredNameAttribute("TalismanBagSelector")]
    internal class TalismanStyleSelector : TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object item, ViewModelBase component)
        {
            ItemsControl control = (object)component as ItemsControl;
            if (ReferenceEquals(item, control.SelectedItem))
            {
                return this.FindTemplate("selected");
            }
            return this.FindTemplate("normal");
        }
    }
}
