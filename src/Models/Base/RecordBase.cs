/*
 * Base ArmyEvent payload holding an ActorController; records such as RankRecord extend it.
 */
using Actor;
using ArmyEvents;

namespace Models.Base
{
    public class RecordBase : ArmyEvent
    {
        public ActorController Actor;
    }
}
