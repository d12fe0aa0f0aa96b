namespace x.Game.MonoBehavior
{
    /// <summary>
    /// What a TriggerArea of a scene is for: the way into a dungeon, the start of the opening, or
    /// the world boss.
    /// </summary>
    public enum AreaType
    {
        DungeonEntrance,
        Opening,
        WorldBoss
    }
}
