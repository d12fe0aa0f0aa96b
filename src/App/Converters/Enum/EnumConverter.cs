/*
 * Parses text into a member of enum type T.
 */
using App.Converters;
using System;

namespace App.Converters.Enum
{
	/**
	 * 文字列をenum値に変換するコンバータ
	 */
	class EnumConverter<T> : ITypeConverter
	{
		public object ConvertValue(string valueText)
		{
			// The true flag makes matching case-insensitive; an unknown name makes Enum.Parse
			// throw.
			return System.Enum.Parse(typeof(T), valueText, true);
		}

		public Type ConvertType
		{
			get { return typeof(T); }
		}
	}
}
