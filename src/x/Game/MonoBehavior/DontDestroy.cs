/*
 * Keeps its GameObject alive across scene loads from Awake on.
 */
#region using

using UnityEngine;

#endregion

namespace x.Game.MonoBehavior
{
    internal class DontDestroy : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
