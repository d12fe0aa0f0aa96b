using global::Dependency;
using System;

namespace App.Bindings2
{
    /// <summary>
    /// A handler of ViewModelBase.ValueChanged: which object, which property (attachType is the
    /// owner type of an attached value, else null), and the old and new values.
    /// </summary>
    public delegate void PropertyChangedHandler(ViewModelBase sender, BindableProperty property, Type attachType, object oldValue, object newValue);
}
