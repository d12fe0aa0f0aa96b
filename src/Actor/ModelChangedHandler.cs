namespace Actor
{
    /// <summary>Told when an actor's model changes, with the kind of model it now shows.</summary>
    public delegate void ModelChangedHandler(x.Game.ModelType modelType);
}
