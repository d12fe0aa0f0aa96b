/*
 * ArmyEvent payload holding one integer level, zero unless set.
 */
using ArmyEvents;

namespace Models.Level
{
    public class LevelRecord : ArmyEvent
    {
        public int Level;
    }
}
