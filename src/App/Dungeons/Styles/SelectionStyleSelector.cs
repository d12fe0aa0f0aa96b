/*
 * Picks the "selected" template for the item that is, by reference, the ItemsControl container's
 * SelectedItem, and the "normal" template for every other item. It is registered under the name
 * DungeonSelector.
 */
using App.Items2;
using App.Templates;

namespace App.Dungeons.Styles
{
	[global::Annotations.RegisteredName("DungeonSelector")]
	internal class SelectionStyleSelector : Login.Templates.TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate(object item, global::Dependency.ViewModelBase container)
		{
			ItemsControl control = ((object)container) as ItemsControl;
			object selectedItem = control.SelectedItem;
			if (object.ReferenceEquals(item, selectedItem))
			{
				return this.FindTemplate("selected");
			}
			return this.FindTemplate("normal");
		}
	}
}
