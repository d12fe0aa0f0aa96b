using UnityEngine;

namespace x.Game.MonoBehavior
{
    public class HideWeapons : UnityEngine.MonoBehaviour, IDoNotPrecache
    {
        EffectContexts.EffectContext m_context;

        /// <summary>
        /// Ignores contexts of another type; in that case OnDestroy does nothing.
        /// </summary>
        void SetContext(object o)
        {
            EffectContexts.EffectContext context = o as EffectContexts.EffectContext;
            if (context != null)
            {
                // The context is kept so OnDestroy can reach the same weapons owner.
                context.m_decoration.Skill.GetContext().Owner.SetWeaponsVisible(false);
                m_context = context;
            }
        }

        void OnDestroy()
        {
            if (m_context == null)
            {
                return;
            }
            m_context.m_decoration.Skill.GetContext().Owner.SetWeaponsVisible(false);
        }
    }
}
