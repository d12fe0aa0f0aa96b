/*
 * An ArmyEvent subclass that carries one quest entry as its payload.
 */
namespace App.Events2
{
    public class ActionMessage : ArmyEvents.ArmyEvent
    {
        public App.Quests.Entries.QuestEntry Entry;
    }
}
