/*
 * Passes Requirement rows to the base and keeps the same list, which GetItems and GetChallenges
 * return without copying.
 */
using System.Collections.Generic;
using App.DataTables;
using Game.Protocol.Conditions;

namespace Game.Stores.Stats
{
    public class StatSetStore : DataTable<Requirement>
    {
        // This method under the name its callers use.
        public List<Requirement> GetChallenges()
        {
            return GetItems();
        }

        /// <summary>
        /// This is the constructor's empty list until an OnInit call replaces it.
        /// </summary>
        private List<Requirement> item;
        public override void OnInit(List<Requirement> items)
        {
            base.OnInit(items);
            item = items;
        }
        public List<Requirement> GetItems()
        {
            return item;
        }
        public StatSetStore()
        {
            item = new List<Requirement>();
        }
    }
}
