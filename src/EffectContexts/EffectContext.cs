/*
 * Links a spawned decoration's effect data to the skill effect that spawned it.
 */
using x.Game;
using SkillEffects;

namespace EffectContexts
{
    internal class EffectContext : AbstractModels.ModelBase
    {
        public SkillEffectData effectData;
        public SkillEffectBase m_decoration;

    }
}
