/*
 * ArmyEvent payload carrying a Score4 object in its Equipment field.
 */
using App.Scores;
using ArmyEvents;

namespace Models.Equipment
{
    public class EquipmentRecord : ArmyEvent
    {
        public Score4 Equipment;
    }
}
