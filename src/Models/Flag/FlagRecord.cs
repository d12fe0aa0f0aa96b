/*
 * ArmyEvent payload holding a single boolean, false unless set.
 */
using ArmyEvents;

namespace Models.Flag
{
    public class FlagRecord : ArmyEvent
    {
        public bool Flag;
    }
}
