namespace xNetwork
{
    /// <summary>
    /// The kind of a battle round event (Round.category). The numbers are chosen: nothing in the
    /// repository tells the server's values.
    /// </summary>
    public enum EventType
    {
        SKILL = 1,
        ANIMAL_SKILL = 2,
        WEAPON_SKILL = 3
    }
}
