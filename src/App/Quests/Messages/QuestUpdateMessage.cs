/*
 * Event carrying the layered quest list that ApplyQuestList reads and applies.
 */
namespace App.Quests.Messages
{
    public class QuestUpdateMessage : global::ArmyEvents.ArmyEvent     
    {
        public global::App.Messages.Layers2.LayerList QuestData;
    }
}
