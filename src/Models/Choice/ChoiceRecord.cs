/*
 * ArmyEvent payload with a NamedGroup choice, marked active by default.
 */
using App.NamedGroups;
using ArmyEvents;

namespace Models.Choice
{
    public class ChoiceRecord : ArmyEvent
    {
        public NamedGroup Choice;
        public bool IsActive = true;
    }
}
