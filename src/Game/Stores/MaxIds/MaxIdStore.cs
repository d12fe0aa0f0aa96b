/*
 * Scans every wrapped IdAmountData in dataById and returns the largest id.
 */
using ItemWrappers;
using App.DataTables;
using Messages.Rewards;

namespace Game.Stores.MaxIds
{
    public class MaxIdStore : DataTable<IdAmountData>
    {

        public int GetMaxId()
        {
            // Starting at -1 makes an empty table return -1; ids 3, 9 and 4 return 9.
            int MaxId = -1;
            foreach (System.Collections.DictionaryEntry item in dataById)
            {
                ItemRef<IdAmountData> itemDc = item.Value as ItemRef<IdAmountData>;
                if (MaxId < itemDc.Value.id)
                {
                    MaxId = itemDc.Value.id;
                }
            }
            return MaxId;
        }
        public MaxIdStore()
        {
        }
    }
}
