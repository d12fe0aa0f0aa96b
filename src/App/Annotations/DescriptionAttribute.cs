/*
 * Attribute that keeps the text passed to its constructor and hands it back unchanged from
 * GetText.
 */
using System;

namespace App.Annotations
{
    public class DescriptionAttribute : Attribute
    {
        private string text;
        public DescriptionAttribute(string text)
        {
            this.text = text;
        }
        public string GetText()
        {
            return this.text;
        }
    }
}
