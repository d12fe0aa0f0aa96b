/*
 * Stores bindable property values and event handlers for an object, keyed by registration objects
 * rather than by fields. Each property that is touched gets a lazily created BindingInfo. It holds
 * the local value, an optional value expression, the binding targets that mirror the property, and
 * attached values and expressions per type. SetValue validates and stores a value, writes it back
 * to a writable expression, runs the metadata change handler and then pushes converted values to
 * the registered targets. GetValue prefers a computed provider, then an expression, then the local
 * value, then the metadata default. Events keep ordered handler lists per registration.
 */
using System;
using System.Collections.Generic;
using App.Bindings.Keys;
using global::App.BindingCore;
using App.Binding2;
using App.Bindings.Internal;
using App.Bindings4;
using global::App.Bindings.Sources;
using global::App.Bindings.Computed;
using App.Bindings2;
using App.Eventing;
using App.Handlers;

namespace Dependency
{
	/// <summary>
	/// Base for objects whose state lives in registered properties; instances come only from
	/// subclasses, through the protected constructor.
	/// </summary>
	public class ViewModelBase
	{
		public static void Dummy ()
		{
		}

		/// <summary>
		/// The collections are created before the loop runs. The loop stops before ViewModelBase
		/// itself, so only the subclasses in the chain have their initialisers forced here.
		/// </summary>
		protected ViewModelBase ()
		{
			PropertyStates = new Dictionary<BindableProperty, BindingInfo> ();
			EventStates = new Dictionary<EventRegistration, EventState> ();
			valueChangedHandlers = new List<PropertyChangedHandler> ();
			// A class registers its bindable properties in static field initialisers; they run here, before
			// the first bind looks them up, as the engine's runtime runs them when an instance is made.
			for (Type t = GetType (); t != typeof(ViewModelBase); t = t.BaseType)
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor (t.TypeHandle);
		}

		~ViewModelBase ()
		{
		}

		/// <summary>
		/// Handlers are kept in a plain list, so the same delegate can be added twice and each
		/// remove takes out one copy. In this class the list is raised only for attached-value
		/// changes.
		/// </summary>
		public event PropertyChangedHandler ValueChanged
		{
			add
			{
				valueChangedHandlers.Add (value);
			}
			remove
			{
				valueChangedHandlers.Remove (value);
			}
		}

		private void RaiseValueChanged (ViewModelBase sender, BindableProperty property, Type attachType, object oldValue, object newValue)
		{
			// Copying to an array first lets a handler subscribe or unsubscribe during dispatch
			// without disturbing this loop; handlers run in subscription order.
			PropertyChangedHandler[] handlers = valueChangedHandlers.ToArray ();
			
			for (int i = 0; i < handlers.Length; ++i)
			{
				handlers [i].Invoke (sender, property, attachType, oldValue, newValue);
			}
		}

		/// <summary>
		/// Creates and stores an empty entry on first use, so even GetValue or RemoveBinding adds a
		/// key to PropertyStates. HasLocalValue and HasAttachedValue test ContainsKey first to
		/// avoid that.
		/// </summary>
		private BindingInfo GetBindingInfo (BindableProperty property)
		{
			BindingInfo info = null;
			
			if (!PropertyStates.TryGetValue (property, out info))
			{
				info = new BindingInfo ();
				PropertyStates.Add (property, info);
			}
			
			return info;
		}

		private EventState GetEventState (EventRegistration registration)
		{
			// The event must be found on the runtime type before any state is created, so an
			// unknown registration throws and leaves EventStates unchanged.
			if (EventRegistration.FindEvent (registration.Name, base.GetType ()) == null)
			{
				throw new Exception (string.Format ("Type {0} do not have a event named {1}.", base.GetType ().FullName, registration.Name));
			}
			
			EventState state = null;
			
			if (!EventStates.TryGetValue (registration, out state))
			{
				state = new EventState ();
				EventStates.Add (registration, state);
			}
			
			return state;
		}

		/// <summary>
		/// True once any add, remove or raise has created state for the registration, even if its
		/// handler list is empty now.
		/// </summary>
		public bool HasEvent (EventRegistration registration)
		{
			return EventStates.ContainsKey (registration);
		}

		/// <summary>
		/// Each target may appear once per property; a second add throws ArgumentException.
		/// SetValue pushes new values into every target in this list.
		/// </summary>
		internal void AddBinding (BindableProperty property, BindingTarget target)
		{
			BindingInfo info = GetBindingInfo (property);
			
			if (info.bindingTargets == null)
			{
				info.bindingTargets = new List<BindingTarget> ();
			}
			
			if (info.bindingTargets.Contains (target))
			{
				throw new ArgumentException ("Binding target is already set!");
			}
			
			info.bindingTargets.Add (target);
		}

		/// <summary>
		/// The same target may be registered under several attach types, but only once under each;
		/// each attach type's list is created on demand.
		/// </summary>
		internal void AddTypedBinding (BindableProperty property, Type attachType, BindingTarget target)
		{
			BindingInfo info = GetBindingInfo (property);
			List<BindingTarget> list = null;
			
			if (info.typedBindingTargets == null)
			{
				info.typedBindingTargets = new Dictionary<Type, List<BindingTarget>> ();
			}
			
			if (!info.typedBindingTargets.TryGetValue (attachType, out list))
			{
				list = new List<BindingTarget> ();
				info.typedBindingTargets.Add (attachType, list);
			}
			
			if (list.Contains (target))
			{
				throw new ArgumentException ("Binding target is already set!");
			}
			
			list.Add (target);
		}

		/// <summary>
		/// Removing a target that was never added does nothing, though the property still gets a
		/// state entry.
		/// </summary>
		internal void RemoveBinding (BindableProperty property, BindingTarget target)
		{
			BindingInfo info = GetBindingInfo (property);
			
			if (info.bindingTargets != null)
			{
				info.bindingTargets.Remove (target);
			}
		}

		/// <summary>
		/// An attach type with no list, or a target not in its list, is ignored.
		/// </summary>
		internal void RemoveTypedBinding (BindableProperty property, Type attachType, BindingTarget target)
		{
			BindingInfo info = GetBindingInfo (property);
			List<BindingTarget> list = null;
			
			if (info.typedBindingTargets != null)
			{
				info.typedBindingTargets.TryGetValue (attachType, out list);
			}
			
			if (list != null)
			{
				list.Remove (target);
			}
		}

		/// <summary>
		/// Only the method name is stored; nothing here checks that such a method exists.
		/// </summary>
		public void AddNamedEventHandler (EventRegistration registration, string methodName)
		{
			EventState state = GetEventState (registration);
			EventBinding item = new EventBinding ();
			item.methodName = methodName;
			state.Handlers.Add (item);
		}

		/// <summary>
		/// The delegate's runtime type must equal the registration's handler type exactly, so a
		/// delegate of any other type throws. The event lookup runs first, so the state entry
		/// exists even when the type check then throws.
		/// </summary>
		public void AddEventHandler (EventRegistration registration, Delegate handler)
		{
			EventState state = GetEventState (registration);
			
			if (handler.GetType () != registration.GetHandlerType ())
			{
				throw new Exception ("Event handler is not match the handler type: " + registration.GetHandlerType ().FullName);
			}
			
			EventBinding item = new EventBinding ();
			item.Handler = handler;
			state.Handlers.Add (item);
		}

		/// <summary>
		/// Only the first entry whose delegate equals handler is removed, so a handler that was
		/// added twice needs two calls.
		/// </summary>
		public void RemoveEventHandler (EventRegistration registration, Delegate handler)
		{
			EventState state = GetEventState (registration);
			
			for (int i = 0; i < state.Handlers.Count; ++i)
			{
				if (state.Handlers [i].Handler == handler)
				{
					state.Handlers.RemoveAt (i);
					break;
				}
			}
		}

		/// <summary>
		/// Handlers run in the order they were added. The value returned is that of the last
		/// handler, or null when the list is empty.
		/// </summary>
		protected object RaiseEvent (EventRegistration registration, params object[] args)
		{
			object result = null;
			EventState state = GetEventState (registration);
			
			foreach (EventBinding current in state.Handlers)
			{
				result = current.InvokeHandler (this, args);
			}
			
			return result;
		}

		/// <summary>
		/// Hands this object and the property to BindingOperations, which sets up the binding.
		/// </summary>
		public void Bind (BindableProperty property, DataBinding binding)
		{
			BindingOperations.Bind (this, property, binding);
		}

		public void BindTyped (BindableProperty property, Type attachType, DataBinding binding)
		{
			BindingOperations.BindToType (this, property, attachType, binding);
		}

		/// <summary>
		/// Null and UnsetValue pass the type check; any other value must be an instance of the
		/// property type, and read-only properties always throw. A value equal by object.Equals
		/// changes nothing. For example, setting a boxed 5 over a stored 5 skips the write-back,
		/// the change handler and the target updates. The comparison uses the stored local value,
		/// not an attached expression's value.
		/// </summary>
		public void SetValue (BindableProperty property, object value)
		{
			if (value != null && value != BindableProperty.UnsetValue && !property.GetPropertyType ().IsInstanceOfType (value))
			{
				throw new ArgumentException (string.Concat (new object[] {
					"invalid value type, prop: ",
					property,
					", value: ",
					value
				}), "value");
			}
			
			if (property.GetIsReadOnly ())
			{
				throw new Exception ("Can't set a readonly property.");
			}
			
			BindingInfo info = GetBindingInfo (property);
			object oldValue = info.value;
			
			if (!object.Equals (oldValue, value))
			{
				if (value != null && value != BindableProperty.UnsetValue && !property.GetPropertyType ().IsAssignableFrom (value.GetType ()))
				{
					throw new InvalidOperationException (string.Format ("invalid value type: {0}, property type: {1}", value.GetType (), property.GetPropertyType ()));
				}
				
				info.value = value;
				
				// The value goes back into the expression only when the expression reports it can
				// write back; it is then treated as an ObservableValue.
				if (info.valueExpression != null && info.valueExpression.CanWriteBack ())
				{
					(info.valueExpression as ObservableValue).SetValue (value);
				}
				
				// The change handler runs after the new value is stored but before any binding
				// target is updated, so it still sees targets holding old values.
				OnPropertyChanged (property, oldValue, value);
				
				if (info.bindingTargets != null)
				{
					// Targets are copied first, so a target that removes its binding during the
					// update does not break the loop.
					BindingTarget[] targets = new BindingTarget[info.bindingTargets.Count];
					info.bindingTargets.CopyTo (targets);
					
					for (int i = 0; i < targets.Length; ++i)
					{
						BindingTarget target = targets [i];
						// Each target receives its binding's value converted to that target
						// property's type, and the target's own SetValue may push further along a
						// chain.
						target.GetTarget ().SetValue (target.GetProperty (), target.GetBinding ().GetConvertedValue (target.GetProperty ().GetPropertyType ()));
					}
				}
				
				// Typed targets are written as attached values under the attach type they were
				// registered with.
				if (info.typedBindingTargets != null)
				{
					foreach (var current in info.typedBindingTargets)
					{
						BindingTarget[] targets = new BindingTarget[current.Value.Count];
						current.Value.CopyTo (targets);
						
						for (int j = 0; j < targets.Length; ++j)
						{
							BindingTarget target = targets [j];
							target.GetTarget ().SetAttachedValue (target.GetProperty (), current.Key, target.GetBinding ().GetConvertedValue (target.GetProperty ().GetPropertyType ()));
						}
					}
				}
				
			}
		}

		/// <summary>
		/// Read-only properties always come from the computed provider, whose metadata must be
		/// ComputedValueMetadata or the cast throws. Otherwise an attached expression overrides the
		/// local value. If the result is UnsetValue, the default from the metadata for this runtime
		/// type is returned, or null when there is none. A stored null is returned as null.
		/// </summary>
		public object GetValue (BindableProperty property)
		{
			PropertyMetadata metadata = property.GetMetadata (base.GetType ());
			
			if (property.GetIsReadOnly ())
			{
				ComputedValueMetadata computed = (ComputedValueMetadata)metadata;
				return computed.GetValueProvider ().Invoke (this);
			}
			
			BindingInfo info = GetBindingInfo (property);
			object result = info.value;
			
			if (info.valueExpression != null)
			{
				result = info.valueExpression.GetValue ();
			}
			
			if (result == BindableProperty.UnsetValue)
			{
				if (metadata != null)
				{
					return metadata.GetDefaultValue ();
				}
				return null;
			}
			
			return result;
		}

		/// <summary>
		/// The entry is created if missing, so the result is null only when no expression is
		/// attached.
		/// </summary>
		public BindingEntry GetValueExpression (BindableProperty property)
		{
			BindingInfo info = GetBindingInfo (property);
			
			if (info != null)
			{
				return info.valueExpression;
			}
			
			return null;
		}

		/// <summary>
		/// Unlike SetValue, there is no equality check: every call replaces the stored value and
		/// raises the change. The old value is UnsetValue on the first call for an attach type.
		/// attachType must be a strict subclass of ViewModelBase, so ViewModelBase itself is
		/// rejected.
		/// </summary>
		public void SetAttachedValue (BindableProperty property, Type attachType, object value)
		{
			if (value != null && !property.GetPropertyType ().IsInstanceOfType (value))
			{
				throw new ArgumentException ("invalid value type: " + value, "value");
			}
			
			if (property.GetIsReadOnly ())
			{
				throw new Exception ("Can't set a readonly property.");
			}
			
			if (!attachType.IsSubclassOf (typeof(ViewModelBase)))
			{
				throw new Exception ("attachType should be a DependencyObject type.");
			}
			
			BindingInfo info = GetBindingInfo (property);
			
			if (info.attachedValues == null)
			{
				info.attachedValues = new Dictionary<Type, object> ();
			}
			
			object existing;
			object oldValue = info.attachedValues.TryGetValue (attachType, out existing) ? existing : BindableProperty.UnsetValue;
			info.attachedValues [attachType] = value;
			OnAttachedPropertyChanged (property, attachType, oldValue, value);
		}

		/// <summary>
		/// Looks in order at a typed expression, the stored attached value, the property's default
		/// metadata and finally UnsetValue. An expression returning UnsetValue falls through to the
		/// next source, while a stored null is returned as null.
		/// </summary>
		public object GetAttachedValue (BindableProperty property, Type attachType)
		{
			if (property.GetIsReadOnly ())
			{
				throw new Exception ("Read only property can't contain a attached value.");
			}
			
			BindingInfo info = GetBindingInfo (property);
			object result = BindableProperty.UnsetValue;
			
			if (info.typedValueExpressions != null)
			{
				BindingEntry expression = null;
				
				if (info.typedValueExpressions.TryGetValue (attachType, out expression))
				{
					result = expression.GetValue ();
				}
			}
			
			if (result != BindableProperty.UnsetValue)
			{
				return result;
			}
			
			if (info.attachedValues != null && info.attachedValues.TryGetValue (attachType, out result))
			{
				return result;
			}
			
			if (property.GetDefaultMetadata () != null)
			{
				return property.GetDefaultMetadata ().GetDefaultValue ();
			}
			
			return BindableProperty.UnsetValue;
		}

		/// <summary>
		/// Returns defaultValue only when neither an attached value nor a typed expression exists
		/// for attachType; otherwise the full lookup runs, including the default metadata.
		/// </summary>
		public object GetAttachedValueOrDefault (BindableProperty property, Type attachType, object defaultValue)
		{
			if (HasAttachedValue (property, attachType))
			{
				return GetAttachedValue (property, attachType);
			}
			
			return defaultValue;
		}

		/// <summary>
		/// A local null counts as set, since only UnsetValue means unset; an attached expression
		/// also counts.
		/// </summary>
		public bool HasLocalValue (BindableProperty property)
		{
			if (!PropertyStates.ContainsKey (property))
			{
				return false;
			}
			
			BindingInfo info = GetBindingInfo (property);
			return info.value != BindableProperty.UnsetValue || info.valueExpression != null;
		}

		/// <summary>
		/// A typed expression key stored with a null expression still makes this true, because only
		/// the key is tested.
		/// </summary>
		public bool HasAttachedValue (BindableProperty property, Type attachType)
		{
			if (!PropertyStates.ContainsKey (property))
			{
				return false;
			}
			
			BindingInfo info = GetBindingInfo (property);
			return (info.attachedValues != null && info.attachedValues.ContainsKey (attachType)) || (info.typedValueExpressions != null && info.typedValueExpressions.ContainsKey (attachType));
		}

		/// <summary>
		/// The property must be registered by name on this runtime type. The old expression is
		/// detached before the new one is attached, null just clears it, and no change handler
		/// runs.
		/// </summary>
		internal void SetValueExpression (BindableProperty property, BindingEntry expression)
		{
			if (BindableProperty.FindRegistered (property.Name, base.GetType ()) == null)
			{
				throw new ArgumentException ("prop is not a property of this type", property.Name);
			}
			
			BindingInfo info = GetBindingInfo (property);
			
			if (info.valueExpression != null)
			{
				info.valueExpression.Detach (this, property);
			}
			
			info.valueExpression = expression;
			
			if (info.valueExpression != null)
			{
				info.valueExpression.Attach (this, property);
			}
		}

		/// <summary>
		/// Registration is checked against attachType rather than this object's type. The key is
		/// stored even when expression is null, which keeps HasAttachedValue true for that type.
		/// </summary>
		internal void SetTypedValueExpression (BindableProperty property, Type attachType, BindingEntry expression)
		{
			if (BindableProperty.FindRegistered (property.Name, attachType) == null)
			{
				throw new ArgumentException ("prop is not a property of type: " + attachType, property.Name);
			}
			
			BindingInfo info = GetBindingInfo (property);
			
			if (info.typedValueExpressions == null)
			{
				info.typedValueExpressions = new Dictionary<Type, BindingEntry> ();
			}
			else
			{
				BindingEntry previous;
				
				if (info.typedValueExpressions.TryGetValue (attachType, out previous) && previous != null)
				{
					previous.Detach (this, property, attachType);
				}
			}
			
			info.typedValueExpressions [attachType] = expression;
			
			if (expression != null)
			{
				expression.Attach (this, property, attachType);
			}
		}

		/// <summary>
		/// Runs the change handler from the metadata for this runtime type; an override that skips
		/// the base call stops that handler from running.
		/// </summary>
		protected virtual void OnPropertyChanged (BindableProperty property, object oldValue, object newValue)
		{
			PropertyMetadata metadata = property.GetMetadata (base.GetType ());
			
			if (metadata != null && metadata.GetChangedHandler () != null)
			{
				metadata.GetChangedHandler ().Invoke (this, oldValue, newValue);
			}
		}

		/// <summary>
		/// Attached changes go to ValueChanged subscribers, not to the metadata handler.
		/// </summary>
		protected virtual void OnAttachedPropertyChanged (BindableProperty property, Type attachType, object oldValue, object newValue)
		{
			RaiseValueChanged (this, property, attachType, oldValue, newValue);
		}

		// The members above under the other names their callers use.

		// Each class registers its own default Name (its markup name) through this property.
		public static BindableProperty ClassRegistry
		{
			get
			{
				return NameProperty;
			}
		}

		/// <summary>
		/// Forwards to ValueChanged, so both events share one handler list.
		/// </summary>
		public event PropertyChangedHandler PropertyChanged
		{
			add
			{
				ValueChanged += value;
			}
			remove
			{
				ValueChanged -= value;
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so changes through it affect this object.
		/// </summary>
		protected Dictionary<BindableProperty, BindingInfo> bindings
		{
			get
			{
				return PropertyStates;
			}
		}

		public void Set (BindableProperty property, object value)
		{
			SetValue (property, value);
		}

		public void SetProperty (BindableProperty property, object value)
		{
			SetValue (property, value);
		}

		public void SetData (BindableProperty property, object value)
		{
			SetValue (property, value);
		}

		public void SetPVal (BindableProperty property, object value)
		{
			SetValue (property, value);
		}

		public void SetPropertyValue (BindableProperty property, object value)
		{
			SetValue (property, value);
		}

		public void SetAttribute (BindableProperty property, object value)
		{
			SetValue (property, value);
		}

		public void SetAttribute (BindableProperty property, Type attachType, object value)
		{
			SetAttachedValue (property, attachType, value);
		}

		/// <summary>
		/// Chosen when the third argument's static type is DataBinding; the binding is then set up
		/// through BindTyped instead of being stored as a value.
		/// </summary>
		public void SetAttribute (BindableProperty property, Type attachType, DataBinding binding)
		{
			BindTyped (property, attachType, binding);
		}

		public void SetAttachedPropertyValue (BindableProperty property, Type attachType, object value)
		{
			SetAttachedValue (property, attachType, value);
		}

		public void SetBinding (BindableProperty property, DataBinding binding)
		{
			Bind (property, binding);
		}

		/// <summary>
		/// Unlike the DataBinding overload, this attaches the given expression directly, without
		/// going through BindingOperations.
		/// </summary>
		public void SetBinding (BindableProperty property, BindingEntry expression)
		{
			SetValueExpression (property, expression);
		}

		public void SetTypedBinding (BindableProperty property, Type attachType, BindingEntry expression)
		{
			SetTypedValueExpression (property, attachType, expression);
		}

		public BindingEntry GetBinding (BindableProperty property)
		{
			return GetValueExpression (property);
		}

		public BindingEntry GetBindingEntry (BindableProperty property)
		{
			return GetValueExpression (property);
		}

		public object GetPropertyValue (BindableProperty property)
		{
			return GetValue (property);
		}

		public bool IsValueSet (BindableProperty property)
		{
			return HasLocalValue (property);
		}

		public bool HasValue (BindableProperty property)
		{
			return HasLocalValue (property);
		}

		public bool IsSet (BindableProperty property)
		{
			return HasLocalValue (property);
		}

		public bool HasSet (BindableProperty property)
		{
			return HasLocalValue (property);
		}

		public bool HasValueForType (BindableProperty property, Type attachType)
		{
			return HasAttachedValue (property, attachType);
		}

		public object GetValueForType (BindableProperty property, Type attachType)
		{
			return GetAttachedValue (property, attachType);
		}

		public void SetEvent (EventRegistration registration, Delegate handler)
		{
			AddEventHandler (registration, handler);
		}

		public void SetStringEvent (EventRegistration registration, string methodName)
		{
			AddNamedEventHandler (registration, methodName);
		}

		public void AddHandler (EventRegistration registration, Delegate handler)
		{
			AddEventHandler (registration, handler);
		}

		public void RemoveHandler (EventRegistration registration, Delegate handler)
		{
			RemoveEventHandler (registration, handler);
		}

		public bool HasHandler (EventRegistration registration)
		{
			return HasEvent (registration);
		}

		/// <summary>
		/// The getter casts to string; when no local value exists, the default from NameProperty's
		/// metadata is returned.
		/// </summary>
		public string Name
		{
			get
			{
				return (string)GetValue (NameProperty);
			}
			set
			{
				SetValue (NameProperty, value);
			}
		}

		/// <summary>
		/// Per-property state. value starts as UnsetValue so that a stored null can be told apart
		/// from nothing set. The collections stay null until first needed.
		/// </summary>
		protected class BindingInfo
		{
			public BindingInfo ()
			{
				value = BindableProperty.UnsetValue;
			}

			public object value;

			public BindingEntry valueExpression;

			public List<BindingTarget> bindingTargets;

			public Dictionary<Type, List<BindingTarget>> typedBindingTargets;

			public Dictionary<Type, object> attachedValues;

			public Dictionary<Type, BindingEntry> typedValueExpressions;

			public BindingEntry Binding
			{
				get
				{
					return valueExpression;
				}
			}

			public Dictionary<Type, BindingEntry> TypedBindings
			{
				get
				{
					return typedValueExpressions;
				}
			}
		}

		/// <summary>
		/// Handlers for one event registration, in the order they were added.
		/// </summary>
		protected class EventState
		{
			public EventState ()
			{
				Handlers = new List<EventBinding> ();
			}

			public List<EventBinding> Handlers;
		}
	/// <summary>
	/// A single static registration object, shared by ViewModelBase and all its subclasses.
	/// </summary>
	public static readonly BindableProperty NameProperty = BindableProperty.Register ("Name", typeof(string), typeof(ViewModelBase), new PropertyMetadata("DependencyObject", null));

		/// <summary>
		/// One entry per property ever touched through GetBindingInfo; this class never removes
		/// entries.
		/// </summary>
		protected Dictionary<BindableProperty, BindingInfo> PropertyStates;

		protected Dictionary<EventRegistration, EventState> EventStates;

		/// <summary>
		/// Backing list for both ValueChanged and PropertyChanged.
		/// </summary>
		private List<PropertyChangedHandler> valueChangedHandlers;
	}
}
