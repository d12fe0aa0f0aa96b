namespace x.Game
{
    /// <summary>
    /// How an offset camera state interpolates: the position offset alone, or position and
    /// rotation offsets together.
    /// </summary>
    public enum InterpType
    {
        I_PosOffset,
        I_PosRotOffset
    }
}
