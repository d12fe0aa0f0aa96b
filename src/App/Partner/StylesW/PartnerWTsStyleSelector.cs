/*
 * Gives a list item the "selected" template when it is the exact object in the container's
 * SelectedItem, else "normal". The container is cast to ItemsControl, so any other container type
 * throws.
 */
namespace App.Partner.StylesW
{
	[global::Annotations.RegisteredName("PartnerWTS")]
	internal class PartnerWTsStyleSelector : global::Login.Templates.TemplateSelectorBase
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
