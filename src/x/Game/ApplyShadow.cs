namespace x.Game
{
    /// <summary>
    /// How much of the scene casts real-time shadows, in increasing order; compared with >= so
    /// a level includes the ones below it.
    /// </summary>
    public enum ApplyShadow
    {
        None,
        Scene,
        SceneAndActor
    }
}
