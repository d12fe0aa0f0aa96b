/*
 * Integer id list, created empty by the FriendManager constructor.
 */
using System;
using System.Collections.Generic;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public System.Collections.Generic.List<System.Int32>  FriendIds;
    }
}
