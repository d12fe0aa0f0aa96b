/*
 * ArmyEvent payload holding one integer index, zero unless set.
 */
using ArmyEvents;

namespace Models.Index
{
    public class IndexRecord : ArmyEvent
    {
        public int Index;
    }
}
