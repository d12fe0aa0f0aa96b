namespace x.Game
{
    /// <summary>
    /// Where a skill phase puts its effect: on the caster or the target, or on a named custom
    /// point of either.
    /// </summary>
    public enum EffectSpawnPoint
    {
        SelfActor,
        TargetActor,
        SelfCustom,
        TargetCustom
    }
}
