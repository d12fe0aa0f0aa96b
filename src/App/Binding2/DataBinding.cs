/*
 * Holds the settings of one data binding (fallback value, path, converter, source value and a
 * required flag) and builds the view-model binding entry from them. Context reads and writes the
 * same field as the fallback value, and TwoWayBinding the same field as the required flag, so
 * setting either name changes what the other returns.
 */
namespace App.Binding2
{
	public class DataBinding : Contracts.RequestHandlerBase
	{
		private object fallbackValue;

		private App.Bindings.Paths.BindingPath path;

		private App.Converters.ValueConverter converter;

		private object sourceValue;

		private bool isRequired;

		public object GetFallbackValue()
		{
			return fallbackValue;
		}

		public void SetFallbackValue(object value)
		{
			fallbackValue = value;
		}

		public App.Bindings.Paths.BindingPath Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		public App.Converters.ValueConverter Converter
		{
			get
			{
				return converter;
			}
			set
			{
				converter = value;
			}
		}

		public object GetSourceValue()
		{
			return sourceValue;
		}

		public void SetSourceValue(object value)
		{
			sourceValue = value;
		}

		public bool GetIsRequired()
		{
			return isRequired;
		}

		public void SetIsRequired(bool value)
		{
			isRequired = value;
		}

		// The markup parser names the source object the binding's Context (the value the bound
		// entry reads through its path) and the Mode=TwoWay flag TwoWayBinding.
		public object Context
		{
			get
			{
				return fallbackValue;
			}
			set
			{
				fallbackValue = value;
			}
		}

		public bool TwoWayBinding
		{
			get
			{
				return isRequired;
			}
			set
			{
				isRequired = value;
			}
		}

		/// <summary>
		/// Hands the view model, the target property and this binding itself to
		/// ObservableValue.Create and returns the entry it builds.
		/// </summary>
		public override App.BindingCore.BindingEntry CreateResponse(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property)
		{
			return App.Bindings4.ObservableValue.Create(viewModel, property, this);
		}
	}
}
