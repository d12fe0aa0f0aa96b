using System;

namespace App.Converters
{
    /// <summary>
    /// Converts a bound value for its target property (a binding's Converter): the value, the
    /// target type and the binding's converter parameter.
    /// </summary>
    public interface ValueConverter
    {
        object ConvertValue(object value, Type targetType, object parameter);
    }
}
