/*
 * Schedules tasks in two lists. New entries wait in startTasks until a pass their flags select,
 * which calls OnStart and moves them to runningTasks. There, each matching pass calls Tick until
 * IsFinished turns true, and then Finish and Dispose run. Tick2 and PostTick2 drive the two
 * passes, and a flag value with no pass bit defaults to the Tick pass. StopTask takes an entry out
 * of either list and itself calls only Stop. Both lists are read through snapshots during a pass,
 * so tasks added or stopped from inside a callback do not disturb the loop.
 */
namespace TaskRuntime
{
#pragma warning disable 642
    using System;
    using System.Collections.Generic;
    using System.Text;
    using TaskRuntime;
    using App;
    using App.Bootstrap2;
    using Logging;

    /**
	* @brief task manager
	*/
    public class TaskManager
    {
        private struct TaskEntry
        {
            public BattleBehaviour Task;
            public uint flags;
            /// <summary>
            /// One counter is shared by every entry in all managers, so ids rise in creation order
            /// and appear in ToString.
            /// </summary>
            private static uint TaskId = 0;
            private uint id;
            public uint Id { get { return id; } }
            public TaskEntry(BattleBehaviour runable, uint flags_)
            {
                this.Task = runable;
                this.flags = flags_;
                this.id = TaskId++;
            }

            public override string ToString()
            {
                return "[" + id + "](" + Task + "  " + Task.GetHashCode() + ")";
            }
        }

        public const string kTag = "TaskManager";

        private List<TaskEntry> runningTasks;
        private List<TaskEntry> startTasks;

        public TaskManager()
        {
            runningTasks = new List<TaskEntry>();
            startTasks = new List<TaskEntry>();
            DebugLog.LogTagged(kTag, "Create TaskManager");
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Prefers the manager held by GameGlobals and falls back to the UiBootstrap one when
        /// GameGlobals.Instance() returns null.
        /// </summary>
        public static TaskManager Instance()
        {
            {
                if (GameGlobals.Instance() != null)
                {
                    return GameGlobals.Instance().TaskManager;
                }
                else
                {
                    return UiBootstrap.GetInstance().TaskManager;
                }
            }
        }

        public T CreateTask<T>(uint flags = 0) where T : BattleBehaviour, new()
        {
            // With no pass bit set, the task joins the Tick pass: flags 0 gives 0 & 3 == 0, so it
            // becomes 1, while flags 2 stays 2 and runs only in PostTick2.
            if ((flags & (uint)Flags.TickPassMask) == 0)
                flags |= (uint)Flags.RunInTick;
            T task = default(T);
            if (task == null)
                task = new T();
            // The task is only queued here; OnStart and its first Tick happen in the next Tick2 or
            // PostTick2 that matches its flags.
            TaskEntry info = new TaskEntry(task, flags);
            startTasks.Add(info);
            return task;
        }

        /// <summary>
        /// Searches pending entries before running ones and returns the first match, or null when
        /// the task is in neither list.
        /// </summary>
        private TaskEntry? FindTaskInfo(TaskHandle task)
        {
            for (int i = 0; i < startTasks.Count; i++)
            {
                if (startTasks[i].Task == task)
                {
                    return startTasks[i];
                }
            }

            for (int i = 0; i < runningTasks.Count; i++)
            {
                if (runningTasks[i].Task == task)
                {
                    return runningTasks[i];
                }
            }

            return null;
        }

        public void StartTask(TaskHandle task, uint flags = 0)
        {
            if ((flags & (uint)Flags.TickPassMask) == 0)
                flags |= (uint)Flags.RunInTick;
            // The handle must also be a BattleBehaviour or this cast throws. A task that is
            // already queued or running is logged and ignored, keeping its original flags.
            BattleBehaviour runable = (BattleBehaviour)task;
            if (FindTaskInfo(task).HasValue)
            {
                DebugLog.LogNamedValue(kTag, "task is already running!");
                return;
            }
            TaskEntry info = new TaskEntry(runable, flags);
            startTasks.Add(info);
        }

        public TaskHandle StartCoroutine(System.Collections.IEnumerator task, uint flags = 0)
        {
            if ((flags & (uint)Flags.TickPassMask) == 0)
                flags |= (uint)Flags.RunInTick;
            // There is no duplicate check, since each call wraps the iterator in a new
            // EnumeratorTask.
            EnumeratorTask runable = new EnumeratorTask(task);
            TaskEntry info = new TaskEntry(runable, flags);
            startTasks.Add(info);
            return runable;
        }

        public TaskHandle StartTask(System.Collections.IEnumerator task, uint flags = 0) { return StartCoroutine(task, flags); }

        /// <summary>
        /// Removes the first matching entry, checking pending entries first, and calls Stop only
        /// when one was found. A handle in neither list is ignored, and Finish and Dispose are not
        /// called here.
        /// </summary>
        public void StopTask(TaskHandle task, object reason)
        {
            BattleBehaviour runable = (BattleBehaviour)task;
            for (int i = 0; i < startTasks.Count; i++)
            {
                if (startTasks[i].Task == runable)
                {
                    startTasks.RemoveAt(i);
                    runable.Stop(reason);
                    return;
                }
            }
            for (int i = 0; i < runningTasks.Count; i++)
            {
                if (runningTasks[i].Task == runable)
                {
                    runningTasks.RemoveAt(i);
                    runable.Stop(reason);
                    return;
                }
            }
        }

        //tri表示task running info
        private void RunTick(Passes type)
        {
            uint flagT = 0;
            if (type == Passes.Tick)
            {
                flagT = (uint)Flags.RunInTick;
            }
            else if (type == Passes.PostTick)
            {
                flagT = (uint)Flags.RunInPostTick;
            }

            if (startTasks.Count > 0)
            {
                // The pending list is copied and cleared, so tasks queued from inside OnStart land
                // in the fresh list and wait for a later pass.
                List<TaskEntry> newStartTask = new List<TaskEntry>();
                newStartTask.AddRange(startTasks);
                startTasks.Clear();
                foreach (TaskEntry tri in newStartTask)
                {
                    if ((tri.flags & flagT) != 0)
                    {
                        try
                        {
                            tri.Task.OnStart();
                        }
                        catch (Exception e)
                        {
                            // A throwing OnStart is only logged; the task still moves to running
                            // and is ticked later in this same pass.
                            UnityEngine.Debug.LogError(e.ToString());
                        }
                        runningTasks.Add(tri);
                    }
                    else
                    {
                        startTasks.Add(tri);
                    }
                }
            }
            if (runningTasks.Count > 0)
            {
                List<TaskEntry> newRunningTask = new List<TaskEntry>();
                HashSet<BattleBehaviour> runningHashSet;
                List<TaskEntry> needRemove = new List<TaskEntry>();
                List<TaskEntry> tmpRunTask = new List<TaskEntry>();
                tmpRunTask.AddRange(runningTasks);
                foreach (var task in tmpRunTask)
                {
                    if ((task.flags & flagT) == 0)
                    {
                        newRunningTask.Add(task);
                        continue;
                    }
                    // A task removed by StopTask from an earlier task's Tick in this pass is
                    // skipped and, because it is not copied to newRunningTask, it is dropped.
                    int index = runningTasks.FindIndex((tri) => { return tri.Task == task.Task; });
                    if (index < 0)
                    {
                        continue;
                    }
                    try
                    {
                        task.Task.Tick();
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.ToString());
                    }
                    // This check runs even after an exception, so a task that threw keeps being
                    // ticked on later passes until it reports finished.
                    if (task.Task.IsFinished)
                    {
                        needRemove.Add(task);
                    }
                    else
                    {
                        newRunningTask.Add(task);
                    }
                }
                runningHashSet = new HashSet<BattleBehaviour>();
                foreach (TaskEntry tri in runningTasks)
                {
                    runningHashSet.Add(tri.Task);
                }
                // Drops entries that were stopped during this pass after they had already been
                // ticked, since runningTasks reflects every StopTask call made from inside Tick.
                newRunningTask.RemoveAll((r) => { return !runningHashSet.Contains(r.Task); });
                // runningTasks is replaced before Finish runs, so a Finish callback calling
                // StopTask on its own task finds nothing to remove.
                runningTasks = newRunningTask;
                foreach (TaskEntry tri in needRemove)
                {
                    if ((tri.flags & flagT) != 0)
                    {
                        try
                        {
                            tri.Task.Finish();
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.LogError(e.ToString());
                        }
                        //tri表示task running info
                        IDisposable ud = tri.Task as IDisposable;
                        // Dispose runs even when Finish threw, because that exception is caught
                        // above.
                        if (ud != null)
                        {
                            ud.Dispose();
                        }
                    }
                }
            }
        }

        public void Tick2()
        {
            RunTick(Passes.Tick);
        }
        public void PostTick2()
        {
            RunTick(Passes.PostTick);
        }

        /// <summary>
        /// Calls to this method are compiled out unless ENABLE_OBJCOUNTER is defined.
        /// </summary>
        [System.Diagnostics.Conditional("ENABLE_OBJCOUNTER")]
        public void DumpStatus()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Running tasks: \n");
            foreach (var tri in runningTasks)
            {
                sb.AppendFormat("{0}\n", tri.Task.ToString());
            }
            sb.Append("New tasks: \n");
            foreach (var tri in startTasks)
            {
                sb.AppendFormat("{0}\n", tri.Task.ToString());
            }
            UnityEngine.Debug.LogWarning(sb.ToString());
        }

        [System.Flags]
        public enum Flags : uint
        {
            RunInTick = 1,
            RunInPostTick = 2,
            /// <summary>
            /// A task with both bits is ticked in both Tick2 and PostTick2, and it is started by
            /// whichever of them runs first after it is queued.
            /// </summary>
            TickPassMask = RunInTick | RunInPostTick
        }

        private enum Passes
        {
            Tick,
            PostTick
        }
    }
#pragma warning restore 642
}
