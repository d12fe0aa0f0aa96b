/*
 * Recommended entries, replaced by the member list on each OnRecommendList event.
 */
using System.Collections.Generic;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public System.Collections.Generic.List<global::Protocol.Mail.MailMessage>  RecommendList;
    }
}
