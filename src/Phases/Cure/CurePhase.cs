/*
 * Plays the caster's skill animation and, as each configured hit time comes into the window,
 * broadcasts a weighted hit event on MessageKeys.BattleBuff for all targets. The work sits in a
 * coroutine that TriggerDecorations advances by one step per call, and IsFinished reports true
 * once that coroutine is null. Initialize throws NotSupportedException.
 */
using System;
using System.Collections;
using UnityEngine;
using x.Game;
using Actor;
using SkillEffects;
using App.Events;
using Messages;
using Phases.Sequencing;

namespace Phases.Cure {
    class CurePhase : SkillEffectBase {
        private IEnumerator m_coroutine;
        private int m_curHit;
        private int m_totalHit;

        public override void Initialize(SkillPhaseSequencer skillPlayer, SkillPhaseData spd) {
            throw new NotSupportedException ();
        }

        public override void TriggerDecorations() {
            base.TriggerDecorations ();
            // When MoveNext returns false the routine has ended, so the field is cleared and later
            // calls only run the base decorations.
            if (m_coroutine != null && !m_coroutine.MoveNext()) {
                m_coroutine = null;
            }
        }

        public override bool IsFinished() {
            return m_coroutine == null;
        }

        IEnumerator Attack() {
            SkillPhaseData_Cure pdata = CurPhase.m_Cure;
            ActorController attackerActor = Skill.GetContext ().Owner;

            var actorAnimController = attackerActor.GetAnimation ();
            // Waits a frame at a time for the animation controller to go idle before the skill
            // animation starts.
            while (!actorAnimController.IsIdle) {
                yield return null;
            }
            bool animLengthOk = false;
            actorAnimController.PlaySkill (pdata.m_skillAnimId, delegate (int id) {
                animLengthOk = true;
            });

            float sum = 0f;
            int numHits = 0;
            if (pdata.m_hits != null) {
                numHits = pdata.m_hits.Length;
                foreach (var info in pdata.m_hits) {
                    sum += info.m_hitWeight;
                }
            }
            // Example: weights 1 and 3 give sum 4 and damage scales 0.25 and 0.75; if all weights
            // are zero, there are no hits, or the total is negative, sum becomes 1 and each hit
            // gets scale 1.
            sum = Mathf.Max (sum, 0);

            bool noWeight = false;
            if (Mathf.Approximately(sum, 0)) {
                noWeight = true;
                sum = 1;
            }

            int numHitsDo = 0;
            // Runs until the animation callback has fired and the hits counted equal the
            // configured count; with no hits it only waits for the animation.
            while (!animLengthOk || numHitsDo != numHits) {
                if (pdata.m_hits != null)
                foreach (var hitInfo in pdata.m_hits) {
                    if (IsInWindow(hitInfo.m_hitTime)) {
                        ++numHitsDo;
                        float weight = hitInfo.m_hitWeight;
                        float damageScale = noWeight ? 1f / sum : weight / sum;
                        Debug.Log ("hit " + numHitsDo);
                        m_curHit++;
                        // m_curHit is kept across runs; e.g. with 2 targets and 3 hits, the sixth
                        // counted hit adds 3 to m_totalHit.
                        if (m_curHit == Skill.GetTargets ().Length*numHits) {
                            m_totalHit += numHits;
                        }
                        BattleCore.HitEventArgs arg = new BattleCore.HitEventArgs ();
                        // skillId carries the 1-based running hit count, not a value from the
                        // skill data.
                        arg.skillId = numHitsDo;
                        arg.attacker = attackerActor;
                        arg.targets = Skill.GetTargets ();
                        arg.phase = Skill;
                        arg.damageScale = damageScale;
                        EventBus.Broadcast (MessageKeys.BattleBuff, arg);
                    }
                }
                yield return null;
            }
        }
    }
}
