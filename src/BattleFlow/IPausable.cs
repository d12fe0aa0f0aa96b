namespace BattleFlow
{
    /// <summary>
    /// A running battle that can be paused and resumed (BattleManager.SetPaused).
    /// </summary>
    public interface IPausable
    {
        void Pause();

        void Resume();
    }
}
