namespace x.Game
{
    /// <summary>
    /// Where a buff comes from: a plain buff, one applied in battle, or one applied in a dungeon.
    /// </summary>
    public enum BuffType
    {
        BUFF,
        Battle,
        Dungeon
    }
}
