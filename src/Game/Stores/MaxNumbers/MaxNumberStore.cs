/*
 * Returns the largest number field among the wrapped MetricsRecord entries in dataById, and
 * GetCount gives the same value.
 */
using ItemWrappers;
using App.DataTables;
using App.Metrics;

namespace Game.Stores.MaxNumbers
{
    public class MaxNumberStore : DataTable<MetricsRecord>
    {
        // This method under the name its callers use.
        public int GetCount()
        {
            return GetMaxNumber();
        }


        public int GetMaxNumber()
        {
            // An empty table gives -1. Values are compared rather than counted, so numbers 2, 7
            // and 5 give 7 even though there are three rows.
            int MaxId = -1;
            foreach (System.Collections.DictionaryEntry item in dataById)
            {
                ItemRef<MetricsRecord> itemDc = item.Value as ItemRef<MetricsRecord>;
                if (MaxId < itemDc.Value.number)
                {
                    MaxId = itemDc.Value.number;
                }
            }
            return MaxId;
        }
        public MaxNumberStore()
        {
        }
    }
}
