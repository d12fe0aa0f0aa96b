namespace App2.GuiCore
{
    /// <summary>
    /// Where a GuiElement sits across the width its panel gives it; Stretch fills that width.
    /// </summary>
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }
}
