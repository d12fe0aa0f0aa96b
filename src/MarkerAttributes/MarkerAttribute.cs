/*
 * Attribute with no members or arguments; applying it only marks the target.
 */
using System;

namespace MarkerAttributes
{
    public class MarkerAttribute : System.Attribute
    {
        public MarkerAttribute()
            : base()
        {
        }
    }
}
