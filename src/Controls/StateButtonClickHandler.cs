namespace Controls
{
    /// <summary>Handler of a state button's Clicked event: the button clicked.</summary>
    public delegate void StateButtonClickHandler(global::Controls.StateButton sender);
}
