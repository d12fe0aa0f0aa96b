namespace AbstractModels
{
    /// <summary>
    /// Common base of the program's model and service objects (managers, requests, subscriptions).
    /// Its subclasses use nothing from it but its parameterless constructor.
    /// </summary>
    public class ModelBase
    {
    }
}
