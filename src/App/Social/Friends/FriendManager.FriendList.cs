/*
 * Friend profiles, which OnFriendList replaces or merges by uid.
 */
using System.Collections.Generic;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public System.Collections.Generic.List<global::Protocol.Profile.PlayerProfile2>  FriendList;
    }
}
