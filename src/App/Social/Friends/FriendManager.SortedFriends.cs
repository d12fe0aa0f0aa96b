/*
 * FriendsByName keeps friends keyed by title, and SortedFriends is their flag-ordered copy;
 * OnFriendsSync rebuilds both.
 */
using System;
using System.Collections.Generic;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public System.Collections.Generic.List<global::App.Messages.Mail.MailMessage>  SortedFriends;
        public System.Collections.Generic.Dictionary<System.String, global::App.Messages.Mail.MailMessage>  FriendsByName;
    }
}
