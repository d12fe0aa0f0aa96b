/*
 * ArmyEvent payload holding one integer stage, zero unless set.
 */
using ArmyEvents;

namespace Models.Stage
{
    public class StageRecord : ArmyEvent
    {
        public int Stage;
    }
}
