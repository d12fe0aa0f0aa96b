/*
 * Converts a color name into a SolidBrush, using the color table from ColorConverter, and reports
 * BrushBase as its type.
 */
using App.Brushes;
using SolidBrushes;
using App.Converters;
using App.Converters.Color;
using System;

namespace App.Converters.ColorWrapper
{
	/**
	 * ViewStyleでのコンバータ
	 */
	class WrappedColorConverter : ITypeConverter
	{
		public object ConvertValue(string valueText)
		{
			// The text is not lowercased here, so "Red" misses the lowercase keys and yields null.
			if (ColorConverter.NamedColors.ContainsKey(valueText))
				return new SolidBrush(ColorConverter.NamedColors[valueText]);
			return null;
		}

		public Type ConvertType
		{
			get { return typeof(BrushBase); }
		}
	}

}
