/*
 * Wraps one message as a bindable string. The property is registered under the name "MyText", so
 * bindings must use that name rather than "Text".
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Ui.Text
{
	public class TextBinding : ViewModelBase
	{
		public static BindableProperty TextProperty;

		static TextBinding()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			TextProperty = BindableProperty.Register("MyText", typeof(string), typeof(TextBinding), new PropertyMetadata("", null));
		}

		public TextBinding(string msg)
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			this.SetValue(TextBinding.TextProperty, msg);
		}
	}
}
