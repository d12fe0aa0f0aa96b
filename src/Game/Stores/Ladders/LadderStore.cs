/*
 * Wraps ItemRecord rows into dataById and keeps the loaded list, from which it reads the last
 * row's number. GetMaxLvToUnlock returns that same value.
 */
using System.Collections.Generic;
using App.DataTables;
using App.Items7;
using ItemWrappers;
namespace Game.Stores.Ladders
{
    public class LadderStore : DataTable<ItemRecord>
    {
        private List<ItemRecord> m_item;
        public override void OnInit(List<ItemRecord> items)
        {
            ItemRef<ItemRecord> data;
            foreach (ItemRecord item in items)
            {
                data = CreateDataItem(item);
                dataById[data.ID] = data;
            }
            m_item = items;
        }
        public int GetLastNumber()
        {
            // Reads the last row in load order, not the largest number; rows numbered 1, 5 and 3
            // give 3. An empty table throws ArgumentOutOfRangeException.
            return m_item[m_item.Count - 1].number;
        }
        public int GetMaxLvToUnlock()
        {
            return GetLastNumber();
        }
        public LadderStore()
        {
            m_item = new List<ItemRecord>();
        }
    }
}
