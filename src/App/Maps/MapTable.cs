/*
 * Groups ItemConfig records by GetStat2 and answers lookups within a group: the whole group, the
 * members whose GetStat3 equals a value, or one member by id. OnInit must run before any lookup,
 * since it fills itemsByGroup and also stores each record in the base table's dataById under its
 * ItemRef ID. The Get... wrappers at the top only forward to GetGroup, GetMatching and FindItem.
 */
using System.Collections.Generic;
using App.Config.Items;
using App.DataTables;
using ItemWrappers;

namespace App.Maps
{
    public class MapTable : DataTable<ItemConfig>
    {

        /// <summary>
        /// Keyed by a record's GetStat2; each list keeps its records in the order OnInit received
        /// them.
        /// </summary>
        private Dictionary<int, List<ItemRef<ItemConfig>>> itemsByGroup;

        // The talent table's lookups under the names the talent panel uses: a group is one
        // profession's talents.
        public List<ItemRef<ItemConfig>> GetByProfession(int groupId)
        {
            return GetGroup(groupId);
        }

        public List<ItemRef<ItemConfig>> GetByProfessionAndType(int groupId, int value)
        {
            return GetMatching(groupId, value);
        }

        public List<ItemRef<ItemConfig>> GetItemsByClass(int groupId)
        {
            return GetGroup(groupId);
        }

        public ItemConfig GetTalent(int groupId, int id)
        {
            return FindItem(groupId, id);
        }

        public MapTable()
        {
            itemsByGroup = new Dictionary<int, List<ItemRef<ItemConfig>>>(global::App.Collections2.IntComparer.Default);
        }

        public override void OnInit(List<ItemConfig> items)
        {
            foreach (ItemConfig current in items)
            {
                ItemRef<ItemConfig> dataItem = CreateDataItem(current);
                List<ItemRef<ItemConfig>> list = null;
                if (!itemsByGroup.TryGetValue(current.GetStat2(), out list))
                {
                    list = new List<ItemRef<ItemConfig>>();
                    itemsByGroup.Add(current.GetStat2(), list);
                }
                itemsByGroup[dataItem.Value.GetStat2()].Add(dataItem);
            }
            // A second pass wraps every record again, so dataById holds ItemRef objects separate
            // from the ones in the group lists, though both are built from the same records.
            foreach (ItemConfig current2 in items)
            {
                ItemRef<ItemConfig> dataItem2 = CreateDataItem(current2);
                dataById[dataItem2.ID] = dataItem2;
            }
        }

        protected override ItemRef<ItemConfig> CreateDataItem(ItemConfig refItem)
        {
            return new ItemRef<ItemConfig>(refItem);
        }

        public List<ItemRef<ItemConfig>> GetMatching(int groupId, int value)
        {
            // The indexer throws KeyNotFoundException for a group OnInit never saw; GetGroup
            // behaves the same, while FindItem returns null instead.
            List<ItemRef<ItemConfig>> list = itemsByGroup[groupId];
            List<ItemRef<ItemConfig>> list2 = new List<ItemRef<ItemConfig>>();
            // Example: a group whose records have GetStat3 of 1, 2, 1 and a value of 1 returns the
            // first and third, in group order, as a new list.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Value.GetStat3() == value)
                {
                    list2.Add(list[i]);
                }
            }
            return list2;
        }

        public List<ItemRef<ItemConfig>> GetGroup(int groupId)
        {
            return itemsByGroup[groupId];
        }

        public ItemConfig FindItem(int groupId, int id)
        {
            List<ItemRef<ItemConfig>> list = new List<ItemRef<ItemConfig>>();
            ItemConfig result;
            if (itemsByGroup.TryGetValue(groupId, out list))
            {
                foreach (ItemRef<ItemConfig> entry in list)
                {
                    if (entry.Value.id == id)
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
