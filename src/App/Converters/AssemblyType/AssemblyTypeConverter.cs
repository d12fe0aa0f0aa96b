/*
 * Turns a type name into a Type, looked up only in the executing assembly.
 */
using System;
using System.Reflection;
using App.Converters;

namespace App.Converters.AssemblyType
{
    class AssemblyTypeConverter : ITypeConverter
    {
        public object ConvertValue(string valueText)
        {
            // Assembly.GetType returns null when no type of that full name exists there.
            return Assembly.GetExecutingAssembly().GetType(valueText);
        }

        public Type ConvertType
        {
            get { return typeof(Type); }
        }
    }
}
