/*
 * ArmyEvent payload holding one integer cost, zero unless set.
 */
using ArmyEvents;

namespace Models.Cost
{
    public class CostRecord : ArmyEvent
    {
        public int Cost;
    }
}
