namespace Gif
{
    /// <summary>
    /// One image of a GIF: its place and size on the logical screen, whether its rows are
    /// interlaced, its own colour table (or null for the global one) and its decoded colour
    /// indices, one byte per pixel.
    /// </summary>
    internal struct FrameDescriptor
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;
        public bool Interlaced;
        public Palette.ColorTable LocalColorTable;
        public byte[] Pixels;
    }
}
