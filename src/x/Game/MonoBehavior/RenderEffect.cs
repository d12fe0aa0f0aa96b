/*
 * Three components that, when given a UnitEffectContext through SetContext, pass their duration
 * and color to one method of that unit's state machine: StartFade, StartChangeA or StartChangeB.
 * Any other context object is ignored, and the color defaults to white.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
    public class DieFadeEffect : UnityEngine.MonoBehaviour, IDoNotPrecache
    {
        public float m_duration;
        public Color m_color = Color.white;

        void SetContext(object o)
        {
            // The type test guards the cast, so with a null or non-unit context no fade starts.
            if (o is UnitEffectContexts.UnitEffectContext)
            {
                (o as UnitEffectContexts.UnitEffectContext).m_unit.GetStateMachine().StartFade(m_duration, m_color);
            }
        }
    }

    /// <summary>
    /// Same pattern as DieFadeEffect, calling StartChangeA and keeping the context.
    /// </summary>
    public class FreezeFadeEffect : UnityEngine.MonoBehaviour, IDoNotPrecache
    {
        /// <summary>
        /// Duration and color are forwarded unchanged to StartChangeA; nothing here checks their
        /// range.
        /// </summary>
        public float m_duration;
        public Color m_color = Color.white;
        UnitEffectContexts.UnitEffectContext m_context;

        void SetContext(object o)
        {
            if (o is UnitEffectContexts.UnitEffectContext)
            {
                (o as UnitEffectContexts.UnitEffectContext).m_unit.GetStateMachine().StartChangeA(m_duration, m_color);
                m_context = o as UnitEffectContexts.UnitEffectContext;
            }
        }
    }

    /// <summary>
    /// Same pattern, calling StartChangeB and keeping the context.
    /// </summary>
    public class PetrificationFadeEffect : UnityEngine.MonoBehaviour, IDoNotPrecache
    {
        /// <summary>
        /// Forwarded unchanged to StartChangeB together with m_color, with no range check.
        /// </summary>
        public float m_duration;
        public Color m_color = Color.white;
        UnitEffectContexts.UnitEffectContext m_context;

        void SetContext(object o)
        {
            if (o is UnitEffectContexts.UnitEffectContext)
            {
                (o as UnitEffectContexts.UnitEffectContext).m_unit.GetStateMachine().StartChangeB(m_duration, m_color);
                m_context = o as UnitEffectContexts.UnitEffectContext;
            }
        }
    }
}
