/*
 * Picks the row template for the application list: the item that is the list control's current
 * selection gets "selected", and every other item gets "normal".
 */
namespace App.Army.ApplyStyle
{
    using global::Annotations;
    using App.Items2;
    using App.Templates;
    using global::Dependency;
    using Login.Templates;

    [RegisteredName("TabArmyApplyTS")]
    internal class ApplyStateConverter : TemplateSelectorBase
    {
        public override DataTemplate SelectTemplate(object a, ViewModelBase b)
        {
            // Expects b to be the list control itself, and compares the item with its selection by
            // reference.
            ItemsControl control = b as ItemsControl;
            object selected = control.SelectedItem;
            if (ReferenceEquals(a, selected))
            {
                return this.FindTemplate("selected");
            }
            return this.FindTemplate("normal");
        }
    }
}
