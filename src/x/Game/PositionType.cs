namespace x.Game
{
    /// <summary>
    /// How a fighter stands in its formation; the number comes from the server's range field.
    /// POTY_JOIN is a joined partner or player in its slot, the default of BattleUnitConfig:
    /// 1, the range an Actor2 starts with and the place type FighterScheduler counts as joined
    /// (2 is a waiting one).
    /// </summary>
    public enum PositionType
    {
        POTY_JOIN = 1
    }
}
