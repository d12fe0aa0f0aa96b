/*
 * A view model holding one bindable string, Text, which the constructor sets from its argument so
 * a bound label can show it.
 */
using UnityEngine;

namespace Login.Common
{
    // 文本
    //Text
    public class TextLabel : global::Dependency.ViewModelBase
    {
        // Property定义
        public static readonly App.Bindings2.BindableProperty Text;



        // Dummy方法
        public static void Dummy()
        {
        }

        // Constructors
        public TextLabel(string p1) // Text
            : base()
        {
            SetValue(Text, p1);
        }

        // Static Constructor
		static TextLabel()
		{
			// Text is registered as a string property whose default is an empty string.
			Text = App.Bindings2.BindableProperty.Register("Text", typeof(string), typeof(TextLabel), new global::App.Bindings.Sources.PropertyMetadata(""));
		}
	}
}
