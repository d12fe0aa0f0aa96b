/*
 * A bindable view model with two count strings and a boolean for a button. Each setter writes one
 * property, and the class keeps no state of its own beyond those values.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Ui.Counter
{
	internal class CounterViewModel : ViewModelBase
	{
		public static BindableProperty CountProperty;

		public static BindableProperty Count2Property;

		public static BindableProperty Btn1Property;

		static CounterViewModel()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
			CounterViewModel.CountProperty = BindableProperty.Register("Count", typeof(string), typeof(CounterViewModel), new PropertyMetadata(""));
			CounterViewModel.Count2Property = BindableProperty.Register("Count2", typeof(string), typeof(CounterViewModel), new PropertyMetadata(""));
			// `Btn1` defaults to true until `SetButton1Value` changes it. The two counts default
			// to empty strings.
			CounterViewModel.Btn1Property = BindableProperty.Register("Btn1", typeof(bool), typeof(CounterViewModel), new PropertyMetadata(true));
		}

		public CounterViewModel()
		{
			Bootstrapper.Bootstrap3.EnsureInitialized();
		}

		public void SetButton1Value(bool value)
		{
			this.SetValue(CounterViewModel.Btn1Property, value);
		}

		public void SetCount(string value)
		{
			this.SetValue(CounterViewModel.CountProperty, value);
		}

		public void SetCount2(string value)
		{
			this.SetValue(CounterViewModel.Count2Property, value);
		}
	}
}
