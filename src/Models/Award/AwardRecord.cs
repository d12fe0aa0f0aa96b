/*
 * ArmyEvent payload carrying one BattleUnitConfig in its Award field.
 */
using BattleCore;
using ArmyEvents;

namespace Models.Award
{
    public class AwardRecord : ArmyEvent
    {
        public BattleUnitConfig Award;
    }
}
