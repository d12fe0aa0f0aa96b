namespace aij
{
    /// <summary>Handler of a state button's Clicked event: the button clicked.</summary>
    public delegate void dpu(global::Controls.StateButton sender);
}
