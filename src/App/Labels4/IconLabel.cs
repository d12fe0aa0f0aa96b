/*
 * Holds a text label with an optional icon as bindable values, plus a visibility flag that tells
 * the view whether to draw the icon.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;
using x;

namespace App.Labels4
{
    class IconLabel : ViewModelBase
    {
        public static BindableProperty TextProperty;
        public static BindableProperty IconProperty;
        public static BindableProperty IconVisibilityProperty;

        /// <summary>
        /// Both constructors set IconVisibility explicitly instead of relying on its registered
        /// default.
        /// </summary>
        public IconLabel(string icon, string text)
        {
            this.SetValue(IconProperty, icon);
            this.SetValue(TextProperty, text);
            this.SetValue(IconVisibilityProperty, GuiCore.Visibility.Visible);
        }

        /// <summary>
        /// The text-only form hides the icon and never sets Icon, so Icon keeps its registered
        /// default, an empty string.
        /// </summary>
        public IconLabel(string text)
        {
            this.SetValue(TextProperty, text);
            this.SetValue(IconVisibilityProperty, GuiCore.Visibility.Hidden);
        }

        static IconLabel()
        {
            TextProperty = BindableProperty.Register("Text", typeof(string), typeof(IconLabel), new PropertyMetadata(""));
            IconProperty = BindableProperty.Register("Icon", typeof(string), typeof(IconLabel), new PropertyMetadata(""));
            // IconVisibility defaults to Visible. Only the text-only constructor changes it, to
            // Hidden.
            IconVisibilityProperty = BindableProperty.Register("IconVisibility", typeof(GuiCore.Visibility), typeof(IconLabel), new PropertyMetadata(GuiCore.Visibility.Visible));
        }
    }
}
