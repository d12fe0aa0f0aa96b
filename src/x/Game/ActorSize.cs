namespace x.Game
{
    /// <summary>
    /// The size class of an actor model; None when the actor has no size class.
    /// </summary>
    public enum ActorSize
    {
        None,
        Small,
        Large
    }
}
