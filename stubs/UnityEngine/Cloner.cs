// Stand-in for the Unity engine: Instantiate, a copy of a GameObject hierarchy with its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component c ? c.gameObject : null);
            if ((object)source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(source, null, map, true);
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            Engine.Adopt(clone);
            return map[original];
        }

        /// <summary>Copies the tree as asset objects (no lifecycle yet); the caller adopts it into the scene or keeps it as an asset.</summary>
        internal static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, bool copyFields)
        {
            GameObject root = CopyObjects(source, parent, map);
            if (copyFields)
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            return root;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go.layer = source.layer;
            go.tag = source.tag;
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            if ((object)parent != null)
            {
                go.transform.m_parent = parent;
                parent.m_children.Add(go.transform);
            }
            foreach (Component c in source.m_components)
            {
                if (c.m_destroyed || c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_children)
                if (!child.gameObject.m_destroyed) CopyObjects(child.gameObject, go.transform, map);
            return go;
        }

        // Fields the engine would serialize: public or [SerializeField], not static, readonly, [NonSerialized] or delegates.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_fields.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            fields = list.ToArray();
            s_fields[type] = fields;
            return fields;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = f.GetValue(from);
                bool ok;
                object copy = CopyValue(value, map, 0, out ok);
                if (ok) f.SetValue(to, copy);
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (value == null) return null;
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType || value is string) return value;
            if (depth > 7) { ok = false; return null; }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    bool eok;
                    object e = CopyValue(array.GetValue(i), map, depth + 1, out eok);
                    if (eok) copy.SetValue(e, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    bool eok;
                    object e = CopyValue(item, map, depth + 1, out eok);
                    copy.Add(eok ? e : null);
                }
                return copy;
            }
            // the engine copies the project's own [Serializable] classes, not the framework's collections
            bool framework = type.Namespace != null && type.Namespace.StartsWith("System");
            if (type.IsSerializable && !framework && !typeof(Delegate).IsAssignableFrom(type) && !(value is IEnumerable))
            {
                object copy;
                try
                {
                    copy = Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                }
                foreach (FieldInfo f in SerializedFields(type))
                {
                    bool fok;
                    object v = CopyValue(f.GetValue(value), map, depth + 1, out fok);
                    if (fok) f.SetValue(copy, v);
                }
                return copy;
            }
            ok = false;
            return null;
        }
    }
}
