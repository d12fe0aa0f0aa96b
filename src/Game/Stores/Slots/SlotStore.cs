/*
 * Wraps ConditionRecord rows with CreateDataItem into dataById and keeps the loaded list, which
 * GetItems and GetItemArray return. OnInit does not call base.OnInit.
 */
using System.Collections.Generic;
using App.Conditions;
using App.DataTables;
using ItemWrappers;

namespace Game.Stores.Slots
{
    public class SlotStore : DataTable<ConditionRecord>
    {
        // This method under the name its callers use.
        public List<ConditionRecord> GetItemArray()
        {
            return GetItems();
        }

        private List<ConditionRecord> m_item;
        public override void OnInit(List<ConditionRecord> items)
        {
            ItemRef<ConditionRecord> data;
            foreach (ConditionRecord item in items)
            {
                data = CreateDataItem(item);
                // A later row whose wrapper has the same ID overwrites the earlier dataById entry,
                // while m_item keeps both rows.
                dataById[data.ID] = data;
            }
            m_item = items;
        }
        public List<ConditionRecord> GetItems()
        {
            return m_item;
        }

        public SlotStore()
        {
            m_item = new List<ConditionRecord>();
        }
    }
}
