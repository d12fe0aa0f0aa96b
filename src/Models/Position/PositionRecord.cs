/*
 * ArmyEvent payload holding integer X and Y, zero unless set.
 */
using ArmyEvents;

namespace Models.Position
{
    public class PositionRecord : ArmyEvent
    {
        public int X;
        public int Y;
    }
}
