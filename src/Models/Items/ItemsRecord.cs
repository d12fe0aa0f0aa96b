/*
 * ArmyEvent payload with a list of PlayerProfile2 items, null until assigned.
 */
using System.Collections.Generic;
using App.Player.Profile;
using ArmyEvents;

namespace Models.Items
{
    public class ItemsRecord : ArmyEvent
    {
        public List<PlayerProfile2> Items;
    }
}
