/*
 * Wraps a single string as a bindable Text value so it can act as a binding source.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace App.Text
{
    class TextView : ViewModelBase
    {
        public static BindableProperty TextProperty;

        public TextView(string text)
        {
            this.SetValue(TextProperty, text);
        }

        static TextView()
        {
            TextProperty = BindableProperty.Register("Text", typeof(string), typeof(TextView), new PropertyMetadata(""));
        }
    }
}
