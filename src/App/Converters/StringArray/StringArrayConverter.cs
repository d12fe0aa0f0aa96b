/*
 * Splits comma-separated text into a string array.
 */
using App.Converters;
using System;

namespace App.Converters.StringArray
{
    /**
     * 文字列を文字列配列に変換するConverter
     */
    class StringArrayConverter : ITypeConverter
    {
        public object ConvertValue(string valueText)
        {
            // Items are not trimmed: "a, b" gives "a" and " b".
            return valueText.Split(',');
        }

        public Type ConvertType
        {
            get { return typeof(string[]); }
        }
    }
}
