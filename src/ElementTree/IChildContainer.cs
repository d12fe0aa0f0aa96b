using System.Collections;

namespace ElementTree
{
    /// <summary>
    /// An element that has child elements; GuiElement walks them through GetChildren (depth,
    /// visibility, bindings, search).
    /// </summary>
    public interface IChildContainer
    {
        IEnumerable GetChildren();
    }
}
