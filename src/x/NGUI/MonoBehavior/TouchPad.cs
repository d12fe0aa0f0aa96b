using System;
using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// A touch area: drags on its object's collider go to m_onDrag (TouchPanel turns a model with
    /// them). It brings a widget, whose depth its owner sets so the pad is hit before what lies
    /// under it.
    /// </summary>
    public class TouchPad : MonoBehaviour
    {
        public Action<Vector2> m_onDrag;

        private void Awake()
        {
            if (GetComponent<UIWidget>() == null)
            {
                gameObject.AddComponent<UIWidget>();
            }
        }

        private void OnDrag(Vector2 delta)
        {
            if (m_onDrag != null)
            {
                m_onDrag(delta);
            }
        }
    }
}
