namespace BotStates
{
    /// <summary>
    /// One state of a companion bot (BotController): entered and left with the state it comes
    /// from or goes to, and updated every frame while current.
    /// </summary>
    public interface IBotState
    {
        void OnEnter(x.Game.BotStateType oldState);

        void OnExit(x.Game.BotStateType newState);

        void Update();
    }
}
