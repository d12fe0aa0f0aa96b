namespace App.Protocol
{
    /// <summary>
    /// Base of the message classes that name it as App.Protocol.MessageBase; it reads through the shared
    /// global MessageBase.
    /// </summary>
    public abstract class MessageBase : global::MessageBase
    {
    }
}
