/*
 * Event whose roster batch OnFriendList replaces or merges into FriendList.
 */
namespace App.Social.Contacts
{
    internal class FriendListMessage : global::ArmyEvents.ArmyEvent     
    {
        public global::Wire.Roster.RosterBatch ListData;
    }
}
