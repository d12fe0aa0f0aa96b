/*
 * ArmyEvent payload pairing an owning ActorController with an integer value.
 */
using Actor;
using ArmyEvents;

namespace BattleViews
{
    public class OwnerRecord : ArmyEvent
    {
        public ActorController Owner;
        public int Value;
    }
}
