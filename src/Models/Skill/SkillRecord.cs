/*
 * ArmyEvent payload carrying one BaseWindow, same shape as BuffRecord.
 */
using ArmyEvents;
using Ui;

namespace Models.Skill
{
    public class SkillRecord : ArmyEvent
    {
        public BaseWindow Window;
    }
}
