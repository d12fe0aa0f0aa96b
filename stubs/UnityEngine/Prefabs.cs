// Stand-in for the Unity engine: prefabs and scenes as plain JSON descriptions of objects and components (format in stubs/Player/README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefabs
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        sealed class PendingRef
        {
            public object target;
            public MemberInfo member;
            public Type type;
            public JsonElement value;
            public GameObject root;
            public GameObject owner;
        }

        internal static GameObject LoadPrefab(string file)
        {
            using (JsonDocument doc = Parse(file))
            {
                List<PendingRef> refs = new List<PendingRef>();
                GameObject root = Build(doc.RootElement, null, null, refs, file);
                Resolve(refs, file);
                return root;
            }
        }

        internal static List<GameObject> LoadScene(string file)
        {
            List<GameObject> roots = new List<GameObject>();
            using (JsonDocument doc = Parse(file))
            {
                List<PendingRef> refs = new List<PendingRef>();
                if (doc.RootElement.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement e in doc.RootElement.EnumerateArray()) roots.Add(Build(e, null, null, refs, file));
                }
                else roots.Add(Build(doc.RootElement, null, null, refs, file));
                Resolve(refs, file);
            }
            return roots;
        }

        static JsonDocument Parse(string file)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            return JsonDocument.Parse(File.ReadAllBytes(file), options);
        }

        // builds an asset tree (no lifecycle); field values that name objects are resolved once the tree stands
        static GameObject Build(JsonElement e, Transform parent, GameObject root, List<PendingRef> refs, string file)
        {
            GameObject go = new GameObject(Str(e, "name") ?? Path.GetFileNameWithoutExtension(file), true);
            if ((object)root == null) root = go;
            if ((object)parent != null)
            {
                go.transform.m_parent = parent;
                parent.m_children.Add(go.transform);
            }
            JsonElement v;
            if (e.TryGetProperty("active", out v)) go.m_activeSelf = v.GetBoolean();
            if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32();
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3));
            if (e.TryGetProperty("rotation", out v)) go.transform.localRotation = (Quaternion)Convert(v, typeof(Quaternion));
            if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3));
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string typeName = ce.ValueKind == JsonValueKind.String ? ce.GetString() : Str(ce, "type");
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogWarning(file + ": no component type " + typeName);
                        continue;
                    }
                    Component c = type == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(type, true);
                    if (!(c is Transform))
                    {
                        c.m_gameObject = go;
                        go.m_components.Add(c);
                    }
                    if (ce.ValueKind != JsonValueKind.Object) continue;
                    if (ce.TryGetProperty("enabled", out v) && c is Behaviour b) b.m_Enabled = v.GetBoolean();
                    if (ce.TryGetProperty("fields", out v)) SetMembers(c, v, root, go, refs, file);
                }
            }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) Build(child, go.transform, root, refs, file);
            return go;
        }

        static string Str(JsonElement e, string name)
        {
            JsonElement v;
            return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        /// <summary>A type by full name, else by simple name, in every loaded assembly.</summary>
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type found;
            if (s_types.TryGetValue(name, out found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = asm.GetType(name, false);
                if (found != null) break;
            }
            if (found == null)
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                    foreach (Type t in types)
                        if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t)) { found = t; break; }
                    if (found != null) break;
                }
            }
            if (found != null) s_types[name] = found;
            return found;
        }

        static void SetMembers(object target, JsonElement fields, GameObject root, GameObject owner, List<PendingRef> refs, string file)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                MemberInfo member = FindMember(target.GetType(), p.Name);
                if (member == null)
                {
                    Debug.LogWarning(file + ": " + target.GetType().Name + " has no field " + p.Name);
                    continue;
                }
                Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                if (NeedsObjects(type, p.Value))
                {
                    refs.Add(new PendingRef { target = target, member = member, type = type, value = p.Value.Clone(), root = root, owner = owner });
                    continue;
                }
                Assign(target, member, ConvertValue(p.Value, type, root, owner, file));
            }
        }

        static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, flags);
                if (f != null && !f.IsInitOnly) return f;
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static void Assign(object target, MemberInfo member, object value)
        {
            if (member is FieldInfo f) f.SetValue(target, value);
            else ((PropertyInfo)member).SetValue(target, value);
        }

        static bool NeedsObjects(Type type, JsonElement value)
        {
            if (typeof(Object).IsAssignableFrom(type)) return true;
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            return element != null && typeof(Object).IsAssignableFrom(element);
        }

        static void Resolve(List<PendingRef> refs, string file)
        {
            foreach (PendingRef r in refs)
            {
                try
                {
                    Assign(r.target, r.member, ConvertValue(r.value, r.type, r.root, r.owner, file));
                }
                catch (Exception ex)
                {
                    Debug.LogWarning(file + ": " + r.member.Name + ": " + ex.Message);
                }
            }
        }

        static object ConvertValue(JsonElement v, Type type, GameObject root, GameObject owner, string file)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            // a JSON object for an engine object type is an asset made in place (a Mesh's vertices and triangles)
            if (typeof(Object).IsAssignableFrom(type) && v.ValueKind != JsonValueKind.Object) return ObjectRef(v.GetString(), type, root, owner);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                List<JsonElement> items = new List<JsonElement>(v.EnumerateArray());
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(ConvertValue(items[i], et, root, owner, file), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(ConvertValue(item, et, root, owner, file));
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object && !type.IsPrimitive && type != typeof(string) && !IsEngineStruct(type))
            {
                object o = Activator.CreateInstance(type, true);
                List<PendingRef> refs = new List<PendingRef>();
                SetMembers(o, v, root, owner, refs, file);
                Resolve(refs, file);
                return o;
            }
            return Convert(v, type);
        }

        static bool IsEngineStruct(Type t)
        {
            return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Color32) || t == typeof(Rect);
        }

        // "@a/b" is the object at that path below the prefab's root ("@" the root, "@/x" the same as "@x"); else a Resources path
        static Object ObjectRef(string text, Type type, GameObject root, GameObject owner)
        {
            if (string.IsNullOrEmpty(text)) return null;
            if (text.StartsWith("@"))
            {
                string path = text.Substring(1).TrimStart('/');
                Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
                if ((object)t == null) return null;
                if (type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
                return t.gameObject.GetComponent(type);
            }
            return Resources.Load(text, type);
        }

        static float F(JsonElement e) { return e.ValueKind == JsonValueKind.String ? float.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetSingle(); }

        static float[] Floats(JsonElement v)
        {
            List<float> list = new List<float>();
            foreach (JsonElement e in v.EnumerateArray()) list.Add(F(e));
            return list.ToArray();
        }

        /// <summary>A JSON value as a simple field value: numbers, bools, strings, enums (by name), vectors and colours (arrays).</summary>
        internal static object Convert(JsonElement v, Type type)
        {
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal))
            {
                object n = v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDouble();
                return System.Convert.ChangeType(n, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Vector2)) { float[] a = Floats(v); return new Vector2(a[0], a[1]); }
            if (type == typeof(Vector3)) { float[] a = Floats(v); return new Vector3(a[0], a[1], a.Length > 2 ? a[2] : 0f); }
            if (type == typeof(Vector4)) { float[] a = Floats(v); return new Vector4(a[0], a[1], a[2], a.Length > 3 ? a[3] : 0f); }
            if (type == typeof(Rect)) { float[] a = Floats(v); return new Rect(a[0], a[1], a[2], a[3]); }
            if (type == typeof(Quaternion))
            {
                float[] a = Floats(v);
                return a.Length == 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(a[0], a[1], a[2]);
            }
            if (type == typeof(Color) || type == typeof(Color32))
            {
                Color c;
                if (v.ValueKind == JsonValueKind.String)
                {
                    string hex = v.GetString().TrimStart('#');
                    uint n = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    if (hex.Length == 6) n = (n << 8) | 0xFF;
                    c = new Color((n >> 24) / 255f, ((n >> 16) & 0xFF) / 255f, ((n >> 8) & 0xFF) / 255f, (n & 0xFF) / 255f);
                }
                else
                {
                    float[] a = Floats(v);
                    c = new Color(a[0], a[1], a[2], a.Length > 3 ? a[3] : 1f);
                }
                return type == typeof(Color32) ? (object)(Color32)c : c;
            }
            throw new NotSupportedException("cannot read a " + type.Name + " from " + v.GetRawText());
        }
    }
}
