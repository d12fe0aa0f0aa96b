// Stand-in for the Unity engine: textures, materials, shaders, meshes, renderers, cameras and layers; they hold their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width;
        [SerializeField] internal int m_Height;

        public int width { get { return m_Width; } set { m_Width = value; } }
        public int height { get { return m_Height; } set { m_Height = value; } }
    }

    public sealed class Texture2D : Texture
    {
        byte[] m_data;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        /// <summary>Keeps the raw pixel bytes; nothing is uploaded anywhere.</summary>
        public void LoadRawTextureData(byte[] data) { m_data = data; }

        // No graphics device: the pixels stay where they are.
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }

    public sealed class Shader : Object
    {
        internal Shader() { }

        /// <summary>Every shader "exists": a named placeholder.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> p in source.m_properties) m_properties[p.Key] = p.Value;
            shaderKeywords = source.shaderKeywords == null ? null : (string[])source.shaderKeywords.Clone();
        }

        internal override Object CloneAsset() { return new Material(this); }

        public Shader shader { get; set; }
        public string[] shaderKeywords { get; set; } = new string[0];

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        T Get<T>(string name, T fallback) { object v; return m_properties.TryGetValue(name, out v) && v is T t ? t : fallback; }

        public bool HasProperty(string propertyName) { return m_properties.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color color) { m_properties[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetTexture(string propertyName, Texture texture) { m_properties[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetVector(string propertyName, Vector4 vector) { m_properties[propertyName] = vector; }
        public void SetFloat(string propertyName, float value) { m_properties[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetInt(string propertyName, int value) { m_properties[propertyName] = (float)value; }
        public int GetInt(string propertyName) { return (int)Get(propertyName, 0f); }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] internal Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public sealed class Font : Object
    {
        public Material material { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [SerializeField] internal Material[] m_Materials = new Material[0];
        bool m_instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_instanced = false; }
        }

        /// <summary>As in the engine: the first use gives this renderer its own copies of the materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { sharedMaterials = value; m_instanced = true; }
        }

        void Instance()
        {
            if (m_instanced) return;
            m_instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
                if ((object)m_Materials[i] != null)
                    m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public enum SkinQuality
    {
        Auto = 0,
        Bone1 = 1,
        Bone2 = 2,
        Bone4 = 4
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] internal SkinQuality m_Quality;
        [SerializeField] internal Mesh m_Mesh;

        public SkinQuality quality { get { return m_Quality; } set { m_Quality = value; } }
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] internal Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        [SerializeField] internal CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] internal int m_CullingMask = -1;
        [SerializeField] internal float m_Depth;
        [SerializeField] internal float m_Near = 0.3f;
        [SerializeField] internal float m_Far = 1000f;
        [SerializeField] internal float m_FieldOfView = 60f;
        [SerializeField] internal bool m_Orthographic;
        [SerializeField] internal float m_OrthographicSize = 5f;
        [SerializeField] internal Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] internal bool m_OcclusionCulling = true;
        [SerializeField] internal bool m_LayerCullSpherical;

        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
        public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool useOcclusionCulling { get { return m_OcclusionCulling; } set { m_OcclusionCulling = value; } }
        public bool layerCullSpherical { get { return m_LayerCullSpherical; } set { m_LayerCullSpherical = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        /// <summary>The first enabled camera tagged "MainCamera" in the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if ((object)cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }

        // camera space: x right, y up, z forward (distance in front of the camera)
        Vector3 ToViewport(Vector3 world)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float halfH = m_Orthographic ? m_OrthographicSize : v.z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            return new Vector3(halfW == 0f ? 0.5f : v.x / halfW * 0.5f + 0.5f, halfH == 0f ? 0.5f : v.y / halfH * 0.5f + 0.5f, v.z);
        }

        Vector3 FromViewport(Vector3 p)
        {
            float halfH = m_Orthographic ? m_OrthographicSize : p.z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            Vector3 v = new Vector3((p.x - 0.5f) * 2f * halfW, (p.y - 0.5f) * 2f * halfH, p.z);
            return transform.position + transform.rotation * v;
        }

        public Vector3 WorldToViewportPoint(Vector3 position) { return ToViewport(position); }
        public Vector3 ViewportToWorldPoint(Vector3 position) { return FromViewport(position); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = ToViewport(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return FromViewport(ScreenToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 vp = ScreenToViewportPoint(position);
            Vector3 near = FromViewport(new Vector3(vp.x, vp.y, m_Near));
            Vector3 far = FromViewport(new Vector3(vp.x, vp.y, m_Far));
            return new Ray(near, far - near);
        }
    }

    public struct LayerMask
    {
        int m_Mask;

        // the engine's built-in layers; the project's own names come from its layer table (x/Game/Layers.cs)
        static readonly string[] s_builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>();

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        /// <summary>Built-in names have their engine numbers; any other name gets the next free layer from 8 up.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = Array.IndexOf(s_builtin, layerName);
            if (i >= 0) return i;
            int layer;
            if (s_layers.TryGetValue(layerName, out layer)) return layer;
            if (s_layers.Count >= 24) return -1;
            layer = 8 + s_layers.Count;
            s_layers[layerName] = layer;
            return layer;
        }
    }

    public class GUIElement : Behaviour
    {
    }

    public sealed class GUIText : GUIElement
    {
        [SerializeField] internal string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public Material material { get; set; }
    }

    public sealed class GUILayer : Behaviour
    {
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        // Gizmos are drawn nowhere.
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
