/*
 * Base for scene mask transitions. Initialize stores the transition object, duration and effect
 * data, and it must run before the first Update because subclasses read these fields there and
 * build their routines from them. Callers then step Update until IsDone is true, and they may end
 * early with Stop.
 */
using System;
using UnityEngine;

namespace Effects.Transitions
{
    /// <summary>
    /// 用于描述某种SceneMaskTransition的状态
    /// </summary>
    public abstract class MaskTransition : AbstractModels.ModelBase
    {
        public enum Type
        {
            FadeToColor
        }

        protected GameObject m_transitionObject;
        protected Effects.Transitions.MaskEffectData m_data;
        protected float m_time;
        // The transition object and the duration under the names the transitions use.
        protected GameObject m_root
        {
            get { return m_transitionObject; }
        }

        /// <summary>
        /// Returns the full duration set in Initialize, not the time elapsed.
        /// </summary>
        protected float m_currentTime
        {
            get { return m_time; }
        }

        /// <summary>
        /// <paramref name="transitionObject" />是一个transition对象，
        /// 用于存储一些与表现相关的运行时数据（如在Unity项目中创建的对象）
        /// </summary>
        public virtual void Initialize(GameObject transitionObject, float time, Effects.Transitions.MaskEffectData data)
        {
            m_transitionObject = transitionObject;
            m_time = time;
            m_data = data;
        }

        public abstract void Update();

        public abstract void Stop(MaskTransition next);

        public abstract bool IsDone();
    }
}
