namespace App2.GuiCore
{
    /// <summary>
    /// Where a GuiElement sits across the height its panel gives it; Stretch fills that height.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }
}
