/*
 * Bindable wrapper around one string: the constructor stores the given name in TextProperty, which
 * the static constructor registers before any instance exists.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;
namespace App.TextItems
{
	public class TextItem : ViewModelBase
	{
		public static readonly BindableProperty TextProperty;
		public static void Dummy()
		{
		}
		public TextItem(string name)
		{
			SetValue(TextProperty, name);
		}
		static TextItem()
		{
			TextProperty = BindableProperty.Register("Text", typeof(string), typeof(TextItem), new PropertyMetadata(""));
		}
	}
}
