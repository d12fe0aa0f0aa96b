/*
 * Plays the battle-finish fade-in. Initialize caches the BattleFinishTransEffect, builds the
 * routine and hides the child named Quad. Each Update steps the routine, which feeds elapsed time
 * to UpdateScale until it passes m_time.
 */
using System.Collections;
using UnityEngine;
using x.Game.MonoBehavior;

namespace Effects.BattleFinishFadeIn
{
    internal class FinishFadeInTransition : Effects.Transitions.MaskTransition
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
            m_routine = FinishFadeInRoutine();
            m_transitionObject.transform.Find("Quad").gameObject.SetActive(false);
        }

        private IEnumerator FinishFadeInRoutine()
        {
            m_effect.FadeIn();
            // remainTime counts up here. With m_time 1 and 0.4 s frames UpdateScale gets 0.4, 0.8
            // and 1.2, so its last value can exceed m_time; even with m_time 0, one frame passes
            // and UpdateScale is called once.
            var remainTime = 0f;
            while (remainTime <= m_time)
            {
                yield return null;
                remainTime += Time.deltaTime;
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
            m_routine = null;
        }

        public override bool IsDone()
        {
            return m_routine == null;
        }
    }
}
