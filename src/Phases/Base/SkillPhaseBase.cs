/*
 * Base for a skill phase. Setup stores the skill data, the caster, an actor array and an opaque
 * context object, and the getters hand these back unchanged. Subclasses supply Exit, Tick and
 * IsFinished. The spawn helpers choose the transform an effect appears at: the static
 * ResolveSpawnTransform picks the caster or the first target, using a named socket when one is
 * found and the actor's own transform otherwise. The instance overloads fill in the caster from
 * GetContext().Owner and wrap a single target into a one-element array.
 */
using UnityEngine;
using x.Game;
using Actor;
using Skills;

namespace Phases.Base {
    public abstract class SkillPhaseBase : AbstractModels.ModelBase {
        protected SkillCaster m_skillPlayer;
        protected ActorController[] m_source;
        protected SkillData m_skillData;
        protected object m_skillContext;

        public abstract void Exit();

        public abstract void Tick();

        public abstract bool IsFinished();

        /// <summary>
        /// Overrides call this first, as SkillPhaseSequencer does, since every getter and spawn
        /// helper below reads these fields.
        /// </summary>
        public virtual void Setup(SkillData skillData, SkillCaster skillPlayer, ActorController[] source, object context) {
            m_skillData = skillData;
            m_skillPlayer = skillPlayer;
            m_source = source;
            m_skillContext = context;
        }

        public ActorController[] GetTargets() {
            return m_source;
        }

        public SkillData GetSkillData() {
            return m_skillData;
        }

        public SkillCaster GetContext() {
            return m_skillPlayer;
        }

        public object GetState() {
            return m_skillContext;
        }

        public Transform ResolveEffectTransform(SkillEffectData info) {
            // Takes element 0 of the array stored by Setup as the target, so that array must hold
            // at least one actor.
            return ResolveEffectTransform (info, GetTargets () [0]);
        }

        public Transform GetSpawnTransform(EffectSpawnPoint point) {
            // Both GetSpawnTransform overloads pass the caster as the target too, so TargetActor
            // and TargetCustom resolve on the caster, the same as SelfActor and SelfCustom.
            return ResolveSpawnTransform (point, null, GetContext ().Owner);
        }

        public Transform GetSpawnTransform(EffectSpawnPoint point, string customPoint) {
            return ResolveSpawnTransform (point, customPoint, GetContext ().Owner);
        }

        /// <summary>
        /// Example: SelfCustom with a socket name the caster lacks falls back to the caster's
        /// transform; an EffectSpawnPoint value not listed returns null.
        /// </summary>
        public static Transform ResolveSpawnTransform(EffectSpawnPoint point, ActorController selfActor, ActorController[] targetActors, string customPoint) {
            switch (point) {
            case EffectSpawnPoint.SelfActor:
                return selfActor.GetTransform ();
            case EffectSpawnPoint.TargetActor:
                return targetActors [0].GetTransform ();
            case EffectSpawnPoint.SelfCustom:
                GameObject selfCustom = selfActor.FindSocket (customPoint);
                if (selfCustom == null) {
                    return selfActor.GetTransform ();
                }
                else {
                    return selfCustom.transform;
                }
            case EffectSpawnPoint.TargetCustom:
                GameObject targetCustom = targetActors [0].FindSocket (customPoint);
                if (targetCustom == null) {
                    return targetActors [0].GetTransform ();
                }
                else {
                    return targetCustom.transform;
                }
            default:
                return null;
            }
        }

        /// <summary>
        /// The caster always comes from GetContext().Owner; only the target is chosen by the
        /// caller.
        /// </summary>
        public Transform ResolveSpawnTransform(EffectSpawnPoint point, string customPoint, ActorController targetActor) {
            return ResolveSpawnTransform (point, GetContext ().Owner, new ActorController[] { targetActor }, customPoint);
        }

        public Transform ResolveEffectTransform(SkillEffectData info, ActorController targetActor) {
            return ResolveSpawnTransform (info.m_effectSpawnPoint, info.m_customSpawnPoint, targetActor);
        }
    }
}
