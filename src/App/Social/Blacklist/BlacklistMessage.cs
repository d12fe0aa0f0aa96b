/*
 * Event whose item set OnBlacklist copies into BlackList2.
 */
namespace App.Social.Blacklist
{
    internal class BlacklistMessage : global::ArmyEvents.ArmyEvent     
    {
        public global::Inventory.ItemSet BlacklistData;
    }
}
