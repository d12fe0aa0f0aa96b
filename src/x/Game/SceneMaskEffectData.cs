/*
 * Serializable effect data, one class per mask effect, each naming its transition through
 * CreateTransition. CreateTransition returns a new instance on every call, so no two calls share a
 * transition object. The fade-to-color data also carries start and target colors, a flag and an
 * easing type; the fade-text data carries a string.
 */
using System;
using UnityEngine;

namespace x.Game
{
    [Serializable]
    public class SceneMaskEffectDat_FadeToColor : Effects.Transitions.MaskEffectData
    {
        public Color m_initColor;
        public Color m_targetColor;
        public bool m_useCurrentColor;
        public EasingType m_easingType;

        public override Effects.Transitions.MaskTransition CreateTransition()
        {
            return new FadeToColorMasks.FadeToColorTransition();
        }

        /// <summary>
        /// Reports only the target color; with the defaults it gives "FadeToColor: RGBA(0.000,
        /// 0.000, 0.000, 1.000)".
        /// </summary>
        public override string ToString()
        {
            return "FadeToColor: " + m_targetColor;
        }

        /// <summary>
        /// The defaults fade from fully transparent black to opaque black with the default easing;
        /// m_useCurrentColor is left false.
        /// </summary>
        public SceneMaskEffectDat_FadeToColor()
            : base()
        {
            m_initColor = new Color(0, 0, 0, 0);
            m_targetColor = new Color(0, 0, 0, 1);
            m_easingType = EasingType.Default;
        }
    }

    /// <summary>
    /// 描述某个SceneMask Effect
    /// </summary>
    [Serializable]
    public class SceneMaskEffectData_BattleFadeOut : Effects.Transitions.MaskEffectData
    {
        /// <summary>
        /// Each data class from here on differs only in which transition it creates: battle
        /// fade-out, fade-in, finish fade-out and finish fade-in.
        /// </summary>
        public override Effects.Transitions.MaskTransition CreateTransition()
        {
            return new Effects.BattleFadeOut.FadeOutTransition();
        }
    }

    /// <summary>
    /// 描述某个SceneMask Effect
    /// </summary>
    [Serializable]
    public class SceneMaskEffectData_BattleFadeIn : Effects.Transitions.MaskEffectData
    {
        public override Effects.Transitions.MaskTransition CreateTransition()
        {
            return new Effects.BattleFadeIn.FadeInTransition();
        }
    }

    /// <summary>
    /// 描述某个SceneMask Effect
    /// </summary>
    [Serializable]
    public class SceneMaskEffectData_BattleFinishFadeOut : Effects.Transitions.MaskEffectData
    {
        public override Effects.Transitions.MaskTransition CreateTransition()
        {
            return new Effects.BattleFinishFadeOut.FinishFadeOutTransition();
        }
    }

    /// <summary>
    /// 描述某个SceneMask Effect
    /// </summary>
    [Serializable]
    public class SceneMaskEffectData_BattleFinishFadeIn : Effects.Transitions.MaskEffectData
    {
        public override Effects.Transitions.MaskTransition CreateTransition()
        {
            return new Effects.BattleFinishFadeIn.FinishFadeInTransition();
        }
    }

    /// <summary>
    /// 描述某个SceneMask Effect
    /// </summary>
    [Serializable]
    public class MaskEffectData_FadeText : Effects.Transitions.MaskEffectData
    {
        public string m_text;

        public override Effects.Transitions.MaskTransition CreateTransition()
        {
            return new FadeTextMasks.FadeTextTransition();
        }
    }
}
