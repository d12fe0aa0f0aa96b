/*
 * ArmyEvent payload carrying one BattleUnitConfig, named Bonus here.
 */
using BattleCore;
using ArmyEvents;

namespace Models.Bonus
{
    public class BonusRecord : ArmyEvent
    {
        public BattleUnitConfig Bonus;
    }
}
