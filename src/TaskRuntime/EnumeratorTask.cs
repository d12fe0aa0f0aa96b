/*
 * Runs a C# iterator as a task, moving it forward one step on each Tick. When the iterator yields
 * an ObservableComponent, later ticks only refresh that object, and the iterator resumes on the
 * first tick where IsActive returns true. Any other yielded value is kept as the result. The task
 * counts as finished once the iterator is exhausted or Stop clears it, and TaskManager calls its
 * OnStart, Tick and Finish.
 */
namespace TaskRuntime
{
    using AbstractModels;
    using Logging;
    using TaskRuntime;
    using System.Collections;

    class EnumeratorTask : BattleBehaviour, TaskHandle
    {
        private object current = null; //yield返回的object
        private IEnumerator coroutine = null; //当前的迭代器
        private ObservableComponent waitable = null;  //是否在等待另一个异步
        /// <summary>
        /// The name is captured in the constructor because the iterator reference is cleared on
        /// completion or stop, while ToString and DumpStatus still need a name. A null iterator
        /// throws here.
        /// </summary>
        private string toString = null;
        public EnumeratorTask(IEnumerator c)
        {
            toString = c.ToString();
            coroutine = c;
        }
        ~EnumeratorTask()
        {
        }
        public void OnStart()
        {
        }

        public void Tick()
        {

            if (waitable != null)  //当前有yield 加载项，那么就检查是否完成
            {
                waitable.Refresh();
                // Once the awaited object reports active, the wait ends and the same tick goes on
                // to MoveNext, so resuming costs no extra tick.
                if (waitable.IsActive())
                {
                    waitable = null;
                }
                else
                {
                    return;
                }
            }

            if (coroutine != null)
            {
                if (!coroutine.MoveNext()) //运行结束
                {
                    current = coroutine.Current;
                    coroutine = null;
                    return;
                }
            }
            else
            {
                return;
            }

            // When the iterator was already cleared, for example by Stop before this tick, the
            // tick returns above without reading it.
            waitable = coroutine.Current as ObservableComponent;
            if (waitable == null)
            {
                // A yielded ObservableComponent is never stored here, so while a wait is pending,
                // Current and GetResult keep the last value that was not a waitable.
                current = coroutine.Current;
            }
        }

        public void Finish()
        {
        }

        public void Stop(object reason)
        {
            DebugLog.LogFormatted(TaskManager.kTag, "Task stoped: {0}, reason: {1}", new object[] { coroutine, reason });
            coroutine = null;
        }

        public override string ToString()
        {
            return toString;
        }

        public bool IsFinished
        {
            get
            {
                return coroutine == null;
            }
        }

        public object Current
        {
            get
            {
                return current;
            }
        }

        public object GetResult()
        {
            return current;
        }

        public float AcceptableTimeDelta
        {
            get
            {
                return 0;
            }
        }
    }
}
