/*
 * Holds a single Type reference in a public field and has no behaviour of its own.
 */
using System;
namespace ArmyTypeHolders
{
    internal class ArmyTypeHolder
    {
        public Type ArmyType;
    }
}
