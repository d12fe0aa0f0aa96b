/*
 * Value taken from the sync data's GetRank() in each OnFriendsSync call.
 */
using System;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public System.Int32 MyScore;
    }
}
