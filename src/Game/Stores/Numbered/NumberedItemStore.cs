/*
 * Reads num from the dataById entry whose key equals the table count minus one, and GetCount
 * returns that value.
 */
using App.Config.Recharge;
using App.DataTables;
using ItemWrappers;
namespace Game.Stores.Numbered
{
    public class NumberedItemStore : DataTable<RechargeOption>
    {
        // This method under the name its callers use.
        public int GetCount()
        {
            return GetLastNum();
        }

        public NumberedItemStore()
        {
        }
        public int GetLastNum()
        {
            // Requires an entry keyed Count - 1; with three entries, for example, it reads key 2.
            return (dataById[dataById.Count - 1] as ItemRef<RechargeOption>).Value.num;
        }
    }
}
