/*
 * ArmyEvent payload with an integer id list, null until assigned.
 */
using System.Collections.Generic;
using ArmyEvents;

namespace Models.Ids
{
    public class IdsRecord : ArmyEvent
    {
        public List<int> Ids;
    }
}
