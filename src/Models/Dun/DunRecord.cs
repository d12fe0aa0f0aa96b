using BattleCore;
using Models.Base;

namespace Models.Dun
{
    /// <summary>
    /// Actor event that also carries a damage effect.
    /// </summary>
    public class DunRecord : RecordBase
    {
        public DamageEffect DamageEffect;

        // Callers name DamageEffect Damage as well.
        public DamageEffect Damage { get { return DamageEffect; } set { DamageEffect = value; } }
    }
}
