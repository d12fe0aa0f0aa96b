using System;

namespace App.BindingCore
{
	public abstract class BindingEntry : AbstractModels.ModelBase
	{
		public abstract object GetValue();

		public abstract App.Converters.ValueConverter GetConverter();

		public abstract object GetConverterParameter();

		public abstract bool GetIsRequired();

		public abstract object GetTargetNullValue();

		public abstract void Initialize(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property);

		public abstract void Initialize(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property, Type targetType);

		public abstract void Finish(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property);

		public abstract void Finish(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property, Type targetType);

		// Initialize and Finish under the names the view model uses when it attaches and detaches
		// an entry.
		public void Attach(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property)
		{
			Initialize(viewModel, property);
		}

		public void Attach(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property, Type targetType)
		{
			Initialize(viewModel, property, targetType);
		}

		public void Detach(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property)
		{
			Finish(viewModel, property);
		}

		public void Detach(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property, Type targetType)
		{
			Finish(viewModel, property, targetType);
		}

		/// <summary>
		/// Whether a value set on the target can be written back to the source; only an entry
		/// with a path to a source member can.
		/// </summary>
		public virtual bool CanWriteBack()
		{
			return false;
		}

		/// <summary>
		/// Order matters: the converter runs first and null returns as is. A string target then
		/// takes ToString of any value. Only after that is the type checked.
		/// </summary>
		public object GetConvertedValue(Type targetType)
		{
			object obj = GetValue();
			if (GetConverter() != null)
			{
				obj = GetConverter().ConvertValue(obj, targetType, GetConverterParameter());
			}
			if (obj == null)
			{
				return obj;
			}
			if (targetType == typeof(string))
			{
				return obj.ToString();
			}
			// UnsetValue skips the type check. Any other value that is not an instance of
			// targetType throws.
			if (obj != null && obj != App.Bindings2.BindableProperty.UnsetValue && !targetType.IsInstanceOfType(obj))
			{
				throw new Exception("invalid value type or invalid converter: " + obj.ToString());
			}
			return obj;
		}
	}
}
