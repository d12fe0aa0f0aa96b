using System;

namespace App.Converters
{
    /// <summary>
    /// Turns the text of a markup attribute into a value of ConvertType; MarkupLoader keeps one
    /// converter per type.
    /// </summary>
    public interface ITypeConverter
    {
        object ConvertValue(string valueText);
        Type ConvertType { get; }
    }
}
