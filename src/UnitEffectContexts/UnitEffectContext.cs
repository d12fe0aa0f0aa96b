/*
 * Pairs effect data with an actor controller in two public fields.
 */
using x.Game;
using Actor;

namespace UnitEffectContexts
{
    internal class UnitEffectContext : AbstractModels.ModelBase
    {
        public SkillEffectData effectData;
        public ActorController m_unit;
    }
}
