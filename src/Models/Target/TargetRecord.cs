/*
 * ArmyEvent payload pairing a Party2 unit with a BattleController named Animal.
 */
using ArmyEvents;
using Battle;
using Game.Party;

namespace Models.Target
{
    public class TargetRecord : ArmyEvent
    {
        public Party2 Unit;
        public BattleController Animal;
    }
}
