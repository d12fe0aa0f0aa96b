/*
 * Chat history that OnChatSend appends to, trimmed to the newest 100 entries.
 */
using System.Collections.Generic;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public System.Collections.Generic.List<global::App.Social.Records.ChatRecord>  ChatRecords;
    }
}
