/*
 * Plays a battle fade-out for a set time. Initialize caches the BattleTransEffect and builds the
 * routine, which starts nothing until the first Update. Each Update steps it once, and IsDone
 * turns true when it ends or Stop clears it.
 */
using System.Collections;
using UnityEngine;
using x.Game.MonoBehavior;

namespace Effects.BattleFadeOut
{
    /// <summary>
    /// 用于描述某种SceneMaskTransition的状态
    /// </summary>
    internal class FadeOutTransition : Effects.Transitions.MaskTransition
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
            m_routine = FadeOutRoutine();
        }

        private IEnumerator FadeOutRoutine()
        {
            // The effect is switched on here, on the first Update, before FadeOut starts; Stop
            // leaves it on.
            m_effect.Active = true;
            m_effect.FadeOut();
            // Counts m_time down by frame deltas: 1 s at 0.25 s frames gives four yields before
            // the routine ends.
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
            m_routine = null;
        }

        public override bool IsDone()
        {
            return m_routine == null;
        }
    }
}
