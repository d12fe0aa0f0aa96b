/*
 * Chooses between two named templates by testing whether the value is the owning ItemsControl's
 * current SelectedItem.
 */
using App.Items2;
using App.Templates;
using global::Dependency;
using Login.Templates;

namespace ArmorBagSelectors
{
	[global::Annotations.RegisteredName("ArmorBagItemTemplateSelector")]
	internal class ArmorBagItemTemplateSelector : TemplateSelectorBase
	{
		public override DataTemplate SelectTemplate(object pValue, ViewModelBase pOwner)
		{
			ItemsControl cMultiSelector = pOwner as ItemsControl;
			object selected = cMultiSelector.SelectedItem;
			// Reference equality means an equal but distinct object still gets the "normal"
			// template.
			if (global::System.Object.ReferenceEquals(pValue, selected))
			{
				return FindTemplate("selected");
			}
			return FindTemplate("normal");
		}
	}
}
