/*
 * Groups PlayerProfile2 rows by GetValue01 after passing them to the base, and returns one group
 * by key. GetByKey returns null for a key with no rows instead of throwing.
 */
using System.Collections.Generic;
using App.DataTables;
using App.Players2;
using global::App.Collections2;

namespace Game.Stores.Keys
{
    public class KeyedItemStore : DataTable<PlayerProfile2>
    {

        /// <summary>
        /// Lists keep input order, and a key appears only when at least one row carries it, so no
        /// stored list is empty.
        /// </summary>
        private Dictionary<int, List<PlayerProfile2>> IdDict;
        public override void OnInit(List<PlayerProfile2> items)
        {
            base.OnInit(items);
            for (int i = 0; i < items.Count; i++)
            {
                if (IdDict.ContainsKey(items[i].GetValue01()))
                {
                    List<PlayerProfile2> itemList = IdDict[items[i].GetValue01()];
                    itemList.Add(items[i]);
                }
                else
                {
                    List<PlayerProfile2> itemList = new List<PlayerProfile2>();
                    itemList.Add(items[i]);
                    IdDict.Add(items[i].GetValue01(), itemList);
                }
            }
        }
        /// <summary>
        /// Returns the stored list, so edits by the caller change the index.
        /// </summary>
        public List<PlayerProfile2> GetByKey(int areaId)
        {
            if(IdDict.ContainsKey(areaId))
            {
                return IdDict[areaId];
            }
            return null;
        }
        
        public KeyedItemStore()
        {
            IdDict = new Dictionary<int, List<PlayerProfile2>>(IntComparer.Default);
        }
    }
}
