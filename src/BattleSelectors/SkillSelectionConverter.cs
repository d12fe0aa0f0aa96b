/*
 * Chooses the item template for a skill list: the item that is the list's current selection gets
 * the "selected" template and every other item gets "normal".
 */
namespace BattleSelectors
{
	[Annotations.RegisteredName("BattleSkillSelector")]
	internal class SkillSelectionConverter : Login.Templates.TemplateSelectorBase
	{
		public override App.Templates.DataTemplate SelectTemplate(object item, global::Dependency.ViewModelBase e)
		{
			App.Items2.ItemsControl dow = e as App.Items2.ItemsControl;
			object selectedItem = dow.SelectedItem;
			if (object.ReferenceEquals(item, selectedItem))
			{
				return this.FindTemplate("selected");
			}
			return this.FindTemplate("normal");
		}
	}
}
