/*
 * Builds wait conditions as ObservableComponent objects: a countdown in seconds, and a wrapper
 * around a task handle, which the routine variant first obtains by starting the enumerator on the
 * global TaskManager. Callers Refresh them and poll IsActive; TimeWait turns active when its time
 * runs out, and TaskWait passes IsActive on to the handle.
 */
using System.Collections;
using AbstractModels;

namespace Phases.Waits {
    class WaitFactory : AbstractModels.ModelBase {
        public static ObservableComponent CreateTimeWait(float second) {
            return new TimeWait(second);
        }

        public static ObservableComponent CreateTaskWait(TaskRuntime.TaskHandle task) {
            return new TaskWait(task);
        }

        public static ObservableComponent CreateRoutineWait(IEnumerator task) {
            return new TaskWait(task);
        }

        class TimeWait : ObservableComponent {
            float m_duration;

            public TimeWait(float second) {
                m_duration = second;
            }

            public override void Refresh() {
                // Counts down by the frame delta per Refresh; e.g. 1 second with deltas of 0.25
                // becomes active on the fourth Refresh.
                m_duration -= UnityEngine.Time.deltaTime;
            }

            public override bool IsActive() {
                // A duration of zero or less is active before any Refresh.
                return m_duration <= 0;
            }
        }

        public class TaskWait : ObservableComponent {
            TaskRuntime.TaskHandle m_supended;

            public TaskWait(TaskRuntime.TaskHandle task) {
                m_supended = task;
            }

            public TaskWait(IEnumerator task) {
                // The coroutine starts as soon as the wait is constructed, not on the first
                // Refresh.
                m_supended = App.GameGlobals.GetInstance ().TaskManager.StartCoroutine (task, 0u);
            }

            public override void Refresh() {
            }

            public override bool IsActive() {
                return m_supended.__n37f32c1df4678b7211424bea();
            }
        }
    }
}
