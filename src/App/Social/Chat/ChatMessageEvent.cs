/*
 * Event carrying the chat record that OnChatSend stores and logs.
 */
namespace App.Social.Chat
{
    internal class ChatMessageEvent : global::ArmyEvents.ArmyEvent     
    {
        public global::Wire.Profile.ProfileRecord ChatData;
    }
}
