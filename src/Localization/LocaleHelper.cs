/*
 * Maps language codes to the game's language type and fills backtick-wrapped placeholders in a
 * message.
 */
using System;

namespace Localization
{
	public static class LocaleHelper
	{
		private const char CgaSubstitutePattern = '`';

		public static x.Game.GUI.MultiLanguageType ToMultiLanguageType(string s_language)
		{
			string text = s_language;
			if (text != null)
			{
				switch (text)
				{
					case "chs":
						return x.Game.GUI.MultiLanguageType.Chinese;
					case "cht":
						return x.Game.GUI.MultiLanguageType.Traditional;
				}
			}
			throw new NotSupportedException();
		}

		public static string FormatPlaceholders(string s_msg, params object[] as_parms)
		{
			// Arguments alternate key and value: key i, wrapped in backticks, is replaced by value
			// i+1, so ("n", 5) turns "`n`" into "5".
			for (int i = 0; i < as_parms.Length; i += 2)
			{
				string value = string.Concat("`", as_parms[i], "`");
				s_msg = s_msg.Replace(value, as_parms[i + 1].ToString());
			}
			return s_msg;
		}
	}
}
