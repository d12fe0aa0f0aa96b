namespace Scripting
{
    /// <summary>
    /// Marks a markup value given without a property name (the implicit property of an
    /// expression such as "{Binding Name}"); ScriptParser pushes it in place of a PropertyKey.
    /// </summary>
    internal struct ImplicitKey
    {
    }
}
