/*
 * RecordBase payload adding a Party2 to the inherited Actor field.
 */
using Game.Party;
using Models.Base;

namespace Models.Unit
{
    public class UnitRecord : RecordBase
    {
        public Party2 Party;
    }
}
