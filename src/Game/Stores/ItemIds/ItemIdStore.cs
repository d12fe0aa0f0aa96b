/*
 * Reads the inherited dataList and returns each row's itemId in list order, keeping duplicates.
 */
using App.DataTables;
using Game.Protocol.Inventory;
using System.Collections.Generic;

namespace Game.Stores.ItemIds
{
    public class ItemIdStore : DataTable<ItemStack>
    {
        public List<int> GetItemIds()
        {
            // A new list is built on each call, and it is empty when dataList has no rows.
            List<int> LevelIdList = new List<int>();
            for (int i = 0; i < dataList.Count; i++)
            {
                LevelIdList.Add(dataList[i].itemId);
            }
            return LevelIdList;
        }
        public ItemIdStore()
        {
        }
        
    }
}
