/*
 * Maps a small set of color names to UnityEngine colors through a public static dictionary, which
 * WrappedColorConverter also reads.
 */
using System;
using System.Collections.Generic;
using App.Converters;

namespace App.Converters.Color
{
	class ColorConverter : ITypeConverter
	{
		/**
		 * 色に変換できる文字とそのColorのDictionary
		 */
		public static Dictionary<string, UnityEngine.Color> NamedColors;
		/// <summary>
		/// Fills the table once, before the class is first used; every key is lowercase.
		/// </summary>
		static ColorConverter()
		{
			NamedColors = new Dictionary<string, UnityEngine.Color>();
			NamedColors["red"] = UnityEngine.Color.red;
			NamedColors["green"] = UnityEngine.Color.green;
			NamedColors["blue"] = UnityEngine.Color.blue;
			NamedColors["black"] = UnityEngine.Color.black;
			NamedColors["white"] = UnityEngine.Color.white;
		}

		public object ConvertValue(string valueText)
		{
			// Lowercasing first lets "Red" or "RED" match the keys; an unknown name returns null
			// rather than throwing.
			valueText = valueText.ToLower();
			if (NamedColors.ContainsKey(valueText))
				return NamedColors[valueText];
			return null;
		}

		public Type ConvertType
		{
			get { return typeof(UnityEngine.Color); }
		}
	}
}
