/*
 * Stores values per type: each Type maps to a TypeValueStore that holds values keyed by
 * BindableProperty. SetValue creates a type's store on first use. GetValue and HasValue go through
 * GetStore and return null or false when no store exists, so reading never adds entries. A store
 * accepts a property only when the property's owner type is the store's own type or one of its
 * base types.
 */
using System;
using System.Collections.Generic;
using App.Bindings2;

namespace PropertyBags
{	
	public class PropertyBag
    {
        string m_name;

        /// <summary>
        /// One store per type; entries are only ever added by SetValue.
        /// </summary>
        Dictionary<Type, TypeValueStore> m_map;

        public PropertyBag(string name)
        {
            m_name = name;
            m_map = new Dictionary<Type, TypeValueStore>();
        }

        public string Name
        {
            get { return m_name; }
        }

        public void SetValue(Type type, BindableProperty property, object value)
        {
            TypeValueStore mapping = GetStore(type);
            if (mapping == null)
            {
                mapping = new TypeValueStore(type);
                m_map.Add(type, mapping);
            }

            mapping.Set(property, value);
        }

        public object GetValue(Type type, BindableProperty property)
        {
            TypeValueStore mapping = GetStore(type);
            // A null result here cannot be told apart from a stored null; HasValue makes that
            // distinction.
            if (mapping == null) return null;

            return mapping.Get(property);
        }

        public bool HasValue(Type type, BindableProperty property)
        {
            TypeValueStore mapping = GetStore(type);
            if (mapping == null) return false;

            return mapping.Contains(property);
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown type, which SetValue relies on to
        /// decide whether to create a store.
        /// </summary>
        public TypeValueStore GetStore(Type t)
        {
            TypeValueStore map = null;
            m_map.TryGetValue(t, out map);
            return map;
        }

        public class TypeValueStore
        {
            Type m_type;
			Dictionary<BindableProperty, object> m_dp;

            public TypeValueStore(Type t)
            {
                m_type = t;
				m_dp = new Dictionary<BindableProperty, object>();
            }

            public void Set(BindableProperty property, object value)
            {
                // Example: a ToggleSwitch store accepts SpaceProperty and properties owned by any
                // base class of ToggleSwitch, but throws for a TabItem property.
                if (property.GetOwnerType() != m_type && !m_type.IsSubclassOf(property.GetOwnerType()))
                {
                    throw new Exception(string.Format("Type {0} does't have a property: {1}", m_type.FullName, property.Name));
                }

				// Indexer assignment overwrites an earlier value instead of throwing on a
				// duplicate key.
				m_dp[property] = value;
            }

            public object Get(BindableProperty property)
            {
                object value = null;
				m_dp.TryGetValue(property, out value);
                return value;
            }

            public bool Contains(BindableProperty property)
            {
				return m_dp.ContainsKey(property);
            }
        }
    }
}
