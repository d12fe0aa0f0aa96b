// Stand-in for the Unity engine: physics (box colliders only), navigation, animation, audio and particles; they hold their values and play nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return (object)m_Collider == null ? null : m_Collider.transform; } }
    }

    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [SerializeField] internal bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // the distance along the ray to this collider, if it is hit
        internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            return false;
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] internal Vector3 m_Center;
        [SerializeField] internal Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        // slab test in the box's local space
        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            return SlabIntersect(this, m_Center, m_Size, ray, maxDistance, out hit);
        }

        internal static bool SlabIntersect(Collider c, Vector3 m_Center, Vector3 m_Size, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Transform t = c.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 far = t.InverseTransformPoint(ray.origin + ray.direction);
            Vector3 d = far - o;
            Vector3 min = m_Center - m_Size * 0.5f, max = m_Center + m_Size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            float sign = -1f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            float dist = tmin >= 0f ? tmin : tmax;
            if (dist < 0f || dist > maxDistance) return false;
            Vector3 n = Vector3.zero;
            n[axis] = tmin >= 0f ? sign : -sign;
            hit.m_Point = ray.GetPoint(dist);
            hit.m_Normal = t.TransformDirection(n).normalized;
            hit.m_Distance = dist;
            hit.m_Collider = c;
            return true;
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public sealed class CharacterController : Collider
    {
        [SerializeField] internal Vector3 m_Center;
        [SerializeField] internal float m_Height = 2f;
        [SerializeField] internal float m_Radius = 0.5f;
        [SerializeField] internal float m_StepOffset = 0.3f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float stepOffset { get { return m_StepOffset; } set { m_StepOffset = value; } }

        // a ray hits the box around its capsule (a tap on an actor, such as an NPC, finds it)
        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            return BoxCollider.SlabIntersect(this, m_Center, new Vector3(2f * m_Radius, m_Height, 2f * m_Radius), ray, maxDistance, out hit);
        }

        /// <summary>Moves by motion; nothing blocks it except box colliders it would pass into (then it stops at their surface and slides along it).</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 from = transform.position;
            float dist = motion.magnitude;
            CollisionFlags flags = CollisionFlags.None;
            RaycastHit hit;
            if (dist > 0f && Physics.RaycastIgnoring(new Ray(from + m_Center, motion), dist + m_Radius, -1, this, out hit))
            {
                float allowed = Math.Max(0f, hit.distance - m_Radius);
                Vector3 moved = motion / dist * Math.Min(allowed, dist), rest = motion - moved;
                // the rest slides along the surface met (a walk on the ground keeps its horizontal part)
                motion = moved + rest - hit.normal * Vector3.Dot(rest, hit.normal);
                flags = hit.normal.y > 0.7f ? CollisionFlags.Below : hit.normal.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
            }
            transform.position = from + motion;
            return flags;
        }
    }

    public class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return RaycastIgnoring(new Ray(origin, direction), maxDistance, layerMask, null, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return RaycastIgnoring(ray, maxDistance, layerMask, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return RaycastIgnoring(ray, maxDistance, DefaultRaycastLayers, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return RaycastIgnoring(ray, float.PositiveInfinity, DefaultRaycastLayers, null, out hitInfo);
        }

        /// <summary>Every collider the ray hits, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask, null))
            {
                RaycastHit hit;
                if (c.Intersect(ray, maxDistance, out hit)) hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }

        internal static bool RaycastIgnoring(Ray ray, float maxDistance, int layerMask, Collider ignore, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            bool any = false;
            foreach (Collider c in Colliders(layerMask, ignore))
            {
                RaycastHit hit;
                if (c.Intersect(ray, maxDistance, out hit) && (!any || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    any = true;
                }
            }
            return any;
        }

        static IEnumerable<Collider> Colliders(int layerMask, Collider ignore)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                    if (c is Collider col && !col.m_destroyed && col.enabled && !col.isTrigger && !ReferenceEquals(col, ignore)) yield return col;
            }
        }
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];

        public Vector3[] corners { get { return (Vector3[])m_corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {

        /// <summary>No walkable mesh is known to the stand-in: the path is the straight line between the points.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class Motion : Object
    {
    }

    public sealed class AnimationClip : Motion
    {
        [SerializeField] internal float m_Length;

        public float length { get { return m_Length; } }
        public WrapMode wrapMode { get; set; }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public sealed class Avatar : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>The clip that replaces the named one (null when none does).</summary>
        public AnimationClip this[string name]
        {
            get { AnimationClip c; return m_clips.TryGetValue(name, out c) ? c : null; }
            set { m_clips[name] = value; }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { return this[clip.name]; }
            set { this[clip.name] = value; }
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_NameHash;
        internal int m_TagHash;
        internal float m_NormalizedTime;
        internal float m_Length;

        public int tagHash { get { return m_TagHash; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_TagHash; }
    }

    /// <summary>Holds its parameters; there is no state machine, so the current (and next) state is always the empty one,
    /// the blank model's idle (tagged "Idle"): a clip played on it ends at once.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        [SerializeField] internal Avatar m_Avatar;
        [SerializeField] internal RuntimeAnimatorController m_Controller;
        [SerializeField] internal float m_Speed = 1f;
        float m_time;

        public Avatar avatar { get { return m_Avatar; } set { m_Avatar = value; } }
        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        /// <summary>The engine's hash of a state or parameter name (CRC-32 of its UTF-8 bytes).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetFloat(int id, float value) { m_floats[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public float GetFloat(int id) { float v; return m_floats.TryGetValue(id, out v) ? v : 0f; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public void SetInteger(int id, int value) { m_ints[id] = value; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetBool(int id, bool value) { m_bools[id] = value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetTrigger(int id) { m_bools[id] = true; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_NormalizedTime = m_time, m_TagHash = StringToHash("Idle") };
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_TagHash = StringToHash("Idle") }; }

        /// <summary>Advances the (empty) state's time.</summary>
        public void Update(float deltaTime) { m_time += deltaTime * m_Speed; }
    }

    public sealed class AnimationState
    {
        internal AnimationClip m_clip;

        public string name { get; internal set; }
        public AnimationClip clip { get { return m_clip; } }
        public float length { get { return (object)m_clip == null ? 0f : m_clip.length; } }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>Holds clips by name; Play marks one playing until its length has passed (or forever when it loops).</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        [SerializeField] internal AnimationClip m_Animation;
        [SerializeField] internal AnimationClip[] m_Animations = new AnimationClip[0];
        AnimationState m_playing;
        float m_startedAt;

        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public WrapMode wrapMode { get; set; }

        List<AnimationState> States
        {
            get
            {
                if (m_states.Count == 0)
                    foreach (AnimationClip c in m_Animations)
                        if ((object)c != null) m_states.Add(new AnimationState { name = c.name, m_clip = c });
                return m_states;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in States)
                    if (s.name == name) return s;
                return null;
            }
        }

        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            States.Add(new AnimationState { name = newName, m_clip = clip });
        }

        public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }
        public void RemoveClip(AnimationClip clip) { States.RemoveAll(s => ReferenceEquals(s.m_clip, clip)); }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

        public bool Play() { return (object)m_Animation != null && Play(m_Animation.name); }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            m_playing = s;
            m_startedAt = Time.time;
            s.enabled = true;
            return true;
        }


        public void Stop()
        {
            if (m_playing != null) m_playing.enabled = false;
            m_playing = null;
        }

        public void Stop(string name)
        {
            if (m_playing != null && m_playing.name == name) Stop();
        }

        public bool isPlaying
        {
            get
            {
                if (m_playing == null) return false;
                WrapMode mode = m_playing.wrapMode != WrapMode.Default ? m_playing.wrapMode : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
                return Time.time - m_startedAt < m_playing.length / Math.Max(1E-6f, m_playing.speed);
            }
        }

        public bool IsPlaying(string name) { return isPlaying && m_playing.name == name; }
    }

    public sealed class AnimationCurve
    {
        Keyframe[] m_keys;

        public AnimationCurve(params Keyframe[] keys) { m_keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone(); Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time)); }
        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_keys.Clone(); }
            set { m_keys = (Keyframe[])value.Clone(); Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public int length { get { return m_keys.Length; } }
        public Keyframe this[int index] { get { return m_keys[index]; } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        /// <summary>Cubic Hermite between the keys around time, with their tangents; clamped outside the keys.</summary>
        public float Evaluate(float time)
        {
            if (m_keys.Length == 0) return 0f;
            if (time <= m_keys[0].time) return m_keys[0].value;
            Keyframe last = m_keys[m_keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < m_keys.Length - 1; i++)
            {
                Keyframe a = m_keys[i], b = m_keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return last.value;
        }
    }

    public struct Keyframe
    {
        float m_Time, m_Value, m_InTangent, m_OutTangent;

        public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    public sealed class AudioClip : Object
    {
        [SerializeField] internal float m_Length;

        public float length { get { return m_Length; } }
        public int samples { get { return (int)(m_Length * frequency); } }
        public int channels { get { return 1; } }
        public int frequency { get { return 44100; } }

        /// <summary>The clip is silent: the samples are zeros.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Clear(data, 0, data.Length);
            return true;
        }
    }

    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    /// <summary>Plays nothing; isPlaying holds while a clip would still sound (forever when it loops).</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] internal AudioClip m_Clip;
        [SerializeField] internal float m_Volume = 1f;
        [SerializeField] internal bool m_Loop;
        [SerializeField] internal float m_Pitch = 1f;
        [SerializeField] internal float m_MinDistance = 1f;
        [SerializeField] internal float m_MaxDistance = 500f;
        [SerializeField] internal float m_DopplerLevel = 1f;
        [SerializeField] internal AudioRolloffMode m_RolloffMode;
        [SerializeField] internal bool m_Mute;
        [SerializeField] internal bool m_PlayOnAwake = true;
        bool m_playing;
        float m_startedAt;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
        public float dopplerLevel { get { return m_DopplerLevel; } set { m_DopplerLevel = value; } }
        public AudioRolloffMode rolloffMode { get { return m_RolloffMode; } set { m_RolloffMode = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float time { get { return m_playing ? Time.time - m_startedAt : 0f; } }

        public bool isPlaying
        {
            get
            {
                if (!m_playing || (object)m_Clip == null) return false;
                return m_Loop || Time.time - m_startedAt < m_Clip.length / Math.Max(1E-6f, Math.Abs(m_Pitch));
            }
        }

        public void Play()
        {
            m_playing = true;
            m_startedAt = Time.time;
        }

        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }

        // A one-shot does not change what the source is playing.
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>Emits nothing: it holds its settings and has no particles.</summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] internal bool m_EnableEmission = true;
        [SerializeField] internal bool m_Loop = true;
        [SerializeField] internal float m_Duration = 5f;
        [SerializeField] internal float m_StartDelay;
        [SerializeField] internal bool m_PlayOnAwake = true;
        bool m_playing;
        bool m_paused;
        float m_startedAt;

        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float duration { get { return m_Duration; } }
        public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public int particleCount { get { return 0; } }
        public bool isPaused { get { return m_paused; } }
        public bool isStopped { get { return !isPlaying && !m_paused; } }

        public bool isPlaying
        {
            get { return m_playing && (m_Loop || Time.time - m_startedAt < m_StartDelay + m_Duration); }
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            if (!m_paused) m_startedAt = Time.time;
            m_playing = true;
            m_paused = false;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            m_playing = false;
            m_paused = false;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            if (m_playing) m_paused = true;
            m_playing = false;
            if (withChildren) ForChildren(p => p.Pause(false));
        }

        // There are no particles to clear or emit.
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }


        void ForChildren(Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                if (!ReferenceEquals(p, this)) action(p);
        }
    }
}
