namespace Actor
{
    /// <summary>Told when an actor is destroyed, with the actor.</summary>
    public delegate void ActorDestroyedHandler(Actor.ActorController actor);
}
