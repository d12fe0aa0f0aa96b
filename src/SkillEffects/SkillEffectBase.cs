/*
 * Common base for the per-phase effects of a skill, driven by a time window that moves each frame.
 * Initialize binds the sequencer and phase, resets the window and caches the caster's speeds.
 * Advance slides the window forward by scaled frame time, and TriggerDecorations spawns each
 * decoration whose time falls inside it. Spawned effect handles are kept until StopEffects stops
 * them. ApplySpeedScales sets the caster's speeds from its actor info, and RestoreSpeeds puts back
 * the values cached at Initialize.
 */
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using Actor;
using App;
using App.Effects;
using App.Effects.Handles;
using Phases.Base;
using Phases.Sequencing;
using EffectContexts;
using global::Client.Platform;

namespace SkillEffects
{
    public abstract class SkillEffectBase : AbstractModels.ModelBase
    {
        protected SkillEffectBase()
        {
            activeEffects = new List<EffectHandle>();
        }
        //开始点及已经执行到的点
        protected float previousTime;
        /// <summary>
        /// Together with previousTime it bounds the window (previousTime, m_fCurEffectTime] that
        /// IsInWindow tests.
        /// </summary>
        protected float m_fCurEffectTime;
        protected SkillPhaseSequencer m_skill;
		protected SkillPhaseData m_curPhase;
		public SkillPhaseBase Skill
		{
			get
			{
				return m_skill;
			}
		}
		// The effect time, the skill and the current phase under the names the effects use (in
		// the order they are declared above).
		protected float CurEffectTime
		{
			get
			{
				return m_fCurEffectTime;
			}
		}
		protected SkillPhaseBase cr_commonData
		{
			get
			{
				return m_skill;
			}
		}
		protected SkillPhaseData CurPhase
		{
			get
			{
				return m_curPhase;
			}
		}
		protected SkillPhaseData cr_phaseData
		{
			get
			{
				return m_curPhase;
			}
		}
		/// <summary>
		/// Handles created by SpawnDecoration and SpawnTeleport, stopped and emptied by
		/// StopEffects.
		/// </summary>
		protected List<EffectHandle> activeEffects;
		private float m_curAnimSpeedScale;
	    private float m_curspeedScale;
        private float m_curLogicalSpeedScale;

        public abstract bool IsFinished();

        public virtual void Initialize(SkillPhaseSequencer skill, SkillPhaseData phase)
        {
			// previousTime starts at -1 so a decoration at time 0 falls inside the first window
			// (-1, 0].
			previousTime = -1;
			m_fCurEffectTime = 0;

			m_skill = skill;
            m_curPhase = phase;
            // Caches the caster's current speeds so RestoreSpeeds can undo ApplySpeedScales; needs
            // m_skill set just above.
            CacheSpeeds();
        }
        public virtual void StopEffects()
        {
            foreach (EffectHandle effect in activeEffects)
            {
                effect.Stop();
            }
            activeEffects.Clear();
        }

        public virtual void TriggerDecorations()
        {
            // Consecutive windows share only a boundary, which belongs to the later-ending one, so
            // a decoration time matches one window unless ResetTime restarts the clock.
            foreach (SkillDecoration deco in m_curPhase.m_decorations)
            {
                if (IsInWindow(deco.m_time))
                {
                    // TargetActor decorations spawn one copy per target; all others spawn one copy
                    // with no target.
                    if (deco.m_effectData.m_effectSpawnPoint == EffectSpawnPoint.TargetActor)
                    {
                        foreach (ActorController actor in m_skill.GetTargets())
                        {
                            SpawnDecoration(deco, actor);
                        }
                    }
                    else
                    {
                        SpawnDecoration(deco, null);
                    }
                }
            }
        }

		public virtual void Advance()
		{
			previousTime = m_fCurEffectTime;
			// Time is scaled by the caster's turn rate: with deltaTime 0.02 and a rate of 1.5 the
			// window becomes (t, t + 0.03].
			m_fCurEffectTime += UnityEngine.Time.deltaTime * m_skill.GetContext().GetCaster().GetTurnRate();
		}

		protected void ResetTime()
		{
			previousTime = -1;
			m_fCurEffectTime = 0;
		}

		public void SpawnDecoration(SkillDecoration effConfig, ActorController target)
		{
			if (effConfig.m_effectData.m_effectPrefab != null)
			{
				EffectSpawnInfo effParam = new EffectSpawnInfo();
				if (target == null)
				{
					effParam.parent = m_skill.ResolveEffectTransform(effConfig.m_effectData);
				}
				else
				{
					effParam.parent = m_skill.ResolveEffectTransform(effConfig.m_effectData, target);
				}
				effParam.followParent = effConfig.m_effectData.m_bind;
				effParam.lifetime = effConfig.m_effectData.m_effectDuration;
				effParam.localOffset = effConfig.m_effectData.m_localOffset;
				effParam.worldOffset = effConfig.m_effectData.m_worldOffset;
				effParam.prefab = effConfig.m_effectData.m_effectPrefab;
				effParam.rotation = Quaternion.identity;
				effParam.layer = Layers.BattleEffect;
				// The context lets the created effect reach its data and the effect object that
				// spawned it.
				effParam.context = new EffectContext { effectData = effConfig.m_effectData, m_decoration = this };
				EffectHandle effect;
				// The visual is created only when GetDeviceSpec is nonzero; the sound below plays
				// either way, at the parent transform's position.
				if (PlatformInfo.GetDeviceSpec() != 0)
				{
					effect = GameGlobals.GetInstance().GetEffectManager().CreateEffect(effParam);
					activeEffects.Add(effect);
				}
				if (effConfig.m_effectData.m_sound != null)
				{
					GameGlobals.GetInstance().GetInteractionManager().PlayClipAt(effConfig.m_effectData.m_sound, effParam.parent.position);
				}
			}
		}

        public void SpawnTeleport(SkillTeleport jumpCard)
        {
            if (jumpCard.m_effectData.m_effectPrefab != null)
            {
                EffectSpawnInfo effParam = new EffectSpawnInfo();
	            // The parent comes from the spawn point alone, with no target actor, and no effect
	            // context is attached; the sound plays at the caster's position.
	            effParam.parent = m_skill.GetSpawnTransform(jumpCard.m_effectData.m_effectSpawnPoint);
                effParam.followParent = jumpCard.m_effectData.m_bind;
                effParam.lifetime = jumpCard.m_effectData.m_effectDuration;
                effParam.localOffset = jumpCard.m_effectData.m_localOffset;
                effParam.worldOffset = jumpCard.m_effectData.m_worldOffset;
                effParam.prefab = jumpCard.m_effectData.m_effectPrefab;
                effParam.rotation = Quaternion.identity;
                effParam.layer = Layers.BattleEffect;
				if (PlatformInfo.GetDeviceSpec() != 0)
				{
					EffectHandle effect = GameGlobals.GetInstance().GetEffectManager().CreateEffect(effParam);
					activeEffects.Add(effect);
				}

                if (jumpCard.m_effectData.m_sound != null)
                {
                    GameGlobals.GetInstance().GetInteractionManager().PlayClipAt(jumpCard.m_effectData.m_sound, m_skill.GetContext().GetCaster().GetPosition());
                }
            }
        }

        public bool IsInWindow(float time)
        {
			// Excludes the start and includes the end: in the window (0.2, 0.25], time 0.25
			// matches and 0.2 does not.
			return time > previousTime && time <= m_fCurEffectTime;
        }
        public bool IsInInclusiveWindow(float time)
        {
            // Unlike IsInWindow it includes previousTime, so a time on a boundary matches in two
            // consecutive windows.
            return time >= previousTime && time <= m_fCurEffectTime;
        }
        /// <summary>
        /// All three speed getters return the same actor info SpeedScale.
        /// </summary>
        public float GetAnimSpeedScale()
        {
            return m_skill.GetContext().GetCaster().GetActorInfo().SpeedScale;
        }

        public float GetMoveSpeedScale()
        {
            return m_skill.GetContext().GetCaster().GetActorInfo().SpeedScale;
        }

        public float GetLogicSpeedScale()
        {
            return m_skill.GetContext().GetCaster().GetActorInfo().SpeedScale;
        }

        public void CacheSpeeds()
        {
            m_curAnimSpeedScale = m_skill.GetContext().GetCaster().GetAnimationRate();
            m_curspeedScale = m_skill.GetContext().GetCaster().GetSpeedScale();
            m_curLogicalSpeedScale = m_skill.GetContext().GetCaster().GetTurnRate();
        }

        /// <summary>
        /// Each of the phase's ignore flags keeps the caster's current value for that speed.
        /// </summary>
        public void ApplySpeedScales()
        {
            ActorController Actorself = m_skill.GetContext().GetCaster();
			if (!m_curPhase.m_ignoreMoveSpeedScale)
			{
				Actorself.SetSpeedScale(GetMoveSpeedScale());
			}

            if (!m_curPhase.m_ignoreAnimSpeedScale)
            {
                Actorself.SetAnimationRate(GetAnimSpeedScale());
            }

            if (!m_curPhase.m_ignoreLogicalSpeedScale)
            {
                Actorself.SetTurnRate(GetLogicSpeedScale());
            }
        }

        public void RestoreSpeeds()
        {
            m_skill.GetContext().GetCaster().SetAnimationRate(m_curAnimSpeedScale);
            m_skill.GetContext().GetCaster().SetSpeedScale(m_curspeedScale);
            m_skill.GetContext().GetCaster().SetTurnRate(m_curLogicalSpeedScale);
        }
    }
}
