using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Sits on the root object of one item of an ItemsControl. A click on the item (or on a
    /// collider inside it, through UIItemsControlContent) selects the item's data, unless the
    /// item's data has an attached CanSelect value of false.
    /// </summary>
    public class UIItemsControlItem : MonoBehaviour
    {
        public Widgets.GuiElement m_ui;

        private void OnClick()
        {
            Select();
        }

        public void Select()
        {
            if (m_ui == null)
            {
                return;
            }
            UIItemsControl owner = NGUITools.FindInParents<UIItemsControl>(gameObject);
            if (owner == null || owner.m_itemsControl == null)
            {
                return;
            }
            // The lists set CanSelect on the item's data (ItemsControl.SetCanSelect(data, false) for empty cells).
            Dependency.ViewModelBase data = m_ui.DataContext as Dependency.ViewModelBase;
            object canSelect = data == null ? null : data.GetAttachedValue(App.Items2.ItemsControl.CanSelectProperty, typeof(App.Items2.ItemsControl));
            if (canSelect is bool && !(bool)canSelect)
            {
                return;
            }
            owner.m_itemsControl.SelectedItem = m_ui.DataContext;
        }

        /// <summary>
        /// Called after the panel placed the item. Left empty: nothing in the code says what the
        /// item does after a layout pass, and its widgets follow their transforms.
        /// </summary>
        public void OnArrange()
        {
        }
    }
}
