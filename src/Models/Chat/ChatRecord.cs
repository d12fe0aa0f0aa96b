/*
 * ArmyEvent payload carrying a PartList in its Parts field.
 */
using App.Messages.PartLists;
using ArmyEvents;

namespace Models.Chat
{
    public class ChatRecord : ArmyEvent
    {
        public PartList Parts;
    }
}
