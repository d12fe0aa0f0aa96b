/*
 * Attaches a binding to a view model property: the binding creates an entry for the host and
 * property, the host stores that entry as the property's value expression, and the entry is
 * returned.
 */
using App.Binding2;
using App.BindingCore;
using App.Bindings2;
using Dependency;
using System;

namespace App.Bindings.Internal
{
	internal class BindingOperations
	{
		public static BindingEntry Bind(ViewModelBase host, BindableProperty property, DataBinding binding)
		{
			BindingEntry entry = binding.CreateResponse(host, property);
			host.SetValueExpression(property, entry);
			return entry;
		}

		/// <summary>
		/// Works like Bind, but the host stores the entry under the given type instead of as the
		/// property's plain expression.
		/// </summary>
		public static BindingEntry BindToType(ViewModelBase host, BindableProperty property, Type type, DataBinding binding)
		{
			BindingEntry entry = binding.CreateResponse(host, property);
			host.SetTypedValueExpression(property, type, entry);
			return entry;
		}
	}
}
