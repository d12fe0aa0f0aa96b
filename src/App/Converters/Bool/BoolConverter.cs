/*
 * Converts text to a bool.
 */
using App.Converters;
using System;

namespace App.Converters.Bool
{
    class BoolConverter : ITypeConverter
    {
        public object ConvertValue(string valueText)
        {
            // Only "true" in any letter case gives true; "yes" or "1" give false.
            return valueText.ToLower() == "true" ? true : false;
        }

        public Type ConvertType
        {
            get { return typeof(Boolean); }
        }
    }
}
