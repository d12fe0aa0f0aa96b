/*
 * ArmyEvent payload carrying a Query object in its Query field.
 */
using App.Queries;
using ArmyEvents;

namespace Models.Reward
{
    public class RewardRecord : ArmyEvent
    {
        public Query Query;
    }
}
