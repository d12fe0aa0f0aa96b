/*
 * Event whose friend list OnFriendsSync merges, ranks and compares against the stored ranking.
 */
namespace App.Social.Sync
{
    internal class FriendsSyncMessage : global::ArmyEvents.ArmyEvent     
    {
        public global::Friends2.FriendList SyncData;
    }
}
