namespace x.Game
{
    /// <summary>
    /// What one phase of a skill does: strike, heal, or move the caster forward to the target or
    /// back to its slot, running or rushing.
    /// </summary>
    public enum SkillPhaseType
    {
        Attack,
        Cure,
        MoveForward_Run,
        MoveForward_Rush,
        MoveBack_Run,
        MoveBack_Rush
    }
}
