using ArmyEvents;

namespace Models.Range
{
    /// <summary>
    /// Neither field checks that Min is no greater than Max.
    /// </summary>
    public class RangeRecord : ArmyEvent
    {
        public int Min;
        public int Max;
    }
}
