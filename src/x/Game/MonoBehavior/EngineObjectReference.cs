/*
 * Unity component exposing a public array of UnityEngine.Object references.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
    internal class EngineObjectReference : MonoBehaviour
    {
        public Object[] m_object;
    }
}
