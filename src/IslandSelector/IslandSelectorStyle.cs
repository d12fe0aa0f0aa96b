/*
 * Chooses the item template for the island list: the item that is the host control's current
 * selection, compared by reference, gets "selected", and every other item gets "normal".
 */
namespace IslandSelector {
    using Annotations;
    using App.Items2;
    using App.Templates;
    using global::Dependency;
    using Login.Templates;

    [RegisteredName("IslandSelector")]
    internal class IslandSelectorStyle : TemplateSelectorBase {
        public IslandSelectorStyle() {
        }

        public override DataTemplate SelectTemplate(object item, ViewModelBase host) {
            ItemsControl control = host as ItemsControl;
            object selected = control.SelectedItem;
            if (object.ReferenceEquals(item, selected)) {
                return FindTemplate("selected");
            }
            return FindTemplate("normal");
        }
    }
}
