namespace MarkupContainers
{
    /// <summary>
    /// Takes the children the markup loader builds inside an element (panels, content controls,
    /// grid definitions, brushes, template selectors).
    /// </summary>
    public interface IChildContainer
    {
        void AddChild(object child);
    }
}
