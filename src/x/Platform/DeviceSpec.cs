namespace x.Platform
{
    /// <summary>
    /// The device's capability class, from its memory size (PlatformInfo): below 512 MB Low,
    /// below 1 GB Medium, else High.
    /// </summary>
    public enum DeviceSpec
    {
        Low,
        Medium,
        High
    }
}
