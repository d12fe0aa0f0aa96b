namespace x.Game
{
    /// <summary>
    /// How a projectile's hit spreads to other targets. Nearby spreads to the targets next to the
    /// one hit; the zero value, the field's default, spreads to none. The number 1 is chosen.
    /// </summary>
    public enum SputterType
    {
        Nearby = 1
    }
}
