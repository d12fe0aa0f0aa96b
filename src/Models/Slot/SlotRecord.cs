/*
 * ArmyEvent payload holding one integer slot, zero unless set.
 */
using ArmyEvents;

namespace Models.Slot
{
    public class SlotRecord : ArmyEvent
    {
        public int Slot;
    }
}
