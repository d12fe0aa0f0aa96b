namespace x.Game
{
    /// <summary>
    /// Which targets an attack phase hits at once; Normal is a skill without an attack phase.
    /// </summary>
    public enum AttackTargetType
    {
        All,
        Column,
        Row,
        Normal
    }
}
