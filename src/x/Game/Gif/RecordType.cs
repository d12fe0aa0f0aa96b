namespace x.Game.Gif
{
    /// <summary>
    /// The kind of the next block of a GIF stream, by its introducer byte: an image descriptor
    /// (0x2C), an extension (0x21) or the trailer (0x3B); anything else is undefined.
    /// </summary>
    public enum RecordType
    {
        UNDEFINED_RECORD_TYPE = 0,
        IMAGE_DESC_RECORD_TYPE = 0x2C,
        EXTENSION_RECORD_TYPE = 0x21,
        TERMINATE_RECORD_TYPE = 0x3B
    }
}
