using App.Bindings2;

namespace Labels
{
    class PlainTextLabel : eh.ViewModelBase
    {
        // 成员属性

        public static BindableProperty LabelTextProperty = BindableProperty.Register("Text", typeof(string), typeof(PlainTextLabel), new aqf.PropertyMetadata(null));

        public PlainTextLabel(string text)
        {
            geb(LabelTextProperty, text);
        }
    }
}
