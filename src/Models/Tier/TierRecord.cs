/*
 * ArmyEvent payload holding one integer tier, zero unless set.
 */
using ArmyEvents;

namespace Models.Tier
{
    public class TierRecord : ArmyEvent
    {
        public int Tier;
    }
}
