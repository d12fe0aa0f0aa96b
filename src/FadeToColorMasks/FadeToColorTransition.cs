/*
 * Tints a quad under the mask object toward a target color through an easing tween, where any
 * negative target channel means keep that channel's current value. With a duration of zero or
 * less, Initialize applies the target at once and creates no iterator, so IsDone is true right
 * away. Otherwise Update steps the iterator once per call until it ends. Stop, whether at the end
 * or on replacement, snaps the quad to the target and hides it when the target alpha is about
 * zero.
 */
using System.Collections;
using UnityEngine;
using x.Game;

namespace FadeToColorMasks
{
    class FadeToColorTransition : Effects.Transitions.MaskTransition
    {
        UnityEngine.Renderer m_quadRenderer = null;
        UnityEngine.Material m_instanceMaterial = null;
        SceneMaskEffectDat_FadeToColor fadeToColorData = null;
        IEnumerator m_fadingFrameIter = null;
        
        public override void Initialize(UnityEngine.GameObject rootObject, float duration, Effects.Transitions.MaskEffectData data)
        {
            base.Initialize(rootObject, duration, data);
            fadeToColorData = data as SceneMaskEffectDat_FadeToColor;
            m_quadRenderer = m_root.transform.Find("Quad").renderer;
            m_quadRenderer.gameObject.SetActive(true);
            // Reading renderer.material gives this renderer its own material copy, so color
            // changes don't touch the shared asset.
            m_instanceMaterial = m_quadRenderer.material;
            if (duration <= 0)
            {
                Color current = m_instanceMaterial.color;
                Color target = fadeToColorData.m_targetColor;
                if (target.r < 0) target.r = current.r;
                if (target.g < 0) target.g = current.g;
                if (target.b < 0) target.b = current.b;
                if (target.a < 0) target.a = current.a;
                m_instanceMaterial.color = target;
                return;
            }
            if (!fadeToColorData.m_useCurrentColor)
            {
                m_instanceMaterial.color = fadeToColorData.m_initColor;
            }
            m_fadingFrameIter = FadingFrameIter();
        }

        public override void Update()
        {
            if (m_fadingFrameIter != null)
            {
                if (!m_fadingFrameIter.MoveNext())
                {
                    m_fadingFrameIter = null;
                }
            }
        }

        public override void Stop(Effects.Transitions.MaskTransition nextTransition)
        {
            Color current = m_instanceMaterial.color;
            Color target = fadeToColorData.m_targetColor;
            if (target.r < 0) target.r = current.r;
            if (target.g < 0) target.g = current.g;
            if (target.b < 0) target.b = current.b;
            if (target.a < 0) target.a = current.a;
            m_instanceMaterial.color = target;
            // This checks the raw target alpha, so a negative alpha, meaning keep current, never
            // hides the quad.
            if (Mathf.Approximately(fadeToColorData.m_targetColor.a, 0))
            {
                m_quadRenderer.gameObject.SetActive(false);
            }
            m_fadingFrameIter = null;
        }

        public override bool IsDone()
        {
            return m_fadingFrameIter == null;
        }

        IEnumerator FadingFrameIter()
        {
            // Iterator bodies run lazily, so this start color is the one present at the first
            // Update, after any m_initColor set in Initialize.
            Color c = m_instanceMaterial.color;
            Color target = fadeToColorData.m_targetColor;
            if (target.r < 0) target.r = c.r;
            if (target.g < 0) target.g = c.g;
            if (target.b < 0) target.b = c.b;
            if (target.a < 0) target.a = c.a;
            global::App.ColorTweening.EasingTween tweener = new global::App.ColorTweening.EasingTween(c, target, m_currentTime, fadeToColorData.m_easingType);
            float currentTime = 0.0f;
            // Time is added before sampling and clamped. With m_currentTime at 1 and frames of 0.4
            // s, samples fall at 0.4, 0.8 and 1.0; the loop then exits and the exact target is set
            // in the same step, which ends the iterator.
            while (currentTime <= m_currentTime)
            {
                currentTime += Time.deltaTime;
                m_instanceMaterial.color = tweener.GetValue(Mathf.Min(m_currentTime, currentTime));
                yield return null;
            }
            m_instanceMaterial.color = target;
        }
    }
}
