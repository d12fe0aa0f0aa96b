/*
 * ArmyEvent payload holding one integer score, zero unless set.
 */
using ArmyEvents;

namespace Models.Score
{
    public class ScoreRecord : ArmyEvent
    {
        public int Score;
    }
}
