/*
 * Unity component holding buff start, ongoing and end effects, each pairing SkillEffectData with a
 * float delay.
 */
using System;
using UnityEngine;

namespace x.Game.MonoBehavior
{
    [Serializable]
    class BuffEffectData
    {
        public SkillEffectData data;
        public float Delay;
    }
    class BuffData : MonoBehaviour
    {
        public BuffEffectData m_buffStartEffect;
        public BuffEffectData m_buffEffect;
        public BuffEffectData m_buffEndEffect;
    }
}
