/*
 * Latest chat message received, overwritten by each OnChatSend call.
 */
namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public global::Wire.Profile.ProfileRecord ChatMessage;
    }
}
