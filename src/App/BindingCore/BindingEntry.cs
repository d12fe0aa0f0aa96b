using System;

namespace App.BindingCore
{
	public abstract class BindingEntry : bc.ModelBase
	{
		public abstract object GetValue();

		public abstract agz.ValueConverter GetConverter();

		public abstract object GetConverterParameter();

		public abstract bool GetIsRequired();

		public abstract object GetTargetNullValue();

		public abstract void Initialize(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property);

		public abstract void Initialize(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property, Type targetType);

		public abstract void Finish(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property);

		public abstract void Finish(Dependency.ViewModelBase viewModel, App.Bindings2.BindableProperty property, Type targetType);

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
