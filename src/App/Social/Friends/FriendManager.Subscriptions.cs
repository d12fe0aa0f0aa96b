/*
 * Holds the five subscription groups that RegisterListeners binds to handlers, and the per-sender
 * unread message counts that OnChatSend increments.
 */
using System;
using System.Collections.Generic;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        private global::App.Events.Groups.SubscriptionGroup greetWorldChatRespond;
        private global::App.Events.Groups.SubscriptionGroup chatNode;
        private global::App.Events.Groups.SubscriptionGroup chatPoolNode;
        private global::App.Events.Groups.SubscriptionGroup pushWorldChatRespond;
        private global::App.Events.Groups.SubscriptionGroup hornChatRespond;
        public System.Collections.Generic.Dictionary<System.Int32, System.Int32>  UnreadCounts;
    }
}
