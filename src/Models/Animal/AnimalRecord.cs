/*
 * RecordBase payload adding a BattleController to the inherited Actor field.
 */
using Battle;
using Models.Base;

namespace Models.Animal
{
    public class AnimalRecord : RecordBase
    {
        public BattleController Controller;
    }
}
