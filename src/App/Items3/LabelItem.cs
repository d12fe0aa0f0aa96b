/*
 * View-model item that stores one string in the bindable property S, registered on LabelItem with
 * a null default and set by the constructor.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace App.Items3
{
    class LabelItem : ViewModelBase
    {
        public static readonly BindableProperty SProperty = BindableProperty.Register("S", typeof(string), typeof(LabelItem), new PropertyMetadata(null));
        public static void Dummy() { }

        public LabelItem(string s)
        {
            SetValue(SProperty, s);
        }
    }
}
