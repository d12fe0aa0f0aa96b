namespace BattleFlow
{
    /// <summary>
    /// A running battle that takes battle events (commands) from BattleManager.
    /// </summary>
    public interface IEventListener
    {
        void OnEvent(BattleEvent e);
    }
}
