/*
 * One logged chat line, built by OnChatSend. The third constructor argument goes into Level:
 * private messages pass the main player's Uid there, and other types pass -1.
 */
using System;

namespace App.Social.Records
{
    public class ChatRecord : AbstractModels.ModelBase 
    {
        public int MessageType;
        public int SenderId;
        public int Level;
        public String SenderName;
        public String Content;
        public int Timestamp;

        public ChatRecord(int messageType, int senderId, int level, String senderName, String content, int timestamp)
        {
            MessageType = messageType;
            SenderId = senderId;
            SenderName = senderName;
            Content = content;
            Level = level;
            Timestamp = timestamp; 
        }
    }
}
