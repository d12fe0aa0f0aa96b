namespace Arena
{
    /// <summary>
    /// The player's arena standing as the arena info message gives it: current rank, the server
    /// time of the last challenge (from which the challenge cool-down runs) and the opponents
    /// offered.
    /// </summary>
    public class ArenaStanding
    {
        private int rank;
        /// <summary>The time of the last challenge (the message's points field).</summary>
        public int lastChallengeTime;
        private System.Collections.Generic.List<Game.Rank.RankRecord> entries;

        public ArenaStanding(int rank, int points, System.Collections.Generic.List<Game.Rank.RankRecord> entries)
        {
            this.rank = rank;
            this.lastChallengeTime = points;
            this.entries = entries;
        }

        // The same values under the names the arena view model uses.
        public int CurrentRank { get { return rank; } }
        public int LastChallengeTime { get { return lastChallengeTime; } }
        public System.Collections.Generic.List<Game.Rank.RankRecord> Opponents { get { return entries; } }
    }
}
