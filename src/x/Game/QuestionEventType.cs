namespace x.Game
{
    /// <summary>
    /// The outcome of a dungeon question event: a buff, a fight or an item; COUNT is the number of
    /// kinds.
    /// </summary>
    public enum QuestionEventType
    {
        BUFF,
        FIGHT,
        ITEM,
        COUNT
    }
}
