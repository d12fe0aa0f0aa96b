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

        // Error notices carry the error code in Min (read as Code as well) and the
        // request type in Max.
        public int Code { get { return Min; } set { Min = value; } }
    }
}
