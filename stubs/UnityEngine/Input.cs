// Stand-in for the Unity engine: immediate-mode GUI (draws nothing; a button is pressed and a text field typed only by
// GUI.Press/GUI.Type, the player's input), Input (no device: nothing is pressed), Android Java calls and UnitySendMessage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; fontStyle = other.fontStyle; }

        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string m_kind;
        internal readonly float m_value;

        internal GUILayoutOption(string kind, float value) { m_kind = kind; m_value = value; }
    }

    public class GUI
    {
        public static Color color { get; set; } = Color.white;

        static string s_pressed;
        static string s_typed;

        /// <summary>The next OnGUI pass presses the first button labelled TEXT ("" is an unlabelled one).</summary>
        public static void Press(string text) { s_pressed = text; }

        /// <summary>The next OnGUI pass's first text field takes TEXT.</summary>
        public static void Type(string text) { s_typed = text; }

        internal static bool Pressed(string text)
        {
            if (s_pressed == null || s_pressed != (text ?? "")) return false;
            s_pressed = null;
            return true;
        }

        internal static string Typed(string text)
        {
            if (s_typed == null) return text;
            text = s_typed;
            s_typed = null;
            return text;
        }

        public static bool Button(Rect position, string text) { return Pressed(text); }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    /// <summary>Lays out nothing: controls keep their values; a button or field takes only the input of GUI.Press/Type.</summary>
    public class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Typed(text); }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("width", width); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("minWidth", minWidth); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("maxWidth", maxWidth); }
    }

    public class GUIUtility
    {
        public static int hotControl { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Delete = 127,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        A = 97,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        internal int m_FingerId;
        internal Vector2 m_Position;
        internal Vector2 m_PositionDelta;
        internal TouchPhase m_Phase;
        internal int m_TapCount;

        public int fingerId { get { return m_FingerId; } }
        public Vector2 position { get { return m_Position; } }
        public Vector2 deltaPosition { get { return m_PositionDelta; } }
        public TouchPhase phase { get { return m_Phase; } }
        public int tapCount { get { return m_TapCount; } }
    }

    /// <summary>No input device: no key, button or touch is ever down.</summary>
    public sealed class Input
    {
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool anyKeyDown { get { return false; } }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    /// <summary>Answers a call of a Java class in place of android.json; true when it answered (result: the value returned).</summary>
    public delegate bool JavaClassHandler(string method, object[] args, Type returnType, out object result);

    /// <summary>
    /// Java objects as the stand-in knows them: java/util/Locale answers from the current culture; a class with a
    /// registered handler (a stand-in of its library) answers through it; any other call is answered from
    /// data/android.json ("class.method" or "class.method(arg)" keys), else with the default value.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, JavaClassHandler> s_handlers = new Dictionary<string, JavaClassHandler>();
        static Dictionary<string, JsonElement> s_answers;
        internal readonly string m_className;
        readonly string m_value;

        internal AndroidJavaObject(string className, string value)
        {
            m_className = className;
            m_value = value;
        }

        public AndroidJavaObject(string className, params object[] args) : this(className, (string)null) { }

        /// <summary>Calls of className (its class and its objects) go to handler first; null removes it.</summary>
        public static void RegisterClass(string className, JavaClassHandler handler)
        {
            if (handler == null) s_handlers.Remove(className);
            else s_handlers[className] = handler;
        }

        static Dictionary<string, JsonElement> Answers
        {
            get
            {
                if (s_answers != null) return s_answers;
                s_answers = new Dictionary<string, JsonElement>();
                string file = Path.Combine(Application.dataPath, "android.json");
                if (File.Exists(file))
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject()) s_answers[p.Name] = p.Value.Clone();
                }
                return s_answers;
            }
        }

        object Answer(string method, object[] args, Type type)
        {
            if (m_className == "java/util/Locale" || m_className == "java.util.Locale")
            {
                string locale = CultureInfo.CurrentCulture.Name.Replace('-', '_');
                if (locale.Length == 0) locale = "en_US";
                if (method == "getDefault") return new AndroidJavaObject(m_className, locale);
                if (method == "toString") return m_value;
            }
            JavaClassHandler handler;
            object answer;
            if (s_handlers.TryGetValue(m_className, out handler) && handler(method, args ?? new object[0], type, out answer))
            {
                if (type == typeof(object)) return null;
                if (type == typeof(AndroidJavaObject)) return answer as AndroidJavaObject ?? new AndroidJavaObject(m_className, Convert.ToString(answer, CultureInfo.InvariantCulture));
                if (answer == null || type.IsInstanceOfType(answer)) return answer ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
                return Convert.ChangeType(answer, type, CultureInfo.InvariantCulture);
            }
            string key = m_className + "." + method;
            JsonElement v;
            string withArg = args != null && args.Length > 0 ? key + "(" + string.Join(",", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")" : null;
            if ((withArg != null && Answers.TryGetValue(withArg, out v)) || Answers.TryGetValue(key, out v))
            {
                if (type == typeof(object)) return null;
                if (type == typeof(AndroidJavaObject)) return new AndroidJavaObject(m_className, v.ToString());
                return Prefabs.Convert(v, type);
            }
            PlayerLoop.NoteMissing("android " + (withArg ?? key));
            if (type == typeof(AndroidJavaObject)) return new AndroidJavaObject(m_className, (string)null);
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return (ReturnType)Answer(methodName, args, typeof(ReturnType)); }
        public void Call(string methodName, params object[] args) { Answer(methodName, args, typeof(object)); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return (ReturnType)Answer(methodName, args, typeof(ReturnType)); }
        public void CallStatic(string methodName, params object[] args) { Answer(methodName, args, typeof(object)); }
        public FieldType Get<FieldType>(string fieldName) { return (FieldType)Answer(fieldName, null, typeof(FieldType)); }
        public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)Answer(fieldName, null, typeof(FieldType)); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, (string)null) { }
    }

    /// <summary>
    /// The Java side's UnitySendMessage (com.unity3d.player.UnityPlayer): a message to the named object's method,
    /// delivered on the main thread at the start of the next frame, as the engine does.
    /// </summary>
    public static class UnityPlayer
    {
        static readonly List<string[]> s_pending = new List<string[]>();

        public static void UnitySendMessage(string gameObject, string methodName, string message)
        {
            lock (s_pending) s_pending.Add(new[] { gameObject, methodName, message });
        }

        internal static void Deliver()
        {
            string[][] due;
            lock (s_pending)
            {
                due = s_pending.ToArray();
                s_pending.Clear();
            }
            foreach (string[] m in due)
            {
                GameObject go = GameObject.Find(m[0]);
                if (go != null) go.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
                else Debug.LogWarning("UnitySendMessage: no object " + m[0]);
            }
        }

        internal static void Drop()
        {
            lock (s_pending) s_pending.Clear();
        }
    }
}
