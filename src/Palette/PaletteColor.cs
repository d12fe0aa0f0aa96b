namespace Palette
{
    /// <summary>
    /// One colour of a GIF colour table, as its three bytes are stored.
    /// </summary>
    public struct PaletteColor
    {
        public byte Red;
        public byte Green;
        public byte Blue;
    }
}
