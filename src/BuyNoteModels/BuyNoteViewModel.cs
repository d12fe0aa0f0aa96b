/*
 * View model whose bindable Message property is copied into the public message field on every
 * change; the buy-note dialog parses that field as the amount.
 */
using global::Dependency;
using App.Bindings2;


namespace BuyNoteModels
{
	/// <summary>
	/// This class is the view model of the buy note dialog
	/// </summary>
	class BuyNoteViewModel : ViewModelBase
	{
		#region attributes
		/// <summary>
		/// The property defaults to an empty string, but the field stays null until the first
		/// change.
		/// </summary>
		public static BindableProperty MessageProperty = BindableProperty.Register("Message", typeof (string), typeof (BuyNoteViewModel), new global::App.Bindings.Sources.PropertyMetadata(""));

		public string message;
		#endregion

		public static void Dummy() { }

		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == MessageProperty)
			{
				message = newValue.ToString();
			}
		}
	} 
} 
