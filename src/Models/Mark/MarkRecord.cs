/*
 * ArmyEvent payload carrying a GroupMessage in its Message field.
 */
using App.Protocol.Group;
using ArmyEvents;

namespace Models.Mark
{
    public class MarkRecord : ArmyEvent
    {
        public GroupMessage Message;
    }
}
