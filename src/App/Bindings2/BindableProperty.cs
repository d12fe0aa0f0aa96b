/*
 * Keeps a process-wide registry of bindable properties keyed by name and owner type, plus a cache
 * of reflected PropertyInfo objects. Register and RegisterWithFlags create a property and reject a
 * second one under the same key, and AddOwner files an existing instance under another owner.
 * FindRegistered looks up a key and, on a miss, walks base types and copies any hit down under the
 * derived key. Metadata is resolved per exact type through SetTypeMetadata overrides, falling back
 * to the metadata given at registration.
 */
using global::App.Bindings.Sources;
using global::Dependency;
using Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace App.Bindings2
{
    // XAML依赖属性
    public sealed class BindableProperty
    {
        /// <summary>
        /// Single shared sentinel object, distinct from null, whose ToString prints {Unset Value}.
        /// </summary>
        public static object UnsetValue = new UnsetMarker();
        /// <summary>
        /// Registry shared by every BindableProperty; besides direct registrations it also holds
        /// inherited properties cached by FindRegistered and extra owners added by AddOwner.
        /// </summary>
        private static Dictionary<PropertyKey, BindableProperty> registeredProperties = new Dictionary<PropertyKey, BindableProperty>();
        private static Dictionary<PropertyKey, PropertyInfo> propertyInfoCache = new Dictionary<PropertyKey, PropertyInfo>();
        private string name;
        private Type propertyType;
        private Type ownerType;
        private PropertyMetadata defaultMetadata;
        /// <summary>
        /// Per-type metadata overrides, created on the first SetTypeMetadata call and null until
        /// then.
        /// </summary>
        private Dictionary<Type, PropertyMetadata> typeMetadata;
        private bool isReadOnly;
        private PropertyFlags flags;
        public string Name { get { return name; } }
        public PropertyFlags GetFlags() { return flags; }
        public Type GetPropertyType() { return propertyType; }
        public Type GetOwnerType() { return ownerType; }
        public PropertyMetadata GetDefaultMetadata() { return defaultMetadata; }
        public bool GetIsReadOnly() { return isReadOnly; }
        private BindableProperty(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata, PropertyFlags flags)
        {
            this.name = name;
            this.propertyType = propertyType;
            this.ownerType = ownerType;
            this.defaultMetadata = defaultMetadata;
            this.isReadOnly = false;
            this.flags = flags;
        }
        public static BindableProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return BindableProperty.RegisterWithFlags(name, propertyType, ownerType, defaultMetadata, PropertyFlags.None);
        }
        public static BindableProperty RegisterWithFlags(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata, PropertyFlags flags)
        {
            // Only name and owner type form the key, so the same name on two different owners is
            // allowed, but a repeat on one owner throws.
            PropertyKey key = new PropertyKey(name, ownerType);
            if (registeredProperties.ContainsKey(key))
            {
                throw new ArgumentException("Property already registered!", name);
            }
            BindableProperty property = new BindableProperty(name, propertyType, ownerType, defaultMetadata, flags);
            registeredProperties.Add(key, property);
            return property;
        }
        // 注册一个虚属性
        public static BindableProperty RegisterReadOnly(string name, Type propertyType, Type ownerType, global::App.Bindings.Computed.ComputedValueMetadata metadata)
        {
            // ComputedValueMetadata is passed where PropertyMetadata is expected, and the
            // read-only mark is set only after registration succeeds; a duplicate throws before
            // it.
            BindableProperty property = BindableProperty.RegisterWithFlags(name, propertyType, ownerType, metadata, PropertyFlags.None);
            property.isReadOnly = true;
            return property;
        }
        public void SetTypeMetadata(Type type, PropertyMetadata metadata)
        {
            if (null == typeMetadata)
            {
                typeMetadata = new Dictionary<Type, PropertyMetadata>();
            }
            typeMetadata[type] = metadata;
        }
        /// <summary>
        /// Matches the exact type only, without walking base types: with an override set for type
        /// A, GetMetadata(A) returns it, but a subclass B of A gets defaultMetadata.
        /// </summary>
        public PropertyMetadata GetMetadata(Type type)
        {
            PropertyMetadata metadata = GetTypeMetadata(type);
            if (null == metadata)
            {
                metadata = defaultMetadata;
            }
            return metadata;
        }
        public PropertyMetadata GetTypeMetadata(Type type)
        {
            if (null == typeMetadata)
            {
                return null;
            }
            PropertyMetadata metadata = null;
            typeMetadata.TryGetValue(type, out metadata);
            return metadata;
        }
        /// <summary>
        /// A miss on the exact key recurses to the base type and returns null once the base type is
        /// object, so properties registered on object itself are never reached this way. A hit is
        /// stored under the derived key so the next lookup is direct; a later Register of that name
        /// on the derived type then throws as a duplicate.
        /// </summary>
        public static BindableProperty FindRegistered(string name, Type type)
        {
            PropertyKey key = new PropertyKey(name, type);
            BindableProperty property = null;
            if (BindableProperty.registeredProperties.TryGetValue(key, out property))
            {
                return property;
            }
            if (type.BaseType == typeof(object))
            {
                return null;
            }
            BindableProperty baseProperty = BindableProperty.FindRegistered(name, type.BaseType);
            if (baseProperty != null)
            {
                BindableProperty.registeredProperties.Add(key, baseProperty);
            }
            return baseProperty;
        }
        public static bool IsRegistered(string name, Type type)
        {
            return BindableProperty.FindRegistered(name, type) != null;
        }
        public static void DebugPrintAll()
        {
            StringBuilder builder = new StringBuilder("DebugPrintAllProperties:\n");
            foreach (KeyValuePair<PropertyKey, BindableProperty> entry in registeredProperties)
            {
                builder.Append(entry.Key).Append("\n");
            }
            DebugLog.LogInfo(builder.ToString());
        }
        /// <summary>
        /// Reflection results are cached by name and type; a property that cannot be found throws
        /// and is not cached, so each later call repeats the reflection lookup.
        /// </summary>
        public static PropertyInfo GetCachedPropertyInfo(Type type, string name)
        {
            PropertyKey key = new PropertyKey(name, type);
            PropertyInfo info = null;
            if (!BindableProperty.propertyInfoCache.TryGetValue(key, out info))
            {
                info = type.GetProperty(name);
                if (null == info)
                {
                    throw new Exception("Can't find property '" + name + "' on type '" + type.ToString() + "'");
                }
                BindableProperty.propertyInfoCache.Add(key, info);
            }
            return info;
        }
        /// <summary>
        /// Files this same instance under another owner; ownerType and ToString still refer to the
        /// owner it was first registered with.
        /// </summary>
        public BindableProperty AddOwner(Type ownerType)
        {
            PropertyKey key = new PropertyKey(this.Name, ownerType);
            if (BindableProperty.registeredProperties.ContainsKey(key))
            {
                throw new ArgumentException("Property already registered!", "ownerType");
            }
            BindableProperty.registeredProperties[key] = this;
            return this;
        }
        public override string ToString()
        {
            return ownerType.FullName + "." + name;
        }
        private class UnsetMarker
        {
            public override string ToString()
            {
                return "{Unset Value}";
            }
        }
        internal class PropertyKey
        {
            private int hashCode;
            private string name;
            private Type type;
            public PropertyKey(string name, Type type)
            {
                this.name = name;
                this.type = type;
                // Both name and type must be non-null, since their hashes are combined here by
                // XOR.
                hashCode = this.name.GetHashCode() ^ this.type.GetHashCode();
            }
            public override bool Equals(object obj)
            {
                return obj != null && obj is PropertyKey && this.ValueEquals((PropertyKey)obj);
            }
            public bool ValueEquals(PropertyKey other)
            {
                // Names compare as ordinal strings and types by identity, so a property on a base
                // class and the same name on a subclass are different keys.
                return name.Equals(other.name) && type == other.type;
            }
            public override int GetHashCode()
            {
                return hashCode;
            }
            /// <summary>
            /// Recomputes the hash for the new type; a key already stored in a dictionary must not
            /// be changed this way, or it can no longer be found there.
            /// </summary>
            public void SetOwnerType(Type type)
            {
                this.type = type;
                hashCode = name.GetHashCode() ^ this.type.GetHashCode();
            }
            public override string ToString()
            {
                return type.FullName + "." + name;
            }
        }
        public delegate void ValueChangedHandler(ViewModelBase o, object oldValue, object newValue);
        [Flags()]
        public enum PropertyFlags
        {
            None = 0,
            AllowUseParentValue = 1
        }
    }
}
