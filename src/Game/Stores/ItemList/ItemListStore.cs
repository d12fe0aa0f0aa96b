/*
 * Wraps each ConditionData row with CreateDataItem into dataById and keeps the loaded list, which
 * GetItems and GetConditionDataList return. OnInit does not call base.OnInit.
 */
using System.Collections.Generic;
using App.DataTables;
using Data.Conditions;
using ItemWrappers;

namespace Game.Stores.ItemList
{
    public class ItemListStore : DataTable<ConditionData>
    {
        // This method under the name its callers use.
        public List<ConditionData> GetConditionDataList()
        {
            return GetItems();
        }

        private List<ConditionData> item;
        public override void OnInit(List<ConditionData> items)
        {
            ItemRef<ConditionData> data;
            foreach (ConditionData item in items)
            {
                data = CreateDataItem(item);
                // A later row whose wrapper has the same ID overwrites the earlier dataById entry,
                // while the kept list still holds both rows.
                dataById[data.ID] = data;
            }
            // The this prefix is needed because the loop variable shadows the field.
            this.item = items;
        }
        
        public List<ConditionData> GetItems()
        {
            return item;
        }

        public ItemListStore()
        {
            item = new List<ConditionData>();
        }
    }
}
