namespace x.Game
{
    /// <summary>
    /// How a fighter stands in its formation; the number comes from the server's range field.
    /// POTY_JOIN is a joined partner or player in its slot, the default of BattleUnitConfig.
    /// Its value 0 is chosen (a range the server leaves out reads as 0).
    /// </summary>
    public enum PositionType
    {
        POTY_JOIN = 0
    }
}
