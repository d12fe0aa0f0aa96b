namespace x.Game.MonoBehavior
{
    /// <summary>
    /// Marks an effect behaviour that is not to be run ahead of time to warm it up. A mark only,
    /// with no members; nothing in the code reads it yet.
    /// </summary>
    public interface IDoNotPrecache
    {
    }
}
