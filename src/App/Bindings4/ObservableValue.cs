using agz;
using App.Binding2;
using App.BindingCore;
using App.Bindings.Paths;
using App.Bindings2;
using DataContextSources;
using Dependency;

namespace App.Bindings4
{
	public class ObservableValue : BindingEntry
	{
		public static ObservableValue Create(ViewModelBase host, BindableProperty property, DataBinding binding)
		{
			return new ObservableValue(binding) {
				isRequired = binding.GetIsRequired()
			};
		}

		public ObservableValue(DataBinding binding)
		{
			source = binding.GetFallbackValue();
			path = binding.Path;
			converter = binding.Converter;
			converterParameter = binding.GetSourceValue();
		}

		public override object GetValue()
		{
			if (path == null)
			{
				object obj = source;
				if (obj is DataContextSource)
				{
					return ((DataContextSource)obj).GetDataContext();
				}
				return source;
			}
			else
			{
				return path.GetValue(source);
			}
		}

		public override object GetTargetNullValue()
		{
			return source;
		}

		public void SetValue(object value)
		{
			if (path != null)
			{
				path.SetValue(source, value);
			}
		}

		public override bool CanWriteBack()
		{
			// SetValue writes through the path, so without one there is nothing to write to.
			return path != null;
		}

		public override ValueConverter GetConverter()
		{
			return converter;
		}

		public override object GetConverterParameter()
		{
			return converterParameter;
		}

		public void UpdateTarget(object sender, string propertyName)
		{
			target.SetValue(targetProperty, GetConvertedValue(targetProperty.GetPropertyType()));
		}

		public override bool GetIsRequired()
		{
			return isRequired;
		}

		private object source;

		private BindingPath path;

		private ValueConverter converter;

		private object converterParameter;

		private ViewModelBase target;

		private BindableProperty targetProperty;

		private bool isRequired;
	}
}
