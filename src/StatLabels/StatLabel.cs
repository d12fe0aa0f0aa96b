/*
 * Bindable pair of display strings, LabelName and LabelValue, set by the constructor; both
 * properties default to null.
 */
using global::Dependency;

namespace StatLabels
{
	internal class StatLabel : ViewModelBase
	{
		public static global::App.Bindings2.BindableProperty LabelName = global::App.Bindings2.BindableProperty.Register("LabelName", typeof(string), typeof(StatLabel), new global::App.Bindings.Sources.PropertyMetadata(null));
		public static global::App.Bindings2.BindableProperty LabelValue = global::App.Bindings2.BindableProperty.Register("LabelValue", typeof(string), typeof(StatLabel), new global::App.Bindings.Sources.PropertyMetadata(null));

		/// <summary>
		/// No other member of this class sets either property, so the pair stays as constructed.
		/// </summary>
		public StatLabel(string sName, string sValue)
		{
			SetValue(LabelName, sName);
			SetValue(LabelValue, sValue);
		}
	}
}
