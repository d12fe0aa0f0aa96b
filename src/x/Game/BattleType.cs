namespace x.Game
{
    /// <summary>
    /// The kind of battle a BattleContext runs; it decides which server check follows the battle.
    /// </summary>
    public enum BattleType
    {
        Normal,
        SingleMode,
        PVP,
        ArmyPVP,
        Rush,
        WorldBoss,
        Soul,
        Island,
        PveRecord,
        SkillPreview,
        Question,
        LocalMode,
        GrowingBoss,
        TenCut
    }
}
