using System;
using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// Destroys its object on the first frame m_match returns true for it (for example once a
    /// sound has finished playing).
    /// </summary>
    public class AutoDestroyObject : MonoBehaviour
    {
        public Func<GameObject, bool> m_match;

        void Update()
        {
            if (m_match != null && m_match(gameObject))
            {
                m_match = null;
                Destroy(gameObject);
            }
        }
    }
}
