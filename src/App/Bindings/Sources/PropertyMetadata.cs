/*
 * Holds a property's default value and its change handler; the shorter constructors leave the
 * handler and the default getter null.
 */
using App.Bindings2;
using System;

namespace App.Bindings.Sources
{
	public class PropertyMetadata
	{
		public PropertyMetadata(object defaultValue) : this(defaultValue, null, null)
		{
		}

		public PropertyMetadata(object defaultValue, BindableProperty.ValueChangedHandler changedHandler) : this(defaultValue, changedHandler, null)
		{
		}

		public PropertyMetadata(object defaultValue, BindableProperty.ValueChangedHandler changedHandler, Func<object, object> defValueGetter)
		{
			this.changedHandler = changedHandler;
			this.defaultValue = defaultValue;
			defaultValueGetter = defValueGetter;
		}

		public BindableProperty.ValueChangedHandler GetChangedHandler()
		{
			return changedHandler;
		}

		/// <summary>
		/// If a getter is set, each call returns getter(defaultValue), so the default can be
		/// computed on every call; otherwise every call returns the same stored object.
		/// </summary>
		public object GetDefaultValue()
		{
			if (defaultValueGetter != null)
			{
				return defaultValueGetter(defaultValue);
			}
			return defaultValue;
		}

		private BindableProperty.ValueChangedHandler changedHandler;

		private object defaultValue;

		private Func<object, object> defaultValueGetter;
	}
}
