// Stand-in for the Unity engine: Resources, AssetBundle, TextAsset and scenes, read from the data folder (layout in stubs/Player/README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes = new byte[0];

        public TextAsset() { }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_bytes = bytes ?? new byte[0];
        }

        public byte[] bytes { get { return m_bytes; } }

        /// <summary>The bytes as UTF-8 text (a byte order mark is dropped).</summary>
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public sealed class Resources
    {
        /// <summary>data/Resources/&lt;path&gt;.&lt;ext&gt; (or the file &lt;path&gt; itself), as an asset of the type.</summary>
        public static Object Load(string path) { return Assets.LoadFromFolder(Assets.ResourcesFolder, path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return Assets.LoadFromFolder(Assets.ResourcesFolder, path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)Assets.LoadFromFolder(Assets.ResourcesFolder, path, typeof(T)); }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            string dir = Path.Combine(Assets.ResourcesFolder, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            foreach (string file in Directory.GetFiles(dir))
            {
                Object asset = Assets.LoadFile(file, systemTypeInstance);
                if ((object)asset != null) list.Add(asset);
            }
            return list.ToArray();
        }

        /// <summary>Forgets the loaded asset: the next Load reads the file again.</summary>
        public static void UnloadAsset(Object assetToUnload) { Assets.Forget(assetToUnload); }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public sealed class AssetBundle : Object
    {
        // lower-case keys: relative path, relative path without extension, file name, file name without extension
        readonly Dictionary<string, List<string>> m_files = new Dictionary<string, List<string>>();
        readonly List<string> m_all = new List<string>();
        readonly List<Object> m_loaded = new List<Object>();
        string m_main;
        bool m_unloaded;

        AssetBundle() { }

        /// <summary>A directory is a bundle of the files in it (and below); a single file is a bundle whose main asset it is.</summary>
        public static AssetBundle CreateFromFile(string path)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileName(path.TrimEnd('/', '\\'));
            if (Directory.Exists(path))
            {
                string root = Path.GetFullPath(path);
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                    bundle.m_all.Add(file);
                    bundle.Index(rel, file);
                    bundle.Index(Assets.WithoutExtension(rel), file);
                    bundle.Index(Path.GetFileName(rel), file);
                    bundle.Index(Path.GetFileNameWithoutExtension(rel), file);
                    string stem = Path.GetFileNameWithoutExtension(rel);
                    if (bundle.m_main == null && (stem.Equals("main", StringComparison.OrdinalIgnoreCase) || stem.Equals(bundle.name, StringComparison.OrdinalIgnoreCase)))
                        bundle.m_main = file;
                }
                if (bundle.m_main == null && bundle.m_all.Count == 1) bundle.m_main = bundle.m_all[0];
            }
            else if (File.Exists(path))
            {
                string file = Path.GetFullPath(path);
                bundle.m_all.Add(file);
                bundle.Index(Path.GetFileName(file), file);
                bundle.Index(Path.GetFileNameWithoutExtension(file), file);
                bundle.m_main = file;
            }
            else
            {
                PlayerLoop.NoteMissing("bundle " + path);
                return null;
            }
            Assets.s_bundles.Add(bundle);
            return bundle;
        }

        void Index(string key, string file)
        {
            key = key.ToLowerInvariant();
            List<string> list;
            if (!m_files.TryGetValue(key, out list)) m_files[key] = list = new List<string>();
            if (!list.Contains(file)) list.Add(file);
        }

        internal IList<string> FilesNamed(string name)
        {
            List<string> list;
            return m_files.TryGetValue(name.Replace('\\', '/').ToLowerInvariant(), out list) ? list : (IList<string>)new string[0];
        }

        public Object mainAsset { get { return m_main == null ? null : Track(Assets.LoadFile(m_main, typeof(Object))); } }

        public bool Contains(string name) { return FilesNamed(name).Count > 0; }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            if (m_unloaded) return null;
            foreach (string file in FilesNamed(name))
            {
                Object asset = Assets.LoadFile(file, type);
                if ((object)asset != null) return Track(asset);
            }
            PlayerLoop.NoteMissing("asset " + name + " in bundle " + this.name);
            return Assets.Placeholder(name, type);
        }

        public Object[] LoadAll() { return LoadAll(typeof(Object)); }

        public Object[] LoadAll(Type type)
        {
            List<Object> list = new List<Object>();
            if (m_unloaded) return list.ToArray();
            foreach (string file in m_all)
            {
                Object asset = Assets.LoadFile(file, type);
                if ((object)asset != null) list.Add(Track(asset));
            }
            return list.ToArray();
        }

        Object Track(Object asset)
        {
            if ((object)asset != null && !m_loaded.Contains(asset)) m_loaded.Add(asset);
            return asset;
        }

        /// <summary>Releases the bundle; with true, the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            m_unloaded = true;
            Assets.s_bundles.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_loaded)
                {
                    Assets.Forget(asset);
                    asset.m_destroyed = true;
                }
            }
            m_loaded.Clear();
            m_destroyed = true;
        }
    }

    /// <summary>Reading assets from files: prefabs and scenes (JSON descriptions), art placeholders, everything else as TextAsset.</summary>
    internal static class Assets
    {
        internal static readonly List<AssetBundle> s_bundles = new List<AssetBundle>();
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.Ordinal);

        internal static string ResourcesFolder { get { return Path.Combine(Application.dataPath, "Resources"); } }
        internal static string ScenesFolder { get { return Path.Combine(Application.dataPath, "Scenes"); } }

        static readonly string[] s_textureExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".tif" };
        static readonly string[] s_audioExt = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };

        internal static string WithoutExtension(string rel)
        {
            string ext = Path.GetExtension(rel);
            return ext.Length == 0 ? rel : rel.Substring(0, rel.Length - ext.Length);
        }

        /// <summary>The files for a Resources-style path: "&lt;path&gt;.*" or "&lt;path&gt;", case-insensitive.</summary>
        internal static List<string> Candidates(string folder, string path)
        {
            List<string> found = new List<string>();
            if (string.IsNullOrEmpty(path)) return found;
            string full = Path.Combine(folder, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            string stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) dir = FindDirectoryIgnoringCase(folder, Path.GetDirectoryName(path.Replace('\\', '/')) ?? "");
            if (dir == null || !Directory.Exists(dir)) return found;
            foreach (string file in Directory.GetFiles(dir))
            {
                string fname = Path.GetFileName(file);
                if (fname.Equals(stem, StringComparison.OrdinalIgnoreCase) ||
                    Path.GetFileNameWithoutExtension(fname).Equals(stem, StringComparison.OrdinalIgnoreCase))
                    found.Add(file);
            }
            found.Sort(StringComparer.Ordinal);
            return found;
        }

        static string FindDirectoryIgnoringCase(string folder, string rel)
        {
            string dir = folder;
            if (!Directory.Exists(dir)) return null;
            foreach (string part in rel.Split('/'))
            {
                if (part.Length == 0) continue;
                string next = null;
                foreach (string d in Directory.GetDirectories(dir))
                    if (Path.GetFileName(d).Equals(part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                dir = next;
            }
            return dir;
        }

        internal static Object LoadFromFolder(string folder, string path, Type type)
        {
            foreach (string file in Candidates(folder, path))
            {
                Object asset = LoadFile(file, type);
                if ((object)asset != null) return asset;
            }
            PlayerLoop.NoteMissing("Resources/" + path + " (" + type.Name + ")");
            return Placeholder(Path.GetFileName(path), type);
        }

        /// <summary>The asset in the file, if it is (or holds, for a prefab's component) the type; null otherwise.</summary>
        internal static Object LoadFile(string file, Type type)
        {
            Object asset;
            if (!s_cache.TryGetValue(file, out asset) || asset.m_destroyed)
            {
                try
                {
                    asset = ReadFile(file);
                }
                catch (Exception e)
                {
                    Debug.LogError("cannot read " + file + ": " + e.Message);
                    return null;
                }
                s_cache[file] = asset;
            }
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object ReadFile(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            if (ext == ".prefab" || (ext.Length == 0 && LooksLikePrefab(file))) return Prefabs.LoadPrefab(file);
            if (Array.IndexOf(s_textureExt, ext) >= 0) return TextureFrom(file);
            if (Array.IndexOf(s_audioExt, ext) >= 0) return new AudioClip { name = name };
            if (ext == ".mat") return new Material((Shader)null) { name = name };
            if (ext == ".shader") return new Shader { name = name };
            if (ext == ".ttf" || ext == ".otf") return new Font { name = name };
            if (ext == ".anim") return new AnimationClip { name = name };
            return new TextAsset(name, File.ReadAllBytes(file));
        }

        // a file without extension that holds a JSON object description is a prefab
        static bool LooksLikePrefab(string file)
        {
            using (FileStream fs = File.OpenRead(file))
            {
                int b;
                do { b = fs.ReadByte(); } while (b == ' ' || b == '\n' || b == '\r' || b == '\t' || b == 0xEF || b == 0xBB || b == 0xBF);
                if (b != '{') return false;
            }
            string text = File.ReadAllText(file);
            return text.Contains("\"components\"") || text.Contains("\"children\"");
        }

        static Texture2D TextureFrom(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int w = 4, h = 4;
            // PNG: the IHDR chunk holds the size
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            Texture2D tex = new Texture2D(w, h);
            tex.name = Path.GetFileNameWithoutExtension(file);
            return tex;
        }

        /// <summary>Missing art is a blank object of its type; anything else missing is null.</summary>
        internal static Object Placeholder(string name, Type type)
        {
            Object art = null;
            if (type == typeof(Texture2D) || type == typeof(Texture)) art = new Texture2D(4, 4);
            else if (type == typeof(Material)) art = new Material((Shader)null);
            else if (type == typeof(AudioClip)) art = new AudioClip();
            else if (type == typeof(Font)) art = new Font();
            else if (type == typeof(Shader)) art = new Shader();
            else if (type == typeof(Mesh)) art = new Mesh();
            else if (type == typeof(AnimationClip)) art = new AnimationClip();
            else if (type == typeof(RuntimeAnimatorController)) art = new RuntimeAnimatorController();
            else if (type == typeof(Avatar)) art = new Avatar();
            if ((object)art != null) art.name = name;
            return art;
        }

        internal static void Forget(Object asset)
        {
            if ((object)asset == null) return;
            string key = null;
            foreach (KeyValuePair<string, Object> pair in s_cache)
                if (ReferenceEquals(pair.Value, asset)) { key = pair.Key; break; }
            if (key != null) s_cache.Remove(key);
        }

        /// <summary>Builds the level's objects from data/Scenes/&lt;name&gt;.scene or a "&lt;name&gt;.scene" in a loaded bundle.</summary>
        internal static bool InstantiateScene(string name)
        {
            string file = null;
            List<string> found = Candidates(ScenesFolder, name);
            foreach (string f in found)
                if (f.EndsWith(".scene", StringComparison.OrdinalIgnoreCase)) { file = f; break; }
            if (file == null)
            {
                foreach (AssetBundle bundle in s_bundles)
                {
                    IList<string> files = bundle.FilesNamed(name + ".scene");
                    if (files.Count > 0) { file = files[0]; break; }
                }
            }
            // a level without a description is an empty scene ("empty" is one by name)
            if (file == null) return name.Equals("empty", StringComparison.OrdinalIgnoreCase);
            List<GameObject> roots;
            try
            {
                roots = Prefabs.LoadScene(file);
            }
            catch (Exception e)
            {
                Debug.LogError("cannot read " + file + ": " + e.Message);
                return true;
            }
            foreach (GameObject root in roots) Engine.Adopt(root);
            return true;
        }
    }
}
