/*
 * Holds the amount typed into the reward dialog. The constructor seeds MessageProperty with "1",
 * and OnPropertyChanged copies each new value into the Message field that RewardAnyView parses.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;
namespace App.RewardModel
{
	internal class RewardModel2 : ViewModelBase
	{
		public static BindableProperty MessageProperty;
		public string Message;
		public static void Dummy()
		{
		}
		public RewardModel2()
		{
			SetValue(MessageProperty, "1");
		}
		protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
		{
			base.OnPropertyChanged(property, oldValue, newValue);
			if (property == MessageProperty)
			{
				Message = newValue.ToString();
			}
		}
		static RewardModel2()
		{
			MessageProperty = BindableProperty.Register("Message", typeof(string), typeof(RewardModel2), new PropertyMetadata(""));
		}
	}
}
