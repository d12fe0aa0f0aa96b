using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Sits on a collider inside a DragDropObject: touches on it act as touches on the
    /// DragDropObject's own xUIDragDropObject, and a drop that lands on it resolves to that
    /// DragDropObject.
    /// </summary>
    public class xDragDropObjectContentAgent : MonoBehaviour, IGetDragDropObject
    {
        public DragDrop.DragDropObject GetDragDropObject()
        {
            xUIDragDropObject owner = Owner();
            return owner != null ? owner.GetDragDropObject() : null;
        }

        private xUIDragDropObject Owner()
        {
            return NGUITools.FindInParents<xUIDragDropObject>(gameObject);
        }

        private void OnDragStart()
        {
            xUIDragDropObject owner = Owner();
            if (owner != null)
            {
                owner.OnDragStart();
            }
        }

        private void OnDrag(Vector2 delta)
        {
            xUIDragDropObject owner = Owner();
            if (owner != null)
            {
                owner.OnDrag(delta);
            }
        }

        private void OnDragEnd()
        {
            xUIDragDropObject owner = Owner();
            if (owner != null)
            {
                owner.OnDragEnd();
            }
        }

        private void OnDragOver(GameObject dragged)
        {
            xUIDragDropObject owner = Owner();
            if (owner != null)
            {
                owner.OnDragOver(dragged);
            }
        }

        private void OnDrop(GameObject dragged)
        {
            xUIDragDropObject owner = Owner();
            if (owner != null)
            {
                owner.OnDrop(dragged);
            }
        }
    }
}
