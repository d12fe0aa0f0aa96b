/*
 * Blocked players, replaced wholesale by OnBlacklist from each incoming blacklist event.
 */
using System.Collections.Generic;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public System.Collections.Generic.List<global::App.Messages.Player.PlayerMessage>  BlackList2;
    }
}
