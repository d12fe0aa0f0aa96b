/*
 * ArmyEvent payload carrying a Progress3 object in its Progress field.
 */
using App.Progress2;
using ArmyEvents;

namespace Models.Formation
{
    public class FormationRecord : ArmyEvent
    {
        public Progress3 Progress;
    }
}
