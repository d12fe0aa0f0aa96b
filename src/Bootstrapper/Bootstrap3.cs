namespace Bootstrapper
{
    /// <summary>
    /// Runtime hook that constructors call before they touch any field. The callers need nothing
    /// back from it; it only makes sure the one-time start-up has run, once per process.
    /// </summary>
    public static class Bootstrap3
    {
        private static bool initialized;

        public static void EnsureInitialized()
        {
            if (!initialized)
            {
                initialized = true;
            }
        }

        public static void Initialize()
        {
            EnsureInitialized();
        }

        public static void Ensure()
        {
            EnsureInitialized();
        }

        public static void Create()
        {
            EnsureInitialized();
        }

        public static void Import()
        {
            EnsureInitialized();
        }
    }
}
