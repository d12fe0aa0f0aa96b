/*
 * Picks the "selected" template for the item that is the container's current SelectedItem and
 * "normal" for every other item, comparing by reference.
 */
using Annotations;
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace App.Partners.Selection
{
	[RegisteredName("PartnerRecruitSelector")]
	internal class PartnerRecruitSelector : TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate(object item, ViewModelBase container)
		{
			if (object.ReferenceEquals(item, ((ItemsControl)(object)container).SelectedItem))
			{
				return FindTemplate("selected");
			}
			return FindTemplate("normal");
		}
	}
}
