namespace bme
{
    /// <summary>
    /// The same constructor hook as Bootstrapper.Bootstrap3, under the name some files call it by.
    /// </summary>
    public static class Bootstrap3
    {
    }
}
