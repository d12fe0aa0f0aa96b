namespace Game.Battle.Buffs
{
    /// <summary>
    /// One buff on a battle unit as a battle action reports it: the id of the unit it sits on
    /// and the value it carries (the unit's energy after the action).
    /// </summary>
    public class BuffEffect
    {
        public int buffId;
        public int value;

        public int UnitId
        {
            get { return buffId; }
        }

        public int Value
        {
            get { return value; }
        }
    }
}
