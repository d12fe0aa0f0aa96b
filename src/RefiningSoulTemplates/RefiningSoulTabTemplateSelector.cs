/*
 * Returns the "selected" template for the container's selected item and "normal" for all other
 * items.
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace RefiningSoulTemplates
{
	[RegisteredName("TabRefiningSoulTS")]
	internal class RefiningSoulTabTemplateSelector : TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate(object item, ViewModelBase container)
		{
			ItemsControl itemsControl = (object)container as ItemsControl;
			object selectedItem = itemsControl.SelectedItem;
			DataTemplate result;
			// A reference check: only the very object held in SelectedItem gets the selected
			// template.
			if (object.ReferenceEquals(item, selectedItem))
			{
				result = FindTemplate("selected");
			}
			else
			{
				result = FindTemplate("normal");
			}
			return result;
		}
	}
}
