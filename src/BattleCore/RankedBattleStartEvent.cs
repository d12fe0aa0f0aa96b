namespace BattleCore
{
    /// <summary>
    /// The start of a ranked (PvP) battle: a battle start event that also carries the player's
    /// rank after the battle (-1 when it did not move). The arena reward panel reads it as the
    /// battle's result.
    /// </summary>
    public class RankedBattleStartEvent : BattleCore.BattleStartEvent
    {
        public int rankAfterBattle;

        public global::Protocol.Battle.BattleReport battleRecord
        {
            get { return report; }
        }

        public int toRank
        {
            get { return rankAfterBattle; }
        }
    }
}
