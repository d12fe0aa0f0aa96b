/*
 * Chooses the partner list template: "selected" only when the item is the same reference as the
 * ItemsControl container's SelectedItem, and "normal" for every other item, including equal but
 * distinct objects.
 */
namespace App.Partner.Styles
{
	[global::Annotations.RegisteredName("PartnerTS")]
	internal class PartnerTsStyleSelector : global::Login.Templates.TemplateSelectorBase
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
