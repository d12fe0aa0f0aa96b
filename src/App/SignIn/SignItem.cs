/*
 * Calendar cell view model. Type is fixed at construction and read by the template selector, while
 * the two bound strings carry the cell text and the today-background value.
 */
using UnityEngine;
using App.Bindings2;
using Dependency;

namespace App.SignIn
{
    class SignItem:ViewModelBase
	{
        public enum SignItemType
        {
            Empty,
            Normal,
            NormalSigned,
        }

        public SignItemType Type
        {
            get;
            private set;
        }

      
        /// <summary>
        /// ShowTodayBackground is a string rather than a visibility value, and the constructor
        /// stores the backok argument as given.
        /// </summary>
        public static BindableProperty ShowTodayBackground = BindableProperty.Register("ShowTodayBackground", typeof(string), typeof(SignItem), new global::App.Bindings.Sources.PropertyMetadata(default(string)));
        public static BindableProperty TextContent = BindableProperty.Register("TextContent", typeof(string), typeof(SignItem), new global::App.Bindings.Sources.PropertyMetadata(default(string)));

        public SignItem(SignItemType type, string text, string backok)
        {
            this.Type = type;
            this.SetValue(ShowTodayBackground, backok);
            this.SetValue(TextContent, text);
           
        }
    }
}
