using System;
using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Reports the end of a press on a hyperlink label: m_onPress gets true when the touch is
    /// released over the label itself, false when it was dragged off first.
    /// </summary>
    public class HyperLinkTouch : MonoBehaviour
    {
        public Action<bool> m_onPress;

        private void OnPress(bool isDown)
        {
            if (isDown || m_onPress == null)
            {
                return;
            }
            UICamera.MouseOrTouch touch = UICamera.currentTouch;
            bool inside = touch == null || touch.current == gameObject;
            m_onPress(inside);
        }
    }
}
