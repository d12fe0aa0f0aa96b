using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// The effect a cutscene's play-effect action spawns, kept on a prefab under Cutscene/Effect.
    /// </summary>
    class CutsceneEffectConfig : MonoBehaviour
    {
        public SkillEffectData m_effect;
    }
}
