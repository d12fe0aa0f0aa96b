/*
 * Wraps GameFunction rows into dataById and keeps the loaded list, which GetItems and
 * GetAllFunctions return as is. OnInit does not call base.OnInit.
 */
using System.Collections.Generic;
using App.DataTables;
using App.GameFunctions;
using ItemWrappers;

namespace Game.Stores.RecordList
{
    public class RecordListStore : DataTable<GameFunction>
    {
        // This method under the name its callers use.
        public List<GameFunction> GetAllFunctions()
        {
            return GetItems();
        }

        private List<GameFunction> item;
        public override void OnInit(List<GameFunction> items)
        {
            ItemRef<GameFunction> data;
            foreach (GameFunction item in items)
            {
                data = CreateDataItem(item);
                // A later row whose wrapper has the same ID overwrites the earlier entry, while
                // the list keeps both rows.
                dataById[data.ID] = data;
            }
            // The this prefix is needed because the loop variable shadows the field.
            this.item = items;
        }
        public List<GameFunction> GetItems()
        {
            return item;
        }

        public RecordListStore()
        {
            item = new List<GameFunction>();
        }
    }
}
