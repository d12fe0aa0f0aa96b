namespace x.Game
{
    /// <summary>
    /// Which model an actor shows: its own, a player's, or the vehicle it rides.
    /// </summary>
    public enum ModelType
    {
        Actor,
        Player,
        Vehicle
    }
}
