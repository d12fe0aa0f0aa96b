/*
 * Converts a Visibility to true only when it is Visible; null or any other input gives false, and
 * type and param are ignored.
 */
using System;
using App.Converters;
using App.Attributes;
using Visibility = App2.GuiCore.Visibility;

namespace App.Converters
{
	[Name("ConvertToBool")]
	internal class ConvertToBoolConverter : ValueConverter
	{
		public object ConvertValue(object value, Type type, object param)
		{
			if (value is Visibility)
			{
				return (Visibility)value == Visibility.Visible;
			}
			return false;
		}
	}
}
