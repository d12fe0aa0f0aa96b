/*
 * ArmyEvent payload with a Batch2 battle, its BattleType and a count.
 */
using ArmyEvents;
using Batches;
using x.Game;

namespace Models.Battle
{
    public class BattleEntryRecord : ArmyEvent
    {
        public Batch2 Battle;
        public BattleType BattleType;
        public int Count;
    }
}
