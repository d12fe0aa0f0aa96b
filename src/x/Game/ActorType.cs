namespace x.Game
{
    /// <summary>
    /// What an ActorController stands for in the scene.
    /// </summary>
    public enum ActorType
    {
        NPC,
        BattleActor,
        Monster,
        MainPlayer,
        ClientPlayer
    }
}
