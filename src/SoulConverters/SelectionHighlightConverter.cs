/*
 * Picks the "selected" template for the item that is, by reference, the ItemsControl's current
 * SelectedItem, and "normal" for all other items.
 */
using global::Dependency;
using Annotations;
using App.Templates;
using App.Items2;
using Login.Templates;

namespace SoulConverters
{
[RegisteredName("TabEnslavedSoulTS")]
internal class SelectionHighlightConverter : TemplateSelectorBase
{

	public override DataTemplate SelectTemplate(object dataObject, ViewModelBase container)
	{
		var c = (object)container as ItemsControl;
		var item = c.SelectedItem;
		if (ReferenceEquals(dataObject, item))
		{
			return FindTemplate("selected");
		}
		else
		{
			return FindTemplate("normal");
		}
	}

}
}
