namespace UiMarkup
{
    /// <summary>
    /// Marks an element whose own methods the markup's event handlers name (a window, a user
    /// control): the markup loader looks handlers up on it. A mark only, with no members.
    /// </summary>
    public interface IWindowTarget
    {
    }
}
