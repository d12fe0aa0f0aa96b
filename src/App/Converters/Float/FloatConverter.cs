/*
 * Parses text into a float.
 */
using App.Converters;
using System;
using System.Globalization;

namespace App.Converters.Float
{
    class FloatConverter : ITypeConverter
    {
        /// <summary>
        /// The decimal separator is always '.', so "1.5" reads the same under any device locale;
        /// text that is not a number throws.
        /// </summary>
        public object ConvertValue(string valueText)
        {
            // Parses with the invariant culture's number format.
            return float.Parse(valueText, CultureInfo.InvariantCulture);
        }

        public Type ConvertType
        {
            get { return typeof(float); }
        }
    }
}
