/*
 * ArmyEvent payload with a list of Talisman2 objects, null until assigned.
 */
using System.Collections.Generic;
using ArmyEvents;
using Game.Talismans;

namespace Models.Units
{
    public class UnitsRecord : ArmyEvent
    {
        public List<Talisman2> Talismans;
    }
}
