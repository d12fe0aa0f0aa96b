/*
 * Reads and writes one property on a source object, given either as a descriptor or by name. Both
 * directions first replace a data context source with its data context, and a null result means
 * there is nothing to do. View models go through their bindable property system, where a name is
 * looked up on the object's runtime type if no descriptor was given. Writes to any other object
 * use cached reflection, and reads from them throw.
 */
using App.Bindings2;
using AbstractModels;
using DataContextSources;
using Dependency;
using Logging;
using System;
using System.Reflection;

namespace App.Bindings.Paths
{
	public class BindingPath : ModelBase
	{
		public BindingPath(BindableProperty property)
		{
			this.property = property;
		}

		public BindingPath(string propertyName)
		{
			this.propertyName = propertyName;
		}

		/// <summary>
		/// The value parameter is the object that holds the property, and baseValue is what gets
		/// written into it.
		/// </summary>
		public void SetValue(object value, object baseValue)
		{
			if (value is DataContextSource)
			{
				value = ((DataContextSource)value).GetDataContext();
			}
			if (value == null)
			{
				return;
			}
			if (value is ViewModelBase)
			{
				ViewModelBase viewModel = value as ViewModelBase;
				if (property != null)
				{
					viewModel.SetValue(property, baseValue);
				}
				else
				{
					BindableProperty path = BindableProperty.FindRegistered(propertyName, value.GetType());
					viewModel.SetValue(path, baseValue);
				}
			}
			else
			{
				// If the object has no property with that name, the write is skipped without any
				// error.
				PropertyInfo propertyInfo = BindableProperty.GetCachedPropertyInfo(value.GetType(), propertyName);
				if (propertyInfo != null)
				{
					if (!propertyInfo.CanWrite)
					{
						throw new Exception("can't set readonly property: " + propertyInfo.Name);
					}
					propertyInfo.SetValue(value, baseValue, null);
				}
			}
		}

		public object GetValue(object value)
		{
			if (value is DataContextSource)
			{
				value = ((DataContextSource)value).GetDataContext();
			}
			if (value == null)
			{
				// A missing source returns UnsetValue instead of null.
				return BindableProperty.UnsetValue;
			}
			if (value is ViewModelBase)
			{
				ViewModelBase viewModel = value as ViewModelBase;
				if (property != null)
				{
					return viewModel.GetValue(property);
				}
				BindableProperty path = BindableProperty.FindRegistered(propertyName, value.GetType());
				if (path == null)
				{
					DebugLog.LogError(string.Format("invalid property: {0} on object {1}", propertyName, value));
				}
				return viewModel.GetValue(path);
			}
			throw new NotSupportedException();
		}

		public BindableProperty GetPropertyDescriptor()
		{
			return property;
		}

		/// <summary>
		/// Returns the given descriptor, or looks it up by name on the runtime type of base0. If
		/// nothing is found, it logs the error, prints every registered property and returns null.
		/// </summary>
		public BindableProperty ResolvePropertyDescriptor(object base0)
		{
			if (property == null)
			{
				BindableProperty path = BindableProperty.FindRegistered(propertyName, base0.GetType());
				if (path == null)
				{
					DebugLog.LogError(string.Format("Property not exists: {0}, type: {1}", propertyName, base0.GetType().FullName));
					BindableProperty.DebugPrintAll();
				}
				return path;
			}
			return property;
		}

		private BindableProperty property;

		private string propertyName;
	}
}
