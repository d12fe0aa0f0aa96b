/*
 * Indexes BattleRecord rows by their lv field and answers lookups by battle id. OnInit passes the
 * rows to the base and then appends each row to the list for its lv in m_battleDict, keeping input
 * order within each list. FindActiveByBattle scans that index. GetByBattle instead scans the
 * inherited dataById entries.
 */
using System.Collections.Generic;
using App.DataTables;
using global::App.Collections2;
using GameData.Battle;
using ItemWrappers;

namespace Game.Stores.Battles
{
    public class BattleStore : DataTable<BattleRecord>
    {

        /// <summary>
        /// Maps an lv value to the rows at that lv. It is built with IntComparer.Default and filled
        /// only by OnInit.
        /// </summary>
        private Dictionary<int, List<BattleRecord>> m_battleDict;
        public override void OnInit(List<BattleRecord> items)
        {
            base.OnInit(items);
            for (int i = 0; i < items.Count; i++)
            {
                // The first row at a given lv creates that lv's list, and every later row at the
                // same lv is appended to it.
                if (m_battleDict.ContainsKey(items[i].lv))
                {
                    List<BattleRecord> itemList = m_battleDict[items[i].lv];
                    itemList.Add(items[i]);
                }
                else
                {
                    List<BattleRecord> itemList = new List<BattleRecord>();
                    itemList.Add(items[i]);
                    m_battleDict.Add(items[i].lv, itemList);
                }
            }
        }

        /// <summary>
        /// Returns the first row whose battleId matches and whose GetTurns() is 1, visiting the
        /// rows in dictionary enumeration order. It returns null when no row matches.
        /// </summary>
        public BattleRecord FindActiveByBattle(int battleId)
        {
            foreach (var item in m_battleDict)
            {
                List<BattleRecord> list = item.Value;
                foreach (var data in list)
                {
                    if (data.battleId == battleId && data.GetTurns() == 1)
                    {
                        return data;
                    }
                }
            }
            return null;
        }
       
        public List<BattleRecord> GetByBattle(int battleId)
        {
            List<BattleRecord> itemList = new List<BattleRecord>();
            // dataById enumerates as DictionaryEntry pairs, so each value is cast back to
            // ItemRef<BattleRecord>. The result follows that enumeration order, and an empty list
            // means no row matched.
            foreach (System.Collections.DictionaryEntry item in dataById)
            {
                ItemRef<BattleRecord> itemDc = item.Value as ItemRef<BattleRecord>;
                if (itemDc.Value.battleId == battleId)
                {
                    itemList.Add(itemDc.Value);
                }
            }
            return itemList;
        }
        public BattleStore()
        {
            m_battleDict = new Dictionary<int, List<BattleRecord>>(IntComparer.Default);
        }
    }
}
