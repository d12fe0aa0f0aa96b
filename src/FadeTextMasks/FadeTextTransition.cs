/*
 * Shows a text label on the mask object that fades in, stays for a set time and fades out.
 * Initialize fills the label and starts a coroutine through the task manager. That coroutine, not
 * Update, does the animation, and IsDone reports done once the coroutine's handle does.
 */
using System.Collections;
using UnityEngine;
using x.Game;

namespace FadeTextMasks
{
    class FadeTextTransition : Effects.Transitions.MaskTransition
    {
        UILabel label;
        TaskRuntime.TaskHandle fightScroll;

        public override void Initialize(UnityEngine.GameObject rootObject, float duration, Effects.Transitions.MaskEffectData data)
        {
            base.Initialize(rootObject, duration, data);
            // Data must be MaskEffectData_FadeText; for any other type the cast yields null and
            // reading m_text throws.
            MaskEffectData_FadeText fadeTextData = data as MaskEffectData_FadeText;
            label = m_root.transform.Find("text").GetComponent<UILabel>();
            label.gameObject.SetActive(true);
            label.text = fadeTextData.m_text;
            label.color = new Color(1, 1, 1, 0);
            fightScroll = TaskRuntime.TaskManager.Instance().StartCoroutine(FadingFrameIter(), 0u);
        }

        public override void Update()
        {
        }

        public override void Stop(Effects.Transitions.MaskTransition nextTransition)
        {
            label.gameObject.SetActive(false);
        }

        public override bool IsDone()
        {
            if (fightScroll != null)
            {
                return fightScroll.IsDone();
            }
            return true;
        }

        IEnumerator FadingFrameIter()
        {
            float alpha = 0;
            while (alpha < 1)
            {
                label.color = new Color(1, 1, 1, alpha);
                // Alpha climbs by twice the frame time, so each fade lasts about half a second: at
                // 60 fps that is roughly 30 frames.
                alpha += Time.deltaTime * 2;
                yield return null;
            }
            label.color = new Color(1, 1, 1, 1);
            // wait some time
            float duration = m_currentTime;
            while (duration > 0)
            {
                duration -= Time.deltaTime;
                yield return null;
            }
            alpha = 1;
            while (alpha > 0)
            {
                label.color = new Color(1, 1, 1, alpha);
                alpha -= Time.deltaTime * 2;
                yield return null;
            }
            label.color = new Color(1, 1, 1, 0);
        }
    }
}
