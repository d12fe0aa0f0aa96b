/*
 * Plays a battle fade-in for a set time. Initialize caches the BattleTransEffect from the
 * transition object, builds the routine and hides its child named Quad. Each Update steps the
 * routine once, and IsDone turns true when the routine ends or Stop clears it.
 */
using System.Collections;
using UnityEngine;
using x.Game.MonoBehavior;

namespace Effects.BattleFadeIn
{
    /// <summary>
    /// 用于描述某种SceneMaskTransition的状态
    /// </summary>
    internal class FadeInTransition : Effects.Transitions.MaskTransition
    {
        private IEnumerator m_routine;
        private BattleTransEffect m_effect;

        /// <summary>
        /// <paramref name="transitionObject" />是一个transition对象，
        /// 用于存储一些与表现相关的运行时数据（如在Unity项目中创建的对象）
        /// </summary>
        public override void Initialize(UnityEngine.GameObject transitionObject, float time, Effects.Transitions.MaskEffectData data)
        {
            base.Initialize(transitionObject, time, data);
            m_effect = transitionObject.GetComponent<BattleTransEffect>();
            m_routine = FadeInRoutine();
            m_transitionObject.transform.Find("Quad").gameObject.SetActive(false);
        }

        private IEnumerator FadeInRoutine()
        {
            m_effect.FadeIn();
            // Counts m_time down by frame deltas. With 0.5 s and 0.02 s frames it yields 25 times;
            // a zero or negative time ends on the first step, right after FadeIn.
            var remainTime = m_time;
            while (remainTime > 0)
            {
                yield return null;
                remainTime -= Time.deltaTime;
            }
        }

        public override void Update()
        {
            if (m_routine != null)
            {
                if (!m_routine.MoveNext())
                {
                    m_routine = null;
                }
            }
        }

        public override void Stop(Effects.Transitions.MaskTransition next)
        {
            // Stop switches the effect off as well as ending the routine, so IsDone is true at
            // once.
            m_effect.Active = false;
            m_routine = null;
        }

        public override bool IsDone()
        {
            return m_routine == null;
        }
    }
}
