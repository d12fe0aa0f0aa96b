// Stand-in for the Unity engine: the scene, MonoBehaviour lifecycle, coroutines, Invoke and deferred Destroy, run by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waitingOn;
        internal float m_resumeAt;
        internal int m_lastStepFrame = -1;
        internal bool m_done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;

        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            m_progress = 1f;
            m_isDone = true;
        }
    }

    /// <summary>The scene and the frame machinery behind GameObject, MonoBehaviour and PlayerLoop.</summary>
    internal static class Engine
    {
        // every live scene GameObject, in creation order
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly Dictionary<Type, Messages> s_messages = new Dictionary<Type, Messages>();
        static int s_deadObjects, s_deadBehaviours;

        internal static bool s_inFrame;

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        // The lifecycle methods of one MonoBehaviour type, found by reflection (private ones too).
        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy, OnGUI, OnApplicationQuit;
        }

        static Messages MessagesOf(Type type)
        {
            Messages m;
            if (s_messages.TryGetValue(type, out m)) return m;
            m = new Messages
            {
                Awake = FindMethod(type, "Awake"),
                OnEnable = FindMethod(type, "OnEnable"),
                OnDisable = FindMethod(type, "OnDisable"),
                Start = FindMethod(type, "Start"),
                Update = FindMethod(type, "Update"),
                LateUpdate = FindMethod(type, "LateUpdate"),
                FixedUpdate = FindMethod(type, "FixedUpdate"),
                OnDestroy = FindMethod(type, "OnDestroy"),
                OnGUI = FindMethod(type, "OnGUI"),
                OnApplicationQuit = FindMethod(type, "OnApplicationQuit"),
            };
            s_messages[type] = m;
            return m;
        }

        // the most derived parameterless instance method of that name, declared below MonoBehaviour
        static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.Assembly == typeof(Engine).Assembly) continue;
                MethodInfo mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (mi != null) return mi;
            }
            return null;
        }

        static object Call(MethodInfo method, object target, object[] args = null)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // ---- scene registry ----

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_objects.Count; i++)
            {
                GameObject go = s_objects[i];
                if (!go.m_destroyed) yield return go;
            }
        }

        internal static List<GameObject> RootObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in SceneObjects())
                if ((object)go.transform.m_parent == null) roots.Add(go);
            return roots;
        }

        static void Compact()
        {
            if (s_deadObjects > 64) { s_objects.RemoveAll(o => o.m_destroyed); s_deadObjects = 0; }
            if (s_deadBehaviours > 64) { s_behaviours.RemoveAll(b => b.m_destroyed); s_deadBehaviours = 0; }
        }

        // ---- lifecycle ----

        /// <summary>Brings a tree built as asset objects into the scene: registers it, then Awake/OnEnable on its active objects.</summary>
        internal static void Adopt(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            CollectSubtree(root, all);
            List<MonoBehaviour> added = new List<MonoBehaviour>();
            foreach (GameObject go in all)
            {
                go.m_isAsset = false;
                Register(go);
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour mb) { s_behaviours.Add(mb); added.Add(mb); }
            }
            foreach (MonoBehaviour mb in added)
                if (!mb.m_destroyed && mb.gameObject.activeInHierarchy) Activate(mb);
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (go.m_isAsset) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null) return;
            s_behaviours.Add(mb);
            if (go.activeInHierarchy) Activate(mb);
        }

        // Awake once, then OnEnable if enabled (the object is active in the hierarchy).
        static void Activate(MonoBehaviour mb)
        {
            Messages m = MessagesOf(mb.GetType());
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(m.Awake, mb);
                if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.m_Enabled && !mb.m_enabledCalled)
            {
                mb.m_enabledCalled = true;
                Call(m.OnEnable, mb);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.m_enabledCalled) return;
            mb.m_enabledCalled = false;
            Call(MessagesOf(mb.GetType()).OnDisable, mb);
        }

        /// <summary>A GameObject's activeInHierarchy changed: wake or sleep the behaviours of its active subtree.</summary>
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.m_isAsset) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectActiveSubtree(go, list, true);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.m_destroyed) continue;
                if (active)
                {
                    if (mb.gameObject.activeInHierarchy) Activate(mb);
                }
                else
                {
                    Deactivate(mb);
                    StopCoroutines(mb, c => true);
                }
            }
        }

        // the object whose state changed, and those below it that are active themselves
        static void CollectActiveSubtree(GameObject go, List<MonoBehaviour> list, bool top)
        {
            if (!top && !go.m_activeSelf) return;
            foreach (Component c in go.m_components)
                if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform child in go.transform.m_children.ToArray())
                CollectActiveSubtree(child.gameObject, list, false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if ((object)mb == null || mb.m_destroyed || mb.gameObject.m_isAsset || !mb.gameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Activate(mb);
            else Deactivate(mb);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroying) return;
            c.m_destroying = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                Deactivate(mb);
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                if (mb.m_awoken) Call(MessagesOf(mb.GetType()).OnDestroy, mb);
                s_deadBehaviours++;
            }
            c.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed || go.m_destroying) return;
            go.m_destroying = true;
            List<GameObject> all = new List<GameObject>();
            CollectSubtree(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.m_components.ToArray())
                    if (c is MonoBehaviour mb) { Deactivate(mb); StopCoroutines(mb, x => true); }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components.ToArray())
                    if (!c.m_destroyed) DestroyComponent(c);
                g.m_destroyed = true;
                s_deadObjects++;
            }
            Transform t = go.transform;
            if ((object)t.m_parent != null)
            {
                t.m_parent.m_children.Remove(t);
                t.m_parent = null;
            }
        }

        static void CollectSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_children.ToArray())
                CollectSubtree(child.gameObject, list);
        }

        static void ProcessDestroyQueue()
        {
            if (s_destroyQueue.Count == 0) return;
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = s_destroyQueue.Count - 1; i >= 0; i--)
            {
                if (s_destroyQueue[i].Value <= Time.time)
                {
                    due.Add(s_destroyQueue[i]);
                    s_destroyQueue.RemoveAt(i);
                }
            }
            for (int i = due.Count - 1; i >= 0; i--) DestroyNow(due[i].Key);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.
        static void Step(Coroutine co)
        {
            co.m_lastStepFrame = Time.frameCount;
            while (co.m_stack.Count > 0)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_done) return;
                if (!more)
                {
                    co.m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                co.m_waitingOn = y;
                if (y is WaitForSeconds w) co.m_resumeAt = Time.time + w.m_Seconds;
                return;
            }
            Finish(co);
            // those waiting on this coroutine go on at once, as in the engine
            foreach (Coroutine waiter in s_coroutines.ToArray())
                if (!waiter.m_done && ReferenceEquals(waiter.m_waitingOn, co) && !waiter.m_owner.m_destroyed) Step(waiter);
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            co.m_stack.Clear();
            co.m_waitingOn = null;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.m_waitingOn;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.m_lastStepFrame >= Time.frameCount) return false;
            if (y == null) return true;
            if (y is WaitForSeconds) return Time.time >= co.m_resumeAt;
            if (y is Coroutine other) return other.m_done;
            if (y is AsyncOperation op) return op.isDone;
            if (y is WWW www) return www.isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            if (s_coroutines.Count == 0) return;
            Coroutine[] snapshot = s_coroutines.ToArray();
            foreach (Coroutine co in snapshot)
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed) { Finish(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_coroutines)
                if (!co.m_done && ReferenceEquals(co.m_owner, owner) && match(co)) Finish(co);
        }

        internal static IEnumerator InvokeForEnumerator(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo mi = FindNamed(mb.GetType(), methodName, value == null ? 0 : 1);
            if (mi == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Call(mi, mb, value == null ? null : new[] { value }) as IEnumerator;
        }

        static MethodInfo FindNamed(Type type, string name, int argCount)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argCount) return mi;
            }
            if (argCount == 1) return FindNamed(type, name, 0);
            return null;
        }

        /// <summary>SendMessage: calls the method if the component has it; true when it did.</summary>
        internal static bool InvokeMessage(Component c, string methodName, object value)
        {
            MethodInfo mi = FindNamed(c.GetType(), methodName, 1);
            if (mi == null) return false;
            Call(mi, c, mi.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            s_invokes.Add(new InvokeEntry { owner = mb, method = method, at = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_invokes.RemoveAll(e => ReferenceEquals(e.owner, mb) && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            if (s_invokes.Count == 0) return;
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
                if (e.at > Time.time || !e.owner.isActiveAndEnabled) continue;
                s_invokes.Remove(e);
                MethodInfo mi = FindNamed(e.owner.GetType(), e.method, 0);
                if (mi == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(mi, e.owner);
            }
        }

        // ---- the frame ----

        static bool Runs(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_Enabled && mb.m_awoken && mb.gameObject.activeInHierarchy; }

        /// <summary>One frame: Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, destroys, level loads.</summary>
        internal static void RunFrame(float dt)
        {
            s_inFrame = true;
            Time.Advance(dt);
            UnityPlayer.Deliver();
            MonoBehaviour[] snapshot = s_behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!Runs(mb) || mb.m_started) continue;
                mb.m_started = true;
                object r = Call(MessagesOf(mb.GetType()).Start, mb);
                if (r is IEnumerator e && !mb.m_destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, "Start");
            }
            foreach (MonoBehaviour mb in snapshot)
                if (Runs(mb) && mb.m_started) Call(MessagesOf(mb.GetType()).FixedUpdate, mb);
            foreach (MonoBehaviour mb in snapshot)
                if (Runs(mb) && mb.m_started) Call(MessagesOf(mb.GetType()).Update, mb);
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in snapshot)
                if (Runs(mb) && mb.m_started) Call(MessagesOf(mb.GetType()).LateUpdate, mb);
            if (PlayerLoop.CallOnGUI)
            {
                foreach (MonoBehaviour mb in snapshot)
                    if (Runs(mb) && mb.m_started) Call(MessagesOf(mb.GetType()).OnGUI, mb);
                // A press or text that no control of this pass took is dropped.
                GUI.Press(null);
                GUI.Type(null);
            }
            RunCoroutines(true);
            ProcessDestroyQueue();
            Levels.ProcessPending();
            Compact();
            s_inFrame = false;
        }

        internal static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awoken) Call(MessagesOf(mb.GetType()).OnApplicationQuit, mb);
        }

        /// <summary>Destroys every scene object (kept ones too) and drops pending destroys, invokes and coroutines.</summary>
        internal static void Clear()
        {
            foreach (GameObject root in RootObjects()) DestroyNow(root);
            s_destroyQueue.Clear();
            s_invokes.Clear();
            UnityPlayer.Drop();
            foreach (Coroutine co in s_coroutines) Finish(co);
            s_coroutines.Clear();
            s_objects.Clear();
            s_behaviours.Clear();
        }

        /// <summary>LoadLevel: destroys every root object not kept by DontDestroyOnLoad.</summary>
        internal static void ClearScene()
        {
            foreach (GameObject root in RootObjects())
                if (!root.m_keepOnLoad) DestroyNow(root);
        }
    }
}
