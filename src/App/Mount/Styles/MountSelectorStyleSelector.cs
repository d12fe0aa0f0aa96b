/*
 * Picks the template for one list item: "selected" when the item is the very object held in the
 * container's SelectedItem, otherwise "normal". An equal but distinct object gets "normal", and a
 * container that is not an ItemsControl makes the cast throw.
 */
namespace App.Mount.Styles
{
	[global::Annotations.RegisteredName("MountSelector")]
	internal class MountSelectorStyleSelector : global::Login.Templates.TemplateSelectorBase
	{
		public override global::App.Templates.DataTemplate SelectTemplate(object item, global::Dependency.ViewModelBase container)
		{
			 global::App.Items2.ItemsControl itemsControl = ((global::App.Items2.ItemsControl)container);
            object selected = itemsControl.SelectedItem;
            if (object.ReferenceEquals(item, selected))
            {
                return this.FindTemplate("selected");
            }
            return this.FindTemplate("normal");
		}
	}
}
