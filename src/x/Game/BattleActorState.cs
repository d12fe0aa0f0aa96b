namespace x.Game
{
    /// <summary>
    /// The control state of a fighter. The first seven follow the order in which
    /// BattleManager.GetEffectState checks a buff's flags; the numbers also come straight from the
    /// server and from attack modes by cast.
    /// </summary>
    public enum BattleActorState
    {
        NORMAL,
        SLIENCE,
        CONFUSION,
        SLEEP,
        PETRIFY,
        FROZEN,
        DAZE,
        Die,
        FreezeDie,
        PetrifyDie
    }
}
