namespace ElementPanels
{
    /// <summary>
    /// A third child-container mark; ElementPanel is the only class that carries it and nothing
    /// calls through it, so it has no members.
    /// </summary>
    public interface IChildContainer
    {
    }
}
