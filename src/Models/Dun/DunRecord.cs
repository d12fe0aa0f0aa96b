using alq;
using Models.Base;

namespace Models.Dun
{
    /// <summary>
    /// Actor event that also carries a damage effect.
    /// </summary>
    public class DunRecord : RecordBase
    {
        public DamageEffect DamageEffect;
    }
}
