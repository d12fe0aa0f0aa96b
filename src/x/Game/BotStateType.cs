namespace x.Game
{
    /// <summary>
    /// The states of a bot's state machine (BotController): free roaming, following the player,
    /// going back, fighting.
    /// </summary>
    public enum BotStateType
    {
        State_Free,
        State_Follow,
        State_Back,
        State_Battle
    }
}
