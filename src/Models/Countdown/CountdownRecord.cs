/*
 * ArmyEvent payload with a Party2 unit, its HP, max HP and turn.
 */
using ArmyEvents;
using Game.Party;

namespace Models.Countdown
{
    public class CountdownRecord : ArmyEvent
    {
        public Party2 Unit;
        public int Hp;
        public int MaxHp;
        public int Turn;
    }
}
