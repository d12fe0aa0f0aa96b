/*
 * Wraps ConditionInfo rows with the inherited CreateDataItem, stores each wrapper in dataById, and
 * keeps the loaded list for GetItems and GetConditionInfoList. OnInit does not call base.OnInit,
 * so the loop here is the only per-row work.
 */
using System.Collections.Generic;
using App.DataTables;
using GameData.Condition;
using ItemWrappers;

namespace Game.Stores.EntryList
{
    public class EntryListStore : DataTable<ConditionInfo>
    {
        // This method under the name its callers use.
        public List<ConditionInfo> GetConditionInfoList()
        {
            return GetItems();
        }

        private List<ConditionInfo> m_item;
        public override void OnInit(List<ConditionInfo> items)
        {
            ItemRef<ConditionInfo> data;
            foreach (ConditionInfo item in items)
            {
                data = CreateDataItem(item);
                // A later row whose wrapper has the same ID replaces the earlier one in dataById,
                // while m_item still holds both rows.
                dataById[data.ID] = data;
            }
            m_item = items;
        }
        public List<ConditionInfo> GetItems()
        {
            return m_item;
        }

        public EntryListStore()
        {
            m_item = new List<ConditionInfo>();
        }
    }
}
