/*
 * ArmyEvent payload carrying a TallyList in its Tally field.
 */
using ArmyEvents;
using Wire.Tally;

namespace Models.Gem
{
    public class GemRecord : ArmyEvent
    {
        public TallyList Tally;
    }
}
