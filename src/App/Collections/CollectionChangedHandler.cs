namespace App.Collections
{
    /// <summary>Told when an observable collection changes: the collection and what changed.</summary>
    public delegate void CollectionChangedHandler(object sender, App.Events3.CollectionChangedArgs e);
}
