namespace awr
{
    /// <summary>
    /// Base of the message classes that name it as awr.MessageBase; it reads through the shared
    /// global MessageBase.
    /// </summary>
    public abstract class MessageBase : global::MessageBase
    {
    }
}
