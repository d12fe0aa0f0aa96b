/*
 * Wraps each unlock row into the inherited dataById table under its ID, and keeps the incoming
 * list for GetLoadedItems.
 */
using global::App.Net.Unlocks;
using global::App.Collections2;

using System.Collections.Generic;
namespace App.Catalog
{
    public class ItemCollection : App.DataTables.DataTable<FunctionUnlockInfo>
    {
        List<FunctionUnlockInfo> list;

        public override void OnInit(List<FunctionUnlockInfo> items)
        {
            ItemWrappers.ItemRef<FunctionUnlockInfo> value;

            foreach (FunctionUnlockInfo item in items)
            {
                value = this.CreateDataItem(item);
                // If two rows share an ID, the later wrapper overwrites the earlier one.
                dataById[value.ID] = value;
            }

            // This keeps the caller's list itself, not a copy. Before OnInit runs, GetLoadedItems
            // returns the empty list made in the constructor.
            list = items;
        }

        public List<FunctionUnlockInfo> GetLoadedItems()
        {
            return list;
        }

        public ItemCollection() : base()
        {
            list = new List<FunctionUnlockInfo>();
        }
    }
}
