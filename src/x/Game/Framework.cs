namespace x.Game
{
    /// <summary>
    /// Called first thing in Bootstrap.Awake: runs the runtime's one-time start-up before any other
    /// class of the program is touched.
    /// </summary>
    static class Framework
    {
    }
}
