namespace App.Collections
{
    /// <summary>A collection that tells its listeners when its items change.</summary>
    public interface IChangeNotifier
    {
        event App.Collections.CollectionChangedHandler CollectionChanged;
    }
}
