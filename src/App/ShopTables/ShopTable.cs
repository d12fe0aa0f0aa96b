/*
 * Keeps the base id lookup and also groups ShopEntry records by GetFirstValue. base.OnInit wraps
 * each record, and then the loop wraps it again for the groups. As a result, dataById and the
 * group lists hold separate wrappers of the same record.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.ShopTables
{
    public class ShopTable : App.DataTables.DataTable<global::Shops.ShopEntry>
    {

        private Dictionary<int, List<ItemWrappers.ItemRef<global::Shops.ShopEntry>>> groupsByValue;
        protected override ItemRef<global::Shops.ShopEntry> CreateDataItem(global::Shops.ShopEntry item)
        {
            return new ItemWrappers.ItemRef<global::Shops.ShopEntry>(item);
        }
        public override void OnInit(List<global::Shops.ShopEntry> items)
        {
            base.OnInit(items);
            foreach (global::Shops.ShopEntry item in items)
            {
                ItemRef<global::Shops.ShopEntry> dataItem = CreateDataItem(item);
                List<ItemRef<global::Shops.ShopEntry>> group = null;
                if (groupsByValue.TryGetValue(item.GetFirstValue(), out group) == false)
                {
                    group = new List<ItemRef<global::Shops.ShopEntry>>();
                    groupsByValue.Add(item.GetFirstValue(), group);
                }
                // The group lists keep load order for records that share a first value.
                groupsByValue[dataItem.Value.GetFirstValue()].Add(dataItem);
            }
            return;
        }
        public List<ItemRef<global::Shops.ShopEntry>> TryGetGroup(int value)
        {
            List<ItemRef<global::Shops.ShopEntry>> group = null;
            // An unknown value gives null instead of throwing, so callers need a null check.
            if (groupsByValue.TryGetValue(value, out group))
            {
                return group;
            }
            return null;
        }
        public ShopTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            groupsByValue = new Dictionary<int, List<ItemRef<global::Shops.ShopEntry>>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
