/*
 * On Awake this one-shot trigger starts the configured mask transition on either the screen mask
 * or the scene mask. It then destroys its own GameObject and leaves the transition to run on that
 * mask.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
    public class MaskEffect : UnityEngine.MonoBehaviour, IDoNotPrecache
    {
        public Effects.Transitions.MaskTransition.Type m_type;
        public float m_duration = 1.0f;
        public SceneMaskEffectDat_FadeToColor m_fadeToColor;
        public bool m_applyToScreen;

        void Awake()
        {
            Effects.Transitions.MaskEffectData data = null;
            switch (m_type)
            {
                case Effects.Transitions.MaskTransition.Type.FadeToColor:
                    data = m_fadeToColor;
                    break;
                default:
                    // Only FadeToColor is handled; any other type throws here, before a transition
                    // starts or the object is destroyed.
                    throw new System.NotSupportedException();
            }
            if (m_applyToScreen)
            {
                App.GameGlobals.Instance().ScreenMask.StartTransition(data, m_duration);
            }
            else
            {
                App.GameGlobals.Instance().SceneMask.StartTransition(data, m_duration);
            }
            Destroy(this.gameObject);
        }
    }
}
