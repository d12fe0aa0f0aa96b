using System.Collections.Generic;
using ItemWrappers;

namespace App.ShopTables
{
    /// <summary>
    /// Shop entries indexed by id and grouped by their first value.
    /// </summary>
    public class ShopTable : App.DataTables.DataTable<Shops.ShopEntry>
    {
        // This method under the short name its callers use.
        public List<ItemRef<Shops.ShopEntry>> uwl(int value)
        {
            return TryGetGroup(value);
        }

        private Dictionary<int, List<ItemWrappers.ItemRef<Shops.ShopEntry>>> groupsByValue;
        protected override ItemRef<Shops.ShopEntry> CreateDataItem(Shops.ShopEntry item)
        {
            return new ItemWrappers.ItemRef<Shops.ShopEntry>(item);
        }
        public override void OnInit(List<Shops.ShopEntry> items)
        {
            // Base OnInit fills the id index; the group wrappers are separate objects.
            base.OnInit(items);
            foreach (Shops.ShopEntry item in items)
            {
                ItemRef<Shops.ShopEntry> dataItem = CreateDataItem(item);
                List<ItemRef<Shops.ShopEntry>> group = null;
                if (groupsByValue.TryGetValue(item.GetFirstValue(), out group) == false)
                {
                    group = new List<ItemRef<Shops.ShopEntry>>();
                    groupsByValue.Add(item.GetFirstValue(), group);
                }
                groupsByValue[dataItem.Value.GetFirstValue()].Add(dataItem);
            }
            return;
        }
        /// <summary>
        /// Null rather than an empty list when no entry has this first value.
        /// </summary>
        public List<ItemRef<Shops.ShopEntry>> TryGetGroup(int value)
        {
            List<ItemRef<Shops.ShopEntry>> group = null;
            if (groupsByValue.TryGetValue(value, out group))
            {
                return group;
            }
            return null;
        }
        public ShopTable()
        {
            Bootstrapper.Bootstrap3.atbt();

            groupsByValue = new Dictionary<int, List<ItemRef<Shops.ShopEntry>>>(aps.IntComparer.Default);
            return;
        }
    }
}
