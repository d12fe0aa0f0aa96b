/*
 * Holds a label's name, value and icon as bindable properties, all set once in the constructor.
 * The name and value get the palette's default color prefix; the icon is stored unchanged.
 */
namespace App.Labels3
{
    using App.Bindings2;
    using App.Text2;
    using global::App.Bindings.Sources;
    using global::Dependency;

    public class LabelViewModel : ViewModelBase
    {
        public static BindableProperty LabelNameProperty = BindableProperty.Register("LabelName", typeof(string), typeof(LabelViewModel), new PropertyMetadata(string.Empty, null));
        public static BindableProperty LabelValueProperty = BindableProperty.Register("LabelValue", typeof(string), typeof(LabelViewModel), new PropertyMetadata(string.Empty, null));
        /// <summary>
        /// The default here is the four-letter text "null", not a null reference. It matches the
        /// constructor's optional argument, so omitting the icon gives the same value either way.
        /// </summary>
        public static BindableProperty LabelIconProperty = BindableProperty.Register("LabelIcon", typeof(string), typeof(LabelViewModel), new PropertyMetadata("null"));

        public LabelViewModel(string labelName, string labelValue, string labelIcon = "null")
        {
            this.SetValue(LabelNameProperty, "" + ColorPalette.DefaultColor + labelName);
            this.SetValue(LabelValueProperty, "" + ColorPalette.DefaultColor + labelValue);
            this.SetValue(LabelIconProperty, labelIcon);
        }
    }
}
