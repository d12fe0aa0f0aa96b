/*
 * Groups ItemRecord rows into lists keyed by lv. It returns one level's list or the number of
 * distinct levels. OnInit fills only m_dict and does not pass the rows to the base.
 */
using System.Collections.Generic;
using App.DataTables;
using global::App.Collections2;
using ItemMessages;

namespace Game.Stores.EntryTypes
{
    public class EntryTypeStore : DataTable<ItemRecord>
    {

        private Dictionary<int, List<ItemRecord>> m_dict;

        public EntryTypeStore()
        {
            m_dict = new Dictionary<int, List<ItemRecord>>(IntComparer.Default);
        }

        public override void OnInit(List<ItemRecord> items)
        {
            // Rows are appended in input order, and a level gets a list only when at least one row
            // carries it.
            foreach (var item in items)
            {
                if (m_dict.ContainsKey(item.lv))
                {
                    var list = m_dict[item.lv];
                    list.Add(item);
                }
                else
                {
                    var itemList = new List<ItemRecord>();
                    itemList.Add(item);
                    m_dict.Add(item.lv, itemList);
                }
            }
        }
        public List<ItemRecord> GetEntries(int lv)
        {
            // The indexer throws KeyNotFoundException for a level with no rows, so callers must
            // pass a level present in the data.
            return m_dict[lv];
        }
        public int GetTypeCount()
        {
            // Counts distinct lv values, not rows; for example, rows at lv 1, 1 and 3 give 2.
            return m_dict.Count;
        }
    }
}
