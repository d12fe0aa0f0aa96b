namespace xNetwork
{
    /// <summary>
    /// The kind of a hit in an attack report. The messages only carry the number from the wire;
    /// no caller names a member, so none is declared.
    /// </summary>
    public enum HitType
    {
    }
}
