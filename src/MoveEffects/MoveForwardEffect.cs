/*
 * Moves the caster up to its targets as one phase of a skill, one step per frame through an
 * iterator. Initialize builds the iterator, each TriggerDecorations call advances it once, and
 * IsFinished turns true when it ends. The iterator waits for the caster's animation to go idle and
 * picks a spot near the targets. When the first target is on the other side, the caster runs there
 * at the phase's speed scale. It then restores normal speed and idles for a tenth of a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using Actor;
using App.Animation;
using CastRequests;
using Phases.Sequencing;
using SkillEffects;

namespace MoveEffects
{
    internal class MoveForwardEffect : SkillEffectBase
    {
        /// <summary>
        /// Null once the iterator has run to its end; IsFinished reads this.
        /// </summary>
        private IEnumerator m_corotine;

        public override void Initialize(SkillPhaseSequencer skill, SkillPhaseData phase)
        {
			base.Initialize(skill, phase);
            // Creating the iterator runs none of its body, so the caster, targets and phase
            // settings are read on the first TriggerDecorations call, not here.
            m_corotine = TimeUpdater();
        }

		public override void TriggerDecorations()
        {
			base.TriggerDecorations();
            // Steps the movement once per call, after the base has spawned any decorations due in
            // this window; calls after the end do nothing.
            if(m_corotine != null && !m_corotine.MoveNext())
            {
                m_corotine = null;
            }
        }

        public override bool IsFinished()
        {
            return m_corotine == null;
        }

        IEnumerator TimeUpdater()
        {
            ActorController actor = m_skill.GetContext().GetCaster();
            ActorAnimator animator = actor.GetAnimation();
            var curTargetArray = m_skill.GetTargets();
            var m_MoveForward_Run = m_curPhase.m_MoveForward_Run;

            while (!animator.IsIdle)
            {
                yield return null;
            }

            if (curTargetArray != null && curTargetArray.Length > 0)
            {
                List<BattleField.Position> positionList = new List<BattleField.Position>();
                Quaternion quat = Quaternion.identity;
                var battleSide = BattleField.Side.Attacker;
                foreach (var target in curTargetArray)
                {
	                CastRequest targetData = target.GetBattleData();
                    positionList.Add(targetData.Unit.Position);
                    // battleSide ends as the side of the last target in the array.
                    battleSide = targetData.Unit.Side;
                }
                var randomPos = actor.GetBattleData().Battle.Field.GetNearestPosition(actor.GetTransform(), m_MoveForward_Run.m_targetPos, battleSide, curTargetArray, out quat);

                m_skill.GetContext().GetCaster().SetSpeedScale(m_MoveForward_Run.m_speedScale);
				m_skill.GetContext().GetCaster().SetAnimationRate(m_MoveForward_Run.m_speedScale);

                bool moveOk = false;
                // When the first target is on the caster's own side, no move is made and the
                // effect goes straight to restoring speed.
                if (curTargetArray[0].GetBattleData().Unit.Side != actor.GetBattleData().Unit.Side)
				{
                    actor.MoveToGround(randomPos, r => moveOk = true);
                }
                else
                {
                    moveOk = true;
                }

                // Waits for MoveToGround's callback; if it never fires, the effect never finishes.
                while (moveOk == false)
                    yield return null;

				m_skill.GetContext().GetCaster().SetSpeedScale(1f);
				m_skill.GetContext().GetCaster().SetAnimationRate(1f);
				// With 0.03 s frames the loop yields four times (0.1, 0.07, 0.04, 0.01, then -0.02
				// ends it).
				float idleTime = 0.1f;
                while (idleTime > 0)
                {
                    yield return null;
                    idleTime -= UnityEngine.Time.deltaTime;
                }
            }
        }
    }
}
