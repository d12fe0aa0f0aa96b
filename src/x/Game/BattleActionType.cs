namespace x.Game
{
    /// <summary>
    /// The kind of a battle action: a fighter's skill, a pet's skill, a weapon's skill, or a
    /// scripted one.
    /// </summary>
    public enum BattleActionType
    {
        Skill,
        AnimalSkill,
        WeaponSkill,
        Custom
    }
}
