using System.Collections.Generic;

namespace Arena
{
    /// <summary>
    /// The player's arena standing: current rank, the opponents offered (by rank) and the server
    /// time of the last challenge, from which the challenge cool-down runs.
    /// </summary>
    public class ArenaState
    {
        public int CurrentRank;
        public List<Game.Rank.RankRecord> Opponents = new List<Game.Rank.RankRecord>();
        public int LastChallengeTime;
    }
}
