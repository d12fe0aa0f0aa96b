using System.Collections.Generic;
using App.DataTables;

namespace Game.Stores.ItemSets
{
    /// <summary>
    /// Keeps the loaded rows as given alongside the base index.
    /// </summary>
    public class ItemSetStore : DataTable<arr.AttributeSet>
    {
        private List<arr.AttributeSet> item;
        public override void OnInit(List<arr.AttributeSet> items)
        {
            base.OnInit(items);
            item = items;
        }
        public List<arr.AttributeSet> GetItems()
        {
            return item;
        }
        public ItemSetStore()
        {
            item = new List<arr.AttributeSet>();
        }
    }
}
