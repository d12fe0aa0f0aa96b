using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Sits on an ItemsControl's container object so that the item behaviours below it can find
    /// their control.
    /// </summary>
    internal class UIItemsControl : MonoBehaviour
    {
        public App.Items2.ItemsControl m_itemsControl;
    }
}
