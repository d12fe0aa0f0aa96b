/*
 * Groups CombatStats rows by GetStat01 after passing them to the base, then filters a group by
 * GetStat02. GetByKey returns null for an unknown key. GetByKeyAndSubtype turns that same case
 * into an empty list, so its callers never receive null.
 */
using System.Collections.Generic;
using App.DataTables;
using App.Stats4;
using global::App.Collections2;

namespace Game.Stores.Subtypes
{
    public class SubtypeItemStore : DataTable<CombatStats>
    {

        /// <summary>
        /// Maps each GetStat01 value to its rows in input order. A key exists only when a row
        /// carries it, so no stored list is empty.
        /// </summary>
        private Dictionary<int, List<CombatStats>> AreaIdDict;
        public override void OnInit(List<CombatStats> items)
        {
            base.OnInit(items);
            for (int i = 0; i < items.Count; i++)
            {
                if (AreaIdDict.ContainsKey(items[i].GetStat01()))
                {
                    List<CombatStats> itemList = AreaIdDict[items[i].GetStat01()];
                    itemList.Add(items[i]);
                }
                else
                {
                    List<CombatStats> itemList = new List<CombatStats>();
                    itemList.Add(items[i]);
                    AreaIdDict.Add(items[i].GetStat01(), itemList);
                }
            }
        }
        public List<CombatStats> GetByKey(int areaId)
        {
            if(AreaIdDict.ContainsKey(areaId))
            {
                // Returns the stored list itself, so edits by the caller change the index.
                return AreaIdDict[areaId];
            }
            return null;
        }
        public List<CombatStats> GetByKeyAndSubtype(int areaId,int type)
        {
            // A new list is built on each call. For example, a group with GetStat02 values 1, 2
            // and 1 filtered by type 1 returns the first and third rows in that order.
            List<CombatStats> itemList = new List<CombatStats>();
            List<CombatStats> areaList = GetByKey(areaId);
            // An unknown areaId gives an empty result here rather than the null that GetByKey
            // returns.
            if (areaList == null)
            {
                return itemList;
            }
            foreach (CombatStats item in areaList)
            {
                if(item.GetStat02() == type)
                {
                    itemList.Add(item);
                }
            }
            return itemList;
        }
        public SubtypeItemStore()
        {
            AreaIdDict = new Dictionary<int, List<CombatStats>>(IntComparer.Default);
        }
    }
}
