/*
 * A static logging helper gates info and warning output on a flag set once in the static
 * constructor, while errors always go through. That constructor also registers a Unity log
 * callback that forwards each message to the platform manager, adding the stack trace for errors,
 * exceptions and asserts. Timers and object counters are marked Conditional, so their calls are
 * compiled away unless ENABLE_PROFILER or ENABLE_OBJCOUNTER is defined. The counters expect
 * CountObject and UncountObject in pairs for each object and keep per-type counts alongside weak
 * references for dumping.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System;
using System.Diagnostics;
using System.IO;
using App;

using UnityDebug = UnityEngine.Debug;
using UnityEngine;

namespace Logging
{
    public static class DebugLog
    {
        private const string tag = "xDebug";
        private static bool enabeldebug = false;

        private struct TimerEntry
        {
            public float StartTime;
            public string Label;
        }

        /// <summary>
        /// Nested timers use this stack, so StopTimer always closes the most recent StartTimer;
        /// stopping with none started throws from Pop.
        /// </summary>
        private static Stack<TimerEntry> watches = new Stack<TimerEntry>();

        static DebugLog()
        {
            string configPath = Path.Combine(Application.persistentDataPath, "log");

            // Output is on in debug builds, or in any build when a file named log exists in the
            // persistent data folder.
            if (UnityDebug.isDebugBuild || File.Exists(configPath))
            {
                enabeldebug = true;
            }

            Application.RegisterLogCallback(
                (s, s1, arg3) =>
                {
                    // Messages logged before the globals or the platform manager exist, and empty
                    // messages, are dropped.
                    if (GameGlobals.GetInstance() == null || GameGlobals.GetInstance().GetPlatformManager() == null)
                    {
                        return;
                    }

                    if (string.IsNullOrEmpty(s))
                    {
                        return;
                    }

                    GameGlobals.GetInstance().GetPlatformManager().PostMsg(s);
                    // Only these three types also post the second argument, the stack trace.
                    switch (arg3)
                    {
                        case UnityEngine.LogType.Error:
                        case UnityEngine.LogType.Exception:
                        case UnityEngine.LogType.Assert:
                            GameGlobals.GetInstance().GetPlatformManager().PostMsg(s1);
                            break;
                    }
                }
            );
        }

        [Conditional("ENABLE_PROFILER")]
        public static void StartTimer(string key)
        {
            watches.Push(new TimerEntry() { Label = key, StartTime = Time.realtimeSinceStartup });
        }
    
        [Conditional("ENABLE_PROFILER")]
        public static void StopTimer(bool logging = false)
        {
            var key = watches.Pop();
            // Elapsed time is in seconds of real time: a start at 2.5 and a stop at 3.75 logs
            // 1.25.
            var elapsed = Time.realtimeSinceStartup - key.StartTime;
            if(logging)
                UnityDebug.Log(string.Format("[Timer]{0} : {1}", key.Label, elapsed));
        }

        #region 普通区

        public static void LogInfo(object msg)
        {
            if (enabeldebug)
            {
                UnityDebug.Log(msg);
            }
        }

        public static void LogError(object msg)
        {
            // Unlike info and warning, errors ignore the debug flag.
            UnityDebug.LogError(msg);
        }

        public static void LogWarning(object msg)
        {
            if (enabeldebug)
            {
                UnityDebug.LogWarning(msg);
            }
        }
        #endregion

        #region 标签区

        public static void LogTagged(string tags, object msg)
        {
        }
        public static void LogFormatted(string tags, string format, params object[] args)
        {
        }
        public static void LogNamedValue(string tags, object msg)
        {
        }
        public static void LogNamedFormatted(string tags,string format, params object[] args)
        {
        }
        public static void LogCategory(string tags,object msg)
        {
        }
        #endregion
        #region 对象个数计数

        private struct ObjectCountEntry
        {
            public Type ObjectType;
            public int Count;
        }

        /// <summary>
        /// 各类型对象个数
        /// </summary>
        private static Dictionary<Type, int> objCountDict = new Dictionary<Type, int>();
        /// <summary>
        /// Weak references let the tracker list objects without keeping them alive.
        /// </summary>
        private static Dictionary<Type, List<WeakReference>> weakRefDict = new Dictionary<Type, List<WeakReference>>();

        [Conditional("ENABLE_OBJCOUNTER")]
        public static void CountObject(object o)
        {
            if (o != null)
            {
                // Counts are keyed by the runtime type, so a subclass is counted apart from its
                // base.
                Type t = o.GetType();
                List<WeakReference> listWeakRef = null;
                if (!weakRefDict.TryGetValue(t, out listWeakRef))
                {
                    listWeakRef = new List<WeakReference>();
                    weakRefDict.Add(t, listWeakRef);
                }
                listWeakRef.Add(new WeakReference(o));

                if (objCountDict.ContainsKey(t))
                {
                    objCountDict[t] = objCountDict[t] + 1;
                }
                else
                {
                    objCountDict[t] = 1;
                }
            }
        }

        [Conditional("ENABLE_OBJCOUNTER")]
        public static void UncountObject(object o)
        {
            if (o != null)
            {
                Type t = o.GetType();
                if (objCountDict.ContainsKey(t))
                {
                    int count = objCountDict[t];
                    // A count of 1 removes the key, so a missing key means zero; uncounting a type
                    // never counted logs a mismatch instead.
                    if (count == 1)
                    {
                        objCountDict.Remove(t);
                    }
                    else if (count > 0)
                    {
                        objCountDict[t] = count - 1;
                    }
                    else
                    {
                        UnityDebug.LogError("object count < 0: " + t);
                    }
                }
                else
                {
                    UnityDebug.LogError("AddObject, RemoveObject does not match.");
                }

                List<WeakReference> listWeakRef = null;
                if (weakRefDict.TryGetValue(t, out listWeakRef))
                {
                    // Only the first entry pointing at o is removed; the break is needed because
                    // changing the list inside foreach would throw on the next step.
                    foreach (var weakRef in listWeakRef)
                    {
                        if (weakRef.Target == o)
                        {
                            listWeakRef.Remove(weakRef);
                            break;
                        }
                    }
                }
            }
        }

        [Conditional("ENABLE_OBJCOUNTER")]
        public static void DumpObjectCounts()
        {
            List<ObjectCountEntry> listSorted = new List<ObjectCountEntry>();
            foreach (KeyValuePair<Type, int> pair in objCountDict.ToArray())
            {
                listSorted.Add(new ObjectCountEntry() { ObjectType = pair.Key, Count = pair.Value });
            }
            // Sorted by descending count: counts 3 and 7 come out with 7 first.
            listSorted.Sort((x, y) => y.Count - x.Count);

            StringBuilder sb = new StringBuilder();
            foreach (var pair in listSorted)
            {
                sb.AppendFormat("{0} : {1}\n", pair.ObjectType, pair.Count);
            }

            UnityDebug.LogWarning(sb.ToString());
        }

        [Conditional("ENABLE_OBJCOUNTER")]
        public static void DumpAliveObjects(Type t)
        {
            List<WeakReference> listWeakRef = null;
            if (weakRefDict.TryGetValue(t, out listWeakRef))
            {
                StringBuilder sb = new StringBuilder(string.Format("Alive objects[{0}]: \n", t.FullName));
                foreach (var weakRef in listWeakRef)
                {
                    // Collected objects are skipped, but their weak references stay in the list.
                    if (weakRef.IsAlive)
                        sb.AppendFormat("{0}\n", weakRef.Target.ToString());
                }
                UnityDebug.LogWarning(sb.ToString());
            }
            else
            {
                // This message appears only for a type never counted; a counted type with nothing
                // alive prints just the header.
                UnityDebug.LogWarning("Nothing alive");
            }
        }
        #endregion
    }
}
