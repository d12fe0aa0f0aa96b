/*
 * Holds inspector-set skill effects for a special state: one for its start, one while it lasts and
 * one for its end.
 */
using System;
using UnityEngine;

namespace x.Game.MonoBehavior
{
    [Serializable]
    public class SpecialStateEffectData
    {
        public SkillEffectData data;
    }
    public class SpecialStateData : MonoBehaviour
    {
        public SpecialStateEffectData m_stateStartEffect;
        public SpecialStateEffectData m_stateEffect;
        public SpecialStateEffectData m_stateEndEffect;
    }
}
