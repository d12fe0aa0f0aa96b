/*
 * Holds inspector data listing weapon models, each a prefab paired with a bind-point name string.
 */
using UnityEngine;
using System;
using x.Game;

namespace x.Game.MonoBehavior
{
    [Serializable]
    public class WeaponModelConfig
    {
        public GameObject m_weaponPrefab;

        public string m_bindPoint;
    }
    public class WeaponConfig : MonoBehaviour
    {
        public WeaponModelConfig[] m_models;
    }
}
