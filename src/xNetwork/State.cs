namespace xNetwork
{
    /// <summary>
    /// A combatant's state in the battle messages. The messages only carry the number from the
    /// wire; no caller names a member, so none is declared.
    /// </summary>
    public enum State
    {
    }
}
