namespace App
{
    /// <summary>
    /// Event carrying the player's god list as the server sent it (packet type 131).
    /// </summary>
    public class GodListMessage : ArmyEvents.ArmyEvent
    {
        public global::Messages.Folder.Folder2 GodList;
    }
}
