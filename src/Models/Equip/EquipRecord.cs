/*
 * ArmyEvent payload carrying one RankList2 in its Ranks field.
 */
using ArmyEvents;
using Protocol.Rankings;

namespace Models.Equip
{
    public class EquipRecord : ArmyEvent
    {
        public RankList2 Ranks;
    }
}
