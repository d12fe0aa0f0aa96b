using ajn;
using System;

namespace App.Converters.Float
{
    class FloatConverter : ITypeConverter
    {
        public object ConvertValue(string valueText)
        {
            // Parses with the current culture's number format.
            return float.Parse(valueText);
        }

        public Type ConvertType
        {
            get { return typeof(float); }
        }
    }
}
