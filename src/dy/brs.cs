namespace dy
{
    /// <summary>
    /// The player's standing in an activity ranking: rank, points and number of entries.
    /// </summary>
    public class brs
    {
        private int rank;
        /// <summary>The points.</summary>
        public int gao;
        private int entries;

        public brs(int rank, int points, int entries)
        {
            this.rank = rank;
            this.gao = points;
            this.entries = entries;
        }
    }
}
