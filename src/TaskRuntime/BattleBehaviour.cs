namespace TaskRuntime
{
    /// <summary>
    /// A unit of work the TaskManager runs: OnStart once, then Tick each pass until IsFinished,
    /// then Finish; Stop ends it early.
    /// </summary>
    public interface BattleBehaviour
    {
        void OnStart();
        void Tick();
        bool IsFinished { get; }
        void Finish();
        void Stop(object reason);
    }
}
