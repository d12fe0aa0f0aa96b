namespace Gif
{
    /// <summary>
    /// One data block of a GIF extension: the extension's label for its first block (0 for the
    /// blocks that continue it) and the block's bytes.
    /// </summary>
    public class GifExtension
    {
        public int Code;
        public byte[] Data;
    }
}
