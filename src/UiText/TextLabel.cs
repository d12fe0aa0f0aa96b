/*
 * View model exposing one bindable Text, which defaults to an empty string and is set by either
 * constructor. The second constructor also keeps a caller's object in extraData.
 */
using App.Bindings2;

namespace UiText
{
    public class TextLabel : global::Dependency.ViewModelBase
    {
        // 成员属性

        public static BindableProperty TextProperty = BindableProperty.Register("Text", typeof(string), typeof(TextLabel), new global::App.Bindings.Sources.PropertyMetadata(""));

        public object extraData;

        public TextLabel(string text)
        {
            SetValue(TextProperty, text);
        }

        public TextLabel(string text, object data)
        {
            extraData = data;
            SetValue(TextProperty, text);
        }
    }
}
