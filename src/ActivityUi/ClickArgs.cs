namespace ActivityUi
{
    /// <summary>
    /// A handler of ActivityButton's Click event; it gets the clicked button.
    /// </summary>
    public delegate void ClickArgs(ActivityButton button);
}
