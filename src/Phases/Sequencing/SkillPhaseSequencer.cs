/*
 * Runs the phases of a SkillData_Regular one after another. Setup records the caster's starting
 * pose, creates and initializes the first phase, and resets each target's HitCount and BuffIds.
 * Each Tick then drives the current phase and, once it reports finished, stops its effects and
 * builds the next one. IsFinished is true after the last phase ends or after Exit.
 */
using x.Game;
using Actor;
using Skills;
using SkillEffects;
using Phases.Base;

namespace Phases.Sequencing {
    public class SkillPhaseSequencer : SkillPhaseBase {
        private SkillEffectBase m_curSp;
        private int m_phaseIndex;

        public UnityEngine.Vector3 m_beginPosition;

        public UnityEngine.Quaternion m_beginRotation;

        public override void Setup(SkillData skillData, SkillCaster skillPlayer, ActorController[] source, object context) {
            base.Setup(skillData, skillPlayer, source, context);
            m_phaseIndex = 0;
            // Taken before the first phase is initialized, so these hold the caster's pose from
            // before any phase moves it.
            m_beginPosition = skillPlayer.Owner.GetPosition ();
            m_beginRotation = skillPlayer.Owner.GetRotation ();
            // Other SkillData types give null from the as cast, and the next line reads m_phases
            // from it, so the skill data must be SkillData_Regular.
            SkillData_Regular ss = skillData as SkillData_Regular;
            if (ss.m_phases.Count > 0) {
                m_curSp = GetPhase (ss.m_phases [0]);
                m_curSp.Initialize (this, ss.m_phases [0]);
            }
            // Resets HitCount and clears BuffIds on every target when the skill starts.
            foreach (var unit in source) {
                unit.GetBattleData ().Unit.HitCount = 0;
                unit.GetBattleData ().Unit.BuffIds.Clear ();
            }
        }

        public override void Exit() {
            // Stops only the running phase; the phases after it are never created.
            if (m_curSp != null) {
                m_curSp.StopEffects();
                m_curSp = null;
            }
        }

        public override void Tick() {
            if (m_curSp != null) {
                m_curSp.TriggerDecorations();
                // Decorations run before Advance, and a phase that finishes hands over within the
                // same Tick; the new phase gets its first step on the next Tick.
                m_curSp.Advance ();
                if (m_curSp.IsFinished ()) {
                    m_curSp.StopEffects();
                    ++m_phaseIndex;
                    SkillData_Regular ss = m_skillData as SkillData_Regular;
                    if (m_phaseIndex < ss.m_phases.Count) {
                        m_curSp = GetPhase (ss.m_phases [m_phaseIndex]);
                        m_curSp.Initialize (this, ss.m_phases [m_phaseIndex]);
                    } else {
                        m_curSp = null;
                    }
                }
            }
        }

        public override bool IsFinished() {
            return m_curSp == null;
        }

        SkillEffectBase GetPhase(SkillPhaseData spd) {
            return spd.CreatePhase ();
        }
    }
}
