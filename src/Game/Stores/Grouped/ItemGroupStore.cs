/*
 * Groups wrapped RankedEntry rows by their id, so one id can map to several rows. OnInit wraps
 * each row with CreateDataItem and appends the wrapper to the list for that id. It neither calls
 * base.OnInit nor fills dataById, so GetItemsById and GetItemsByGroup read only m_dict.
 */
using System.Collections.Generic;
using App.DataTables;
using App.Net.Pairs;
using global::App.Collections2;
using ItemWrappers;

namespace Game.Stores.Grouped
{
    public class ItemGroupStore : DataTable<RankedEntry>
    {
        // This method under the name its callers use.
        public List<ItemRef<RankedEntry>> GetItemsByGroup(int id)
        {
            return GetItemsById(id);
        }


        /// <summary>
        /// Maps an id to the wrappers of every row that carries it, listed in input order.
        /// </summary>
        private Dictionary<int, List<ItemRef<RankedEntry>>> m_dict;
        private List<int> m_ranks;
        public ItemGroupStore()
        {
            m_dict = new Dictionary<int, List<ItemRef<RankedEntry>>>(IntComparer.Default);
            m_ranks = new List<int>();
        }
        public override void OnInit(List<RankedEntry> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                ItemRef<RankedEntry> datacontainer = CreateDataItem(items[i]);
                List<ItemRef<RankedEntry>> itemList = null;
                // The first time an id appears, an empty list is created and registered, so rows
                // that share an id all end up in one list.
                if (!m_dict.TryGetValue(items[i].id, out itemList))
                {
                    itemList = new List<ItemRef<RankedEntry>>();
                    m_dict.Add(items[i].id, itemList);
                }
                m_dict[datacontainer.Value.id].Add(datacontainer);
            }
        }

        protected override ItemRef<RankedEntry> CreateDataItem(RankedEntry data)
        {
            // The wrapper holds the row as given, with no translation or other change.
            return new ItemRef<RankedEntry>(data);
        }

        public List<ItemRef<RankedEntry>> GetItemsById(int id)
        {
            // Throws KeyNotFoundException when no row has that id. The stored list itself is
            // returned, so changing it changes the index.
            return m_dict[id];
        }



    }
}
