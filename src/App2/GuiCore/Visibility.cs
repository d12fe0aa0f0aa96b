namespace App2.GuiCore
{
    /// <summary>
    /// Whether a GuiElement shows. Hidden keeps its place in the layout; Collapsed is neither measured
    /// nor arranged and outranks any other value on the way up the parents (GuiElement.ComputeEffectiveVisibility).
    /// </summary>
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
