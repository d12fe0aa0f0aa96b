/*
 * Passes RewardEntry rows to the base and keeps the same list, which GetItems and GetCountRewards
 * return without copying.
 */
using System.Collections.Generic;
using App.DataTables;
using Game.Protocol.Rewards;
namespace Game.Stores.Records
{
    public class RecordSetStore : DataTable<RewardEntry>
    {
        // This method under the name its callers use.
        public List<RewardEntry> GetCountRewards()
        {
            return GetItems();
        }

        /// <summary>
        /// This is the constructor's empty list until OnInit replaces it.
        /// </summary>
        private List<RewardEntry> item;
        public override void OnInit(List<RewardEntry> items)
        {
            base.OnInit(items);
            item = items;
        }
        public List<RewardEntry> GetItems()
        {
            return item;
        }
        public RecordSetStore()
        {
            item = new List<RewardEntry>();
        }
    }
}
