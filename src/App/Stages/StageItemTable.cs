/*
 * Groups ItemRecord records by GetValue1 and also keeps the full list handed to OnInit. GetGroup
 * returns a whole group, FindItem searches one group for an itemId, and GetAllItems2 returns the
 * kept list; the wrappers above them only forward under other names. OnInit must run first, or
 * every group lookup sees an empty dictionary.
 */
using System.Collections.Generic;
using App.DataTables;
using Game.Items2;
using ItemWrappers;

namespace App.Stages
{
    public class StageItemTable : DataTable<ItemRecord>
    {
        // This method under the name its callers use.
        public List<ItemRecord> GetAll()
        {
            return GetAllItems2();
        }

        // These methods under the names their callers use.
        public List<ItemRef<ItemRecord>> FindItemIsShowInBag(int groupId)
        {
            return GetGroup(groupId);
        }

        public ItemRecord QueryPayType(int itemId, int groupId)
        {
            return FindItem(itemId, groupId);
        }

        private Dictionary<int, List<ItemRef<ItemRecord>>> itemsByGroup;

        private List<ItemRecord> allItems;

        public StageItemTable()
        {
            itemsByGroup = new Dictionary<int, List<ItemRef<ItemRecord>>>(global::App.Collections2.IntComparer.Default);
            allItems = new List<ItemRecord>();
        }

        protected override ItemRef<ItemRecord> CreateDataItem(ItemRecord refItem)
        {
            return new ItemRef<ItemRecord>(refItem);
        }

        public override void OnInit(List<ItemRecord> items)
        {
            foreach (ItemRecord current in items)
            {
                ItemRef<ItemRecord> dataItem = CreateDataItem(current);
                List<ItemRef<ItemRecord>> list = null;
                if (!itemsByGroup.TryGetValue(current.GetValue1(), out list))
                {
                    list = new List<ItemRef<ItemRecord>>();
                    itemsByGroup.Add(current.GetValue1(), list);
                }
                itemsByGroup[dataItem.Value.GetValue1()].Add(dataItem);
            }
            // Stores the caller's list itself rather than a copy, so later changes to that list
            // show through GetAllItems2 and GetAll.
            allItems = items;
        }

        public List<ItemRef<ItemRecord>> GetGroup(int groupId)
        {
            // Throws KeyNotFoundException when no record had this GetValue1.
            return itemsByGroup[groupId];
        }

        public List<ItemRecord> GetAllItems2()
        {
            return allItems;
        }

        /// <summary>
        /// Takes itemId first and groupId second, the reverse of the group-first order in
        /// MapTable.FindItem; it returns null when the group is missing or holds no record with
        /// that itemId.
        /// </summary>
        public ItemRecord FindItem(int itemId, int groupId)
        {
            List<ItemRef<ItemRecord>> group = new List<ItemRef<ItemRecord>>();
            ItemRecord result;
            if (itemsByGroup.TryGetValue(groupId, out group))
            {
                foreach (ItemRef<ItemRecord> entry in group)
                {
                    if (entry.Value.itemId == itemId)
                    {
                        result = entry.Value;
                        return result;
                    }
                }
            }
            result = null;
            return result;
        }
    }
}
