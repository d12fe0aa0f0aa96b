/*
 * ArmyEvent payload holding two integers, First and Second, zero unless set.
 */
using ArmyEvents;

namespace Models.Pair
{
    public class PairRecord : ArmyEvent
    {
        public int First;
        public int Second;
    }
}
