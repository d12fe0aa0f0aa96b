using System;
using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// NGUI's fall-through object: receives the presses no widget took and hands each press and
    /// release to m_onPressed.
    /// </summary>
    public class InputListener : MonoBehaviour
    {
        public Action<bool> m_onPressed;

        void OnPress(bool isPressed)
        {
            if (m_onPressed != null)
            {
                m_onPressed(isPressed);
            }
        }
    }
}
