/*
 * Keeps a static registry of named events keyed by name and owner type, reusing
 * BindableProperty.PropertyKey. RegisterEvent adds an entry and rejects duplicates; FindEvent
 * looks an event up and falls back through base types, caching inherited hits under the derived
 * type.
 */
using App.Bindings2;
using global::Dependency;
using System;
using System.Collections.Generic;

namespace App.Eventing 
{
    public class EventRegistration
    {
        private static Dictionary<BindableProperty.PropertyKey, EventRegistration> registeredEvents = new Dictionary<BindableProperty.PropertyKey, EventRegistration>();

        private string name;
        public string Name { get { return name; } }
        private Type handlerType;
        public Type GetHandlerType() { return handlerType; }
        private Type ownerType;
        public Type GetOwnerType() { return ownerType; }

        private EventRegistration(string name, Type handlerType, Type ownerType)
        {
            this.name = name;
            this.handlerType = handlerType;
            this.ownerType = ownerType;
        }

        public static EventRegistration FindEvent(string name, Type type)
        {
            BindableProperty.PropertyKey tFindKey = new BindableProperty.PropertyKey(name, type);
            EventRegistration tEventInstance = null;
            if (registeredEvents.TryGetValue(tFindKey, out tEventInstance))
            {
                return tEventInstance;
            }
            // The walk stops when the base type is ViewModelBase, so an event registered on
            // ViewModelBase itself is found only when ViewModelBase is passed directly.
            if (type.BaseType == typeof(ViewModelBase))
            {
                return null;
            }
            EventRegistration tFindEvent = EventRegistration.FindEvent(name, type.BaseType);
            if (tFindEvent != null)
            {
                // Caches the inherited registration under the derived key so later lookups are
                // direct; RegisterEvent of the same name on that type then throws.
                registeredEvents.Add(tFindKey, tFindEvent);
            }
            return tFindEvent;
        }

        public static EventRegistration RegisterEvent(string name, Type handlerType, Type ownerType)
        {
            BindableProperty.PropertyKey tFindKey = new BindableProperty.PropertyKey(name, ownerType);
            if (registeredEvents.ContainsKey(tFindKey))
            {
                throw new Exception("event already registered!");
            }
            EventRegistration tRegisterEvent = new EventRegistration(name, handlerType, ownerType);
            registeredEvents[tFindKey] = tRegisterEvent;
            return tRegisterEvent;
        }
    }
}
