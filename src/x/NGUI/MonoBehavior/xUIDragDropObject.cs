using System;
using DropEvents;
using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// The touch side of a DragDropObject. As a drag source it reports the start, the moves and a
    /// drag that ends without being dropped anywhere (m_onCancelDrag). As a drop target it reports
    /// a source dragged over it (m_onDropPreview) and a source released on it (m_onDrop, with the
    /// dragged object). A target that accepts the drop calls the source's Drop, which calls
    /// OnBeDrop here, so the end of that drag is not a cancel.
    /// </summary>
    public class xUIDragDropObject : MonoBehaviour, IGetDragDropObject
    {
        public DragDrop.DragDropObject m_dragObject;
        public Action<Vector2> m_startDrag;
        public Action<Vector2> m_onDrag;
        public Action m_onCancelDrag;
        public Action<DropPreviewArgs> m_onDropPreview;
        public Action<GameObject> m_onDrop;

        private bool m_dragging;
        private bool m_dropped;

        public DragDrop.DragDropObject GetDragDropObject()
        {
            return m_dragObject;
        }

        public void OnBeDrop()
        {
            m_dropped = true;
        }

        public void OnDragStart()
        {
            if (m_startDrag == null)
            {
                return;
            }
            m_dragging = true;
            m_dropped = false;
            UICamera.MouseOrTouch touch = UICamera.currentTouch;
            m_startDrag(touch != null ? touch.pos : Vector2.zero);
        }

        public void OnDrag(Vector2 delta)
        {
            if (m_dragging && m_onDrag != null)
            {
                m_onDrag(delta);
            }
        }

        public void OnDragEnd()
        {
            if (!m_dragging)
            {
                return;
            }
            m_dragging = false;
            if (!m_dropped && m_onCancelDrag != null)
            {
                m_onCancelDrag();
            }
            m_dropped = false;
        }

        /// <summary>
        /// A source is over this target. The target's handler judges the drop and fills in Allowed.
        /// </summary>
        public void OnDragOver(GameObject dragged)
        {
            if (m_onDropPreview == null || dragged == null)
            {
                return;
            }
            IGetDragDropObject source = FindSource(dragged);
            if (source == null || source.GetDragDropObject() == null || source.GetDragDropObject() == m_dragObject)
            {
                return;
            }
            DropPreviewArgs args = new DropPreviewArgs();
            args.Source = source.GetDragDropObject();
            args.Target = m_dragObject;
            m_onDropPreview(args);
        }

        public void OnDrop(GameObject dragged)
        {
            if (m_onDrop != null && dragged != null && dragged != gameObject)
            {
                m_onDrop(dragged);
            }
        }

        private static IGetDragDropObject FindSource(GameObject dragged)
        {
            xUIDragDropObject source = dragged.GetComponentInChildren<xUIDragDropObject>();
            if (source != null)
            {
                return source;
            }
            return dragged.GetComponentInChildren<xDragDropObjectContentAgent>();
        }
    }
}
