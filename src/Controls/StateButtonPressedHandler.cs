namespace Controls
{
    /// <summary>
    /// A handler of StateButton's Pressed event: the button, and whether it went down or up.
    /// </summary>
    public delegate void StateButtonPressedHandler(global::Controls.StateButton button, bool pressed);
}
