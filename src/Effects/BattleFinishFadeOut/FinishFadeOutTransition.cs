/*
 * Plays the battle-finish fade-out. Initialize caches the BattleFinishTransEffect and builds the
 * routine. Each Update steps it, and it feeds the remaining time to UpdateScale until that reaches
 * zero or below.
 */
using System.Collections;
using UnityEngine;
using x.Game.MonoBehavior;

namespace Effects.BattleFinishFadeOut
{
    internal class FinishFadeOutTransition : Effects.Transitions.MaskTransition
    {
        private IEnumerator m_routine;
        private BattleFinishTransEffect m_effect;

        /// <summary>
        /// <paramref name="transitionObject" />是一个transition对象，
        /// 用于存储一些与表现相关的运行时数据（如在Unity项目中创建的对象）
        /// </summary>
        public override void Initialize(UnityEngine.GameObject transitionObject, float time, Effects.Transitions.MaskEffectData data)
        {
            base.Initialize(transitionObject, time, data);
            m_effect = transitionObject.GetComponent<BattleFinishTransEffect>();
            m_routine = FinishFadeOutRoutine();
        }

        private IEnumerator FinishFadeOutRoutine()
        {
            m_effect.FadeOut();
            // With m_time 1 and 0.4 s frames UpdateScale gets 0.6, 0.2 and -0.2, so the last value
            // passed can be negative.
            var remainTime = m_time;
            while (remainTime > 0)
            {
                yield return null;
                remainTime -= Time.deltaTime;
                m_effect.UpdateScale(remainTime, m_time);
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
            // Stop switches the effect off and ends the routine, so IsDone is true at once.
            m_effect.Active = false;
            m_routine = null;
        }

        public override bool IsDone()
        {
            return m_routine == null;
        }
    }
}
