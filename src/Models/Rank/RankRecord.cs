/*
 * RecordBase payload adding an integer rank to the inherited Actor.
 */
using Models.Base;

namespace Models.Rank
{
    public class RankRecord : RecordBase
    {
        public int Rank;
    }
}
