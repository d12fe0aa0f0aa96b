/*
 * Component that carries one SkillEffectData on a GameObject.
 */
using UnityEngine;
using x.Game;

namespace App.Skills
{
    public class SkillEffectHolder : MonoBehaviour
    {
        public SkillEffectData SkillEffect;
    }
}
