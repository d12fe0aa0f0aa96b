namespace Runtime2
{
    /// <summary>
    /// Base of the message and table record classes that name it as Runtime2.MessageBase; it reads
    /// through the shared global MessageBase.
    /// </summary>
    public abstract class MessageBase : global::MessageBase
    {
    }
}
