/*
 * Attribute carrying a trimmed name, which TypeRegistry uses as a type's lookup key instead of its
 * full name.
 */
using System;

namespace App.Attributes
{
    public class NameAttribute : Attribute
    {
        private string name;
        public NameAttribute(string name)
        {
            this.name = name.Trim();
        }
        public string Name {get{return name;}}
    }
}
