namespace dy
{
    /// <summary>
    /// The player's standing in an activity ranking: rank, points and the ranking's entries.
    /// </summary>
    public class brs
    {
        private int rank;
        /// <summary>The points.</summary>
        public int gao;
        private System.Collections.Generic.List<Game.Rank.RankRecord> entries;

        public brs(int rank, int points, System.Collections.Generic.List<Game.Rank.RankRecord> entries)
        {
            this.rank = rank;
            this.gao = points;
            this.entries = entries;
        }
    }
}
