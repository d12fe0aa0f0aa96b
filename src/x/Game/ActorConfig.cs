/*
 * Per-model component holding collision size, speeds, animator controllers, the clip set,
 * special-state data and the normal skill. Its Awake removes any CharacterController on the same
 * GameObject.
 */
using UnityEngine;
using x.Game.MonoBehavior;

namespace x.Game
{
    [AddComponentMenu("x/ActorConfig")]
    public class ActorConfig: MonoBehaviour
    {
        /// <summary>
        /// Default values: radius 1, height 1, base speed 5 and rotation speed 500.
        /// </summary>
        public float m_radius = 1f;
        public float m_height = 1f;
        public float m_baseSpeed = 5f;
        public float m_rotSpeed = 500f;
        public ActorSize m_actorSize;
        public RuntimeAnimatorController m_Animator;
        public RuntimeAnimatorController m_FightAnimator;
        public RuntimeAnimatorController m_rideAnimator;
        public ActorAnimConfig m_anims;
        public SpecialStateData m_dyingEffect;
        public SpecialStateData m_defenceEffect;
        public SpecialStateData m_petrificationEffect;
        public SpecialStateData m_freezeEffect;
        public SpecialStateData m_stunEffect;
        public SpecialStateData m_confusionEffect;
        public SpecialStateData m_sleepEffect;
        public SpecialStateData m_silenceEffect;
        public SpecialStateData m_freezeDieEffect;
        public SpecialStateData m_petrifyDieEffect;
        public SkillData_Regular m_normalSkill;

        public ActorSize ActorSize {
            get {
                // None is reported as Small; every other value is returned unchanged.
                if (this.m_actorSize == ActorSize.None)
                    return ActorSize.Small;
                else
                    return this.m_actorSize;
            }
        }

        private void Awake ()
        {
            // Destroy takes effect at the end of the frame, so the CharacterController is gone
            // only after this Awake has finished.
            CharacterController cc = base.GetComponent<CharacterController> ();
            GameObject.Destroy (cc);
        }
    }
}
