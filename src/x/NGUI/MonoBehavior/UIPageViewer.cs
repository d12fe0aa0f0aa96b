using System;
using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Sits on a PageViewer's page container and hands the touches on it to the PageViewer:
    /// presses, drag deltas and a late update each frame. Its collider covers the whole control
    /// (SetSize), so a drag that starts between pages still reaches it.
    /// </summary>
    public class UIPageViewer : MonoBehaviour
    {
        public Action<Vector2> m_onDrag;
        public Action<bool> m_onPress;
        public Action m_lateUpdate;

        private BoxCollider m_collider;

        /// <summary>
        /// Sizes the touch area to the control; the origin is the top-left corner with y down, so
        /// 400 by 300 gives the centre (200, -150).
        /// </summary>
        public void SetSize(int width, int height)
        {
            if (m_collider == null)
            {
                m_collider = gameObject.AddComponent<BoxCollider>();
                m_collider.isTrigger = true;
            }
            m_collider.center = new Vector3(width / 2f, -height / 2f, 0f);
            m_collider.size = new Vector3(width, height, 0f);
        }

        public void OnPress(bool isDown)
        {
            if (m_onPress != null)
            {
                m_onPress(isDown);
            }
        }

        public void OnDrag(Vector2 delta)
        {
            if (m_onDrag != null)
            {
                m_onDrag(delta);
            }
        }

        private void LateUpdate()
        {
            if (m_lateUpdate != null)
            {
                m_lateUpdate();
            }
        }
    }
}
