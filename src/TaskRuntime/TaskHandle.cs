namespace TaskRuntime
{
    /// <summary>
    /// What the starter of a task keeps to watch it: whether it has finished, its result and its
    /// progress. Callers ask the same questions under several names; the aliases answer from
    /// IsFinished and GetResult, which every task provides.
    /// </summary>
    public interface TaskHandle
    {
        bool IsFinished { get; }

        object GetResult();

        bool IsRoutineFinished
        {
            get { return IsFinished; }
        }

        bool IsDone()
        {
            return IsFinished;
        }

        bool IsComplete()
        {
            return IsFinished;
        }

        object Target()
        {
            return GetResult();
        }

        bool __n37f32c1df4678b7211424bea()
        {
            return IsFinished;
        }

        object __n81952ffc9e83ffe5f6f8ac3e()
        {
            return GetResult();
        }

        /// <summary>Progress from 0 to 1; a task that measures none is 0 until it has finished.</summary>
        float GetProgress()
        {
            return IsFinished ? 1f : 0f;
        }
    }
}
