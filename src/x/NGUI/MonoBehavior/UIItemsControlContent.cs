using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Marks a collider inside an item of an ItemsControl: a click on it also selects the item it
    /// belongs to.
    /// </summary>
    public class UIItemsControlContent : MonoBehaviour
    {
        private void OnClick()
        {
            if (transform.parent == null)
            {
                return;
            }
            UIItemsControlItem item = NGUITools.FindInParents<UIItemsControlItem>(transform.parent.gameObject);
            if (item != null)
            {
                item.Select();
            }
        }
    }
}
