/*
 * Passes AttributeSet rows to the base and keeps the same list, which GetItems and GetRankRewards
 * return without copying.
 */
using System.Collections.Generic;
using App.DataTables;

namespace Game.Stores.ItemSets
{
    public class ItemSetStore : DataTable<global::Game.Protocol.Attributes.AttributeSet>
    {
        // This method under the name its callers use.
        public List<global::Game.Protocol.Attributes.AttributeSet> GetRankRewards()
        {
            return GetItems();
        }

        /// <summary>
        /// Each OnInit call replaces this list rather than appending to it; before the first call
        /// it is the constructor's empty list.
        /// </summary>
        private List<global::Game.Protocol.Attributes.AttributeSet> item;
        public override void OnInit(List<global::Game.Protocol.Attributes.AttributeSet> items)
        {
            base.OnInit(items);
            item = items;
        }
        public List<global::Game.Protocol.Attributes.AttributeSet> GetItems()
        {
            return item;
        }
        public ItemSetStore()
        {
            item = new List<global::Game.Protocol.Attributes.AttributeSet>();
        }
    }
}
