/*
 * Chooses "selected" for the ItemsControl's currently selected item and "normal" for every other
 * item.
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace OppsTemplates
{
	[RegisteredName("OppsTemplateSelector")]
	internal class OppsTemplateSelector : TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate(object item, ViewModelBase container)
		{
			ItemsControl itemsControl = (object)container as ItemsControl;
			object selectedItem = itemsControl.SelectedItem;
			DataTemplate result;
			// Identity is compared, not equality, so only the exact selected object gets the
			// selected template.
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
