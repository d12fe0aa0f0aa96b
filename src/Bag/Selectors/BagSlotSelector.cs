using System;
using Bag.Items;

namespace Bag.Selectors
{
    [global::Annotations.RegisteredNameAttribute("BagSelector")]
    internal class BagSlotSelector : global::Login.Templates.TemplateSelectorBase
    {
        /// <summary>
        /// Picks a cell template: "selected" when the item is the control's current selection, then
        /// "empty" for placeholders, otherwise "normal".
        /// </summary>
        public override global::App.Templates.DataTemplate SelectTemplate(object item, global::Dependency.ViewModelBase dataContext)
        {
            // The dataContext is taken to be the ItemsControl that owns the cells; if it is not
            // one, list is null and no item counts as selected.
            var list = (object)dataContext as global::App.Items2.ItemsControl;
            var selectedItem = list?.SelectedItem;

            if (list != null && System.Object.ReferenceEquals(item,selectedItem))
            {
                return FindTemplate("selected");
            }

            var itemData = item as BagSlotItem;
            if (itemData != null)
            {
                if (itemData.Item == null)
                    return FindTemplate("empty");
            }
            return FindTemplate("normal");
        }
    }
}
