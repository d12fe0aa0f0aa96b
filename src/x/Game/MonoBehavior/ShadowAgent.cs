/*
 * Tracks, for other code to read, whether this object is rendered in the current frame. Unity runs
 * Update before its render callbacks.
 */
#region using

using UnityEngine;

#endregion

namespace x.Game.MonoBehavior
{
    internal class ShadowAgent : MonoBehaviour
    {
        /// <summary>
        ///     如果本帧可见，在OnWillRenderObject被设为true
        /// </summary>
        public bool m_willRender;


        /// <summary>
        ///     在帧开始时重置m_willRender
        /// </summary>
        private void Update()
        {
            m_willRender = false;
        }


        private void OnWillRenderObject()
        {
            m_willRender = true;
        }
    }
}
