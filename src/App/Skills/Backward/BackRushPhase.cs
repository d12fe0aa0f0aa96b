/*
 * Runs a backward rush skill phase as a coroutine stepped by hand. Initialize builds the iterator,
 * each TriggerDecorations call advances it by one step, and IsFinished turns true once the
 * iterator runs out. The coroutine waits for the caster's animation to go idle, then rushes the
 * caster back to its own grid cell. It can optionally hide the caster behind three timed teleport
 * effects, and it ends by turning the caster to that cell's rotation.
 */
using System.Collections;
using UnityEngine;
using global::x.Game;
using Actor;
using App.Animation;
using CastRequests;
using Phases.Sequencing;
using SkillEffects;

namespace App.Skills.Backward
{
    internal class BackRushPhase : SkillEffectBase
    {
        /// <summary>
        /// This is null both before Initialize and after the iterator is exhausted, so IsFinished
        /// reports true in both cases.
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
                // MoveNext runs the coroutine up to its next yield. A false result means it
                // reached yield break or its end, so the iterator is dropped and the phase ends.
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

        /// <summary>
        /// The coroutine and the RushTo callback share this heap object, so the callback's write to
        /// moveOk reaches the polling loop. Both handlers ignore the MoveResult.
        /// </summary>
        private sealed class BackMoveCallbacks
        {
            public bool moveOk;

            public void OnTeleportDone(MoveResult r) { moveOk = true; }
            public void OnRelocateDone(MoveResult r) { moveOk = true; }
        }

        private IEnumerator UpdateCoroutine()
        {
            ActorController currentCharacter = cr_commonData.GetContext().GetCaster();
            ActorAnimator animator = currentCharacter.GetAnimation();
            ActorController[] targets = cr_commonData.GetTargets();

            SkillPhaseData_MoveBack_Rush skill = cr_phaseData.m_MoveBack_Rush;

            float speed = skill.m_teleportSpeed;
            bool bHideMode = skill.m_bHideMode;

            float time;

            // If the caster is dead, the phase ends at once, before any wait or move.
            if (!currentCharacter.IsAlive())
                yield break;

            while (!animator.IsIdle)
                yield return null;

            if (targets == null || targets.Length <= 0)
                yield break;

            BackMoveCallbacks callbacks = new BackMoveCallbacks();

            // Hide mode reads m_skillTeleports[0], [1] and [2], so it needs at least three
            // entries. Each wait subtracts Time.deltaTime before yielding, so an m_time of 0 or
            // less waits no steps.
            if (bHideMode)
            {
                time = skill.m_skillTeleports[0].m_time;
                while (time > 0.0f)
                {
                    time -= Time.deltaTime;
                    yield return null;
                }
                currentCharacter.SetVisible(false);
                SpawnTeleport(skill.m_skillTeleports[0]);
            }

            Quaternion destRotation;
            CastRequest castorInfo = currentCharacter.GetBattleData();
            // The destination is the cell at the caster's own side and grid position. destRotation
            // is kept for the final facing.
            Vector3 destPosition = currentCharacter.GetBattleData().Battle.battleField.GetCellPosition(castorInfo.Unit.currentSide, castorInfo.Unit.gridPosition, out destRotation);

            callbacks.moveOk = false;

            if (bHideMode)
            {
                currentCharacter.RushTo(destPosition, 1, speed, callbacks.OnTeleportDone);
                time = skill.m_skillTeleports[1].m_time;
                while (time > 0.0f)
                {
                    time -= Time.deltaTime;
                    yield return null;
                }
                SpawnTeleport(skill.m_skillTeleports[1]);
            }
            else
            {
                // Without hide mode, the caster rushes only when the first target is on the other
                // side. Otherwise the move counts as done and the wait below passes without
                // yielding.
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
                time = skill.m_skillTeleports[2].m_time;
                while (time > 0.0f)
                {
                    time -= Time.deltaTime;
                    yield return null;
                }
                currentCharacter.SetVisible(true);
                SpawnTeleport(skill.m_skillTeleports[2]);
            }

            // 마무리 동작
            currentCharacter.SetRotation(destRotation);
            float finishMoveTime = 0.1f;
            while (finishMoveTime > 0.0f)
            {
                yield return null;
                finishMoveTime -= Time.deltaTime;
            }
        }
    }
}
