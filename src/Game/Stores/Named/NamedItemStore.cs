/*
 * Keeps ItemInfo rows as the loaded list and wraps each one into dataById, with CreateDataItem
 * translating its name. OnInit assigns the list first and does not call base.OnInit.
 */
using System.Collections.Generic;
using App;
using App.DataTables;
using ItemMessages2;
using ItemWrappers;

namespace Game.Stores.Named
{
    public class NamedItemStore : DataTable<ItemInfo>
    {
        private List<ItemInfo> Item;

        public NamedItemStore()
        {
            Item = new List<ItemInfo>();
        }
        public override void OnInit(List<ItemInfo> items)
        {
            Item = items;
            foreach (ItemInfo item in items)
            {
                ItemRef<ItemInfo> data = CreateDataItem(item);
                // An ID already present in dataById is overwritten by the later row.
                dataById[data.ID] = data;
            }
        }
        protected override ItemRef<ItemInfo> CreateDataItem(ItemInfo data)
        {
            ItemRef<ItemInfo> datacontainer = new ItemRef<ItemInfo>(data);
            // The translated name overwrites the name field on the wrapped row.
            datacontainer.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.name, false);
            return datacontainer;
        }

        public List<ItemInfo> GetItems()
        {
            return Item;
        }
    }
}
