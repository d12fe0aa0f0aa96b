/*
 * View model holding one bindable Text value, which the constructor sets; the property's default
 * is null.
 */
using App.Bindings2;

namespace Labels
{
    class PlainTextLabel : global::Dependency.ViewModelBase
    {
        // 成员属性

        public static BindableProperty LabelTextProperty = BindableProperty.Register("Text", typeof(string), typeof(PlainTextLabel), new global::App.Bindings.Sources.PropertyMetadata(null));

        public PlainTextLabel(string text)
        {
            SetValue(LabelTextProperty, text);
        }
    }
}
