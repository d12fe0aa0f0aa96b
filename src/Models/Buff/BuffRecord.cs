/*
 * ArmyEvent payload carrying one BaseWindow, same shape as SkillRecord.
 */
using ArmyEvents;
using Ui;

namespace Models.Buff
{
    public class BuffRecord : ArmyEvent
    {
        public BaseWindow Window;
    }
}
