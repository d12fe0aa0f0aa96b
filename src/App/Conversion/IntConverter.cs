/*
 * Converts to int only: an int passes through, a string is parsed (0 when parsing fails), and
 * anything else or any other target type yields null.
 */
using System;

namespace App.Conversion
{
	public class IntConverter : App.Converters.ValueConverter
	{
		public object ConvertValue(object value, Type targetType, object parameter)
		{
			if (targetType == typeof(int))
			{
				if (value is int)
				{
					return value;
				}
				if (value is string)
				{
					int result = 0;
					int.TryParse(value.ToString(), out result);
					return result;
				}
			}
			return null;
		}
	}
}
