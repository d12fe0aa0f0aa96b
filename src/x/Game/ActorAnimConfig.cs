/*
 * Serializable clip arrays, one per action category. ActorAnimator uses the default config's
 * arrays as override keys and a model's arrays as replacements, matched by index.
 */
using System;
using UnityEngine;

namespace x.Game
{
    [Serializable]
    public class ActorAnimConfig
    {
        /// <summary>
        /// Battle idle clips; in battle mode they fill the m_idle slots.
        /// </summary>
        public AnimationClip[] m_fidle;
        public AnimationClip[] m_idle;
        public AnimationClip[] m_move;
        public AnimationClip[] m_die;
        public AnimationClip[] m_hit;
        public AnimationClip[] m_stun;
        public AnimationClip[] m_rush;
        public AnimationClip[] m_charge;
        public AnimationClip[] m_defence;
        public AnimationClip[] m_skill;
        public AnimationClip[] m_freeze;
        public AnimationClip[] m_rides;
        public AnimationClip[] m_rideIdles;
    }
}
