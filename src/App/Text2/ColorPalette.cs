/*
 * Holds bracketed colour tag strings that callers prepend to text. It also maps the short codes c1
 * to c10 to those tags and maps levels to colours. The static constructor assigns the tags first
 * and then builds ColorCodes from them, and that order must be kept.
 */
namespace App.Text2
{
	public static class ColorPalette
	{
		public static string DefaultColor;

		public static string WhiteColor;

		public static string GreenColor;

		public static string CyanColor;

		public static string PurpleColor;

		public static string YellowColor;

		public static string OrangeColor;

		public static string RedColor;

		public static string BrownColor;

		public static string GrayColor;

		public static global::System.Collections.Generic.Dictionary<string, string> ColorCodes;

		/// <summary>
		/// The key is lowercased before lookup, so "C3" finds the c3 entry; an unknown key returns
		/// DefaultColor.
		/// </summary>
		public static string GetColorCode(string key)
		{
			if (ColorPalette.ColorCodes.ContainsKey(key.ToLower()))
			{
				return ColorPalette.ColorCodes[key.ToLower()];
			}
			return ColorPalette.DefaultColor;
		}

		static ColorPalette()
		{
            ColorPalette.DefaultColor = "[e6c792]";
            ColorPalette.WhiteColor = "[ffffff]";
            ColorPalette.GreenColor = "[28d800]";
            ColorPalette.CyanColor = "[00fff6]";
            ColorPalette.PurpleColor = "[f000ff]";
            ColorPalette.YellowColor = "[ffd801]";
            ColorPalette.OrangeColor = "[ff8400]";
            ColorPalette.RedColor = "[ff0000]";
            ColorPalette.BrownColor = "[432600]";
            ColorPalette.GrayColor = "[969696]";
			// The dictionary stores the tag strings as they are at this point. Reassigning a
			// public colour field later does not change its ColorCodes entry. GetLevelColor reads
			// the fields on each call, so it does see the new value.
			System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
			dictionary.Add("c1", ColorPalette.DefaultColor);
			dictionary.Add("c2", ColorPalette.WhiteColor);
			dictionary.Add("c3", ColorPalette.GreenColor);
			dictionary.Add("c4", ColorPalette.CyanColor);
			dictionary.Add("c5", ColorPalette.PurpleColor);
			dictionary.Add("c6", ColorPalette.YellowColor);
			dictionary.Add("c7", ColorPalette.OrangeColor);
			dictionary.Add("c8", ColorPalette.RedColor);
			dictionary.Add("c9", ColorPalette.BrownColor);
			dictionary.Add("c10", ColorPalette.GrayColor);
			ColorPalette.ColorCodes = dictionary;
		}

		/// <summary>
		/// Levels 0 to 7 index the table below, so level 2 gives GreenColor and level 7 gives
		/// RedColor. Negative or larger levels fall back to GrayColor, the same result as level 0.
		/// </summary>
		public static string GetLevelColor(int level)
		{
			string[] array = new string[]
			{
				ColorPalette.GrayColor,
				ColorPalette.WhiteColor,
				ColorPalette.GreenColor,
				ColorPalette.CyanColor,
				ColorPalette.PurpleColor,
				ColorPalette.YellowColor,
				ColorPalette.OrangeColor,
				ColorPalette.RedColor
			};
			if (level >= 0 && level < array.Length)
			{
				return array[level];
			}
			return ColorPalette.GrayColor;
		}
	}
}
