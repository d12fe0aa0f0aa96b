/*
 * Brings the caster back to its own battlefield cell. Initialize creates the Execute coroutine,
 * TriggerDecorations advances it one step per call, and IsFinished turns true once it ends.
 * Execute applies the phase speed scale to movement and animation, walks to the cell unless the
 * first target is on the caster's side, and waits for the move to report back. It then restores
 * both rates to 1 and turns the caster to the cell's rotation.
 */
using UnityEngine;
using x.Game;
using Actor;
using CastRequests;
using SkillEffects;
using Phases.Sequencing;

namespace Phases.MoveBack {
    class MoveBackPhase : SkillEffectBase {
        private System.Collections.IEnumerator m_coroutine;

        public override void Initialize(SkillPhaseSequencer skillPlayer, SkillPhaseData spd) {
            base.Initialize (skillPlayer, spd);
            m_coroutine = Execute ();
        }

        public override void TriggerDecorations() {
            base.TriggerDecorations ();
            if (m_coroutine != null && !m_coroutine.MoveNext()) {
                m_coroutine = null;
            }
        }

        public override bool IsFinished() {
            return m_coroutine == null;
        }

        System.Collections.IEnumerator Execute() {
            ActorController source = Skill.GetContext ().Owner;
            // A dead caster ends the routine at once, leaving its speed, animation rate and
            // rotation untouched.
            if (!source.IsAlive ()) {
                yield break;
            }
            CastRequest request = source.GetBattleData ();
            Quaternion targetRot;
            Vector3 targetPos = request.Battle.BattleField.GetCellPosition (request.Unit.Side, request.Unit.Position, out targetRot);
            bool moveOk = false;
            SkillPhaseData_MoveBack_Run pdata = CurPhase.m_MoveBack_Run;
            Skill.GetContext ().Owner.SetSpeedScale (pdata.m_speedScale);
            Skill.GetContext ().Owner.SetAnimationRate (pdata.m_speedScale);
            // The move is skipped when the first target shares the caster's Side value; only the
            // first target is compared.
            if (Skill.GetTargets ()[0].GetBattleData ().Unit.Side != source.GetBattleData ().Unit.Side) {
                source.MoveToGround (targetPos, delegate(MoveResult r) {
                    moveOk = true;
                });
            }
            else {
                moveOk = true;
            }

            // Polls each frame until the MoveToGround callback, or the same-side branch, sets
            // moveOk.
            while (!moveOk) {
                yield return null;
            }
            Skill.GetContext ().Owner.SetSpeedScale (1);
            Skill.GetContext ().Owner.SetAnimationRate (1);

            // Applied even when no move was made, so a same-side cast still turns the caster to
            // its cell's facing.
            source.SetRotation (targetRot);
        }
    }
}
