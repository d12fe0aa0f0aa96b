/*
 * Attribute holding a name, set by the constructor and read back through GetName, plus a separate
 * public Boolean flag.
 */
using System;

namespace Annotations
{
    public class RegisteredNameAttribute : System.Attribute
    {
        public System.String Name;

        public System.Boolean Flag;


        public RegisteredNameAttribute(System.String name)
            : base()
        {
            Name = name;
        }

        public System.String GetName()
        {
            return Name;
        }
    }
}
