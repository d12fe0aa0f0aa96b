/*
 * Runs a forward rush skill phase as a coroutine stepped by hand. TriggerDecorations advances it
 * one step per call, and IsFinished reports true once it has run out. Once the caster's animation
 * is idle, the coroutine asks the battlefield for the position nearest the targets and rushes the
 * caster there. It can hide the caster behind three timed teleport effects and ends with a short
 * pause. Unlike the backward rush, it does not check whether the caster is alive and does not set
 * a final rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using global::x.Game;
using Actor;
using App.Animation;
using CastRequests;
using Phases.Sequencing;
using SkillEffects;

namespace App.Skills.Forward
{
    internal class ForwardRushPhase : SkillEffectBase
    {
        /// <summary>
        /// This is null before Initialize and again once the iterator is exhausted, and IsFinished
        /// relies on that.
        /// </summary>
        private IEnumerator m_coroutine = null;

        public override void Initialize(SkillPhaseSequencer commonData, SkillPhaseData phaseData)
        {
            base.Initialize(commonData, phaseData);

            m_coroutine = UpdateCoroutine();
        }

        public override void TriggerDecorations()
        {
            base.TriggerDecorations();

            if (m_coroutine != null)
            {
                // A false result means the coroutine has finished, so the reference is cleared.
                if (!m_coroutine.MoveNext())
                {
                    m_coroutine = null;
                }
            }
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public override bool IsFinished()
        {
            return m_coroutine == null;
        }

        private sealed class MoveCallbacks
        {
            /// <summary>
            /// RushTo's completion callback sets this flag, and the loop further down polls it.
            /// Both handlers ignore the MoveResult.
            /// </summary>
            public bool moveOk;

            public void OnTeleportDone(MoveResult r) { moveOk = true; }
            public void OnRelocateDone(MoveResult r) { moveOk = true; }
        }

        private IEnumerator UpdateCoroutine()
        {
            ActorController currentCharacter = cr_commonData.GetContext().GetCaster();
            ActorAnimator animator = currentCharacter.GetAnimation();
            ActorController[] targets = cr_commonData.GetTargets();

            SkillPhaseData_MoveForward_Rush skill = cr_phaseData.m_MoveForward_Rush;

            float speed = skill.m_teleportSpeed;
            bool bHideMode = skill.m_bHideMode;

            float time;

            while (!animator.IsIdle)
                yield return null;

            // If there are no targets, the phase ends before any teleport or move.
            if (targets == null || targets.Length <= 0)
                yield break;

            MoveCallbacks callbacks = new MoveCallbacks();

            // Hide mode indexes m_skillTeleports 0, 1 and 2, so the array needs at least three
            // entries. Each wait subtracts Time.deltaTime before yielding.
            if (bHideMode)
            {
                time = cr_phaseData.m_MoveForward_Rush.m_skillTeleports[0].m_time;
                while (time > 0.0f)
                {
                    time -= Time.deltaTime;
                    yield return null;
                }
                currentCharacter.SetVisible(false);
                SpawnTeleport(cr_phaseData.m_MoveForward_Rush.m_skillTeleports[0]);
            }
            List<BattleField.Position> targetPositions = new List<BattleField.Position>();
            Quaternion targetRotation = Quaternion.identity;
            BattleField.Side targetSide = BattleField.Side.Attacker;
            // After the loop, targetSide holds the last target's side. It is passed with
            // skill.m_targetPos and all targets to GetNearestPosition.
            foreach (ActorController target in targets)
            {
                CastRequest charInfo = target.GetBattleData();
                targetPositions.Add(charInfo.Unit.gridPosition);
                targetSide = charInfo.Unit.currentSide;
            }
            Vector3 destPosition = currentCharacter.GetBattleData().Battle.battleField.GetNearestPosition(currentCharacter.GetTransform(), skill.m_targetPos, targetSide, targets, out targetRotation);

            callbacks.moveOk = false;

            // In hide mode the caster always rushes, whichever side the targets are on.
            if (bHideMode)
            {
                currentCharacter.RushTo(destPosition, 1, speed, callbacks.OnTeleportDone);
                time = cr_phaseData.m_MoveForward_Rush.m_skillTeleports[1].m_time;
                while (time > 0.0f)
                {
                    time -= Time.deltaTime;
                    yield return null;
                }
                SpawnTeleport(cr_phaseData.m_MoveForward_Rush.m_skillTeleports[1]);
            }
            else
            {
                // Without hide mode, only a target on the opposing side triggers a rush. For a
                // same-side target, moveOk is set directly, so the wait loop never yields.
                if (targets[0].GetBattleData().Unit.currentSide != currentCharacter.GetBattleData().Unit.currentSide)
                {
                    currentCharacter.RushTo(destPosition, 1, speed, callbacks.OnRelocateDone);
                }
                else
                {
                    callbacks.moveOk = true;
                }
            }

            while (!callbacks.moveOk)
                yield return null;

            if (bHideMode)
            {
                time = cr_phaseData.m_MoveForward_Rush.m_skillTeleports[2].m_time;
                while (time > 0.0f)
                {
                    time -= Time.deltaTime;
                    yield return null;
                }
                currentCharacter.SetVisible(true);
                SpawnTeleport(cr_phaseData.m_MoveForward_Rush.m_skillTeleports[2]);
            }

            // 마무리 동작
            float finishMoveTime = 0.1f;
            // This loop yields before subtracting, so it always takes at least one step. For
            // example, at a steady 0.016 s per step, 0.1 drops to 0.084, 0.068, 0.052, 0.036,
            // 0.020, 0.004 and then -0.012, which takes 7 steps.
            while (finishMoveTime > 0.0f)
            {
                yield return null;
                finishMoveTime -= Time.deltaTime;
            }
        }
    }
}
