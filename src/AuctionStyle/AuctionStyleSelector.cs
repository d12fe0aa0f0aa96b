/*
 * Picks a row template for an items control: the item that is the very same object as the
 * control's SelectedItem gets "selected", and every other item gets "normal".
 */
namespace AuctionStyle
{
	[Annotations.RegisteredName("UIAuctionTS")]
	internal class AuctionStyleSelector : Login.Templates.TemplateSelectorBase
	{
		public override App.Templates.DataTemplate SelectTemplate(object item, global::Dependency.ViewModelBase container)
		{
			App.Items2.ItemsControl itemsControl = (object)container as App.Items2.ItemsControl;
			object selectedItem = itemsControl.SelectedItem;
		    if  ( object .ReferenceEquals(item ,selectedItem  )  )
			{
				return FindTemplate("selected");
			}
			return FindTemplate("normal");
		}
	}
}
