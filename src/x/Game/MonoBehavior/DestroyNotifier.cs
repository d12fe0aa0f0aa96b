using System;
using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// Tells its owner (a window, a user control, an items control) when the engine destroys the
    /// game object it sits on, so the owner can release what it holds.
    /// </summary>
    public class DestroyNotifier : MonoBehaviour
    {
        public Action m_callback;

        private void OnDestroy()
        {
            if (m_callback != null)
            {
                m_callback();
            }
        }
    }
}
