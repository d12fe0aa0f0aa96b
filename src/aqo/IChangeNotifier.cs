namespace aqo
{
    /// <summary>A collection that tells its listeners when its items change.</summary>
    public interface IChangeNotifier
    {
        event aqp.CollectionChangedHandler CollectionChanged;
    }
}
