/*
 * Gives the "selected" template to the item that is the container's current selection and the
 * "normal" template to every other item.
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace OppsRecordsTemplates
{
	[RegisteredName("OppsRecordsTemplateSelector")]
	internal class OppsRecordsTemplateSelector : TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate(object item, ViewModelBase container)
		{
			ItemsControl itemsControl = (object)container as ItemsControl;
			object selectedItem = itemsControl.SelectedItem;
			DataTemplate result;
			// This is a reference comparison, so an item that is equal to the selection but is a
			// different object gets "normal".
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
