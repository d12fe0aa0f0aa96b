/*
 * Loads PlayerRecord rows, translating each name in place, and returns them in a ranked order.
 * Type-3 rows come first, then type-2 rows, and each group is sorted by rising score. OnInit
 * stores the list without calling base.OnInit. CreateDataItem also translates the name of each row
 * it wraps. Rows of any other type are skipped by GetSortedItems.
 */
using ItemWrappers;
using App;
using App.DataTables;
using Game.Players2;
using System;
using System.Collections.Generic;

namespace Game.Stores.ScoredTraits
{
    public class ScoredTraitStore : DataTable<PlayerRecord>
    {
        // This method under the name its callers use.
        public List<PlayerRecord> GetAll()
        {
            return GetSortedItems();
        }

        private List<PlayerRecord> m_item;
        public override void OnInit(List<PlayerRecord> items)
        {
            foreach (PlayerRecord item in items)
            {
                // The translated name replaces the name stored in each row of the caller's list.
                item.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(item.name, false);
            }
            m_item = items;
        }
        public List<PlayerRecord> GetSortedItems()
        {
            // Both groups are rebuilt per call, leaving m_item in load order.
            List<PlayerRecord> rankItem = new List<PlayerRecord>();
            List<PlayerRecord> noRankItem = new List<PlayerRecord>();
            for (int i = 0; i < m_item.Count; i++)
            {
                if (m_item[i].type == 3)
                {
                    rankItem.Add(m_item[i]);
                }
                else if (m_item[i].type == 2)
                {
                    noRankItem.Add(m_item[i]);
                }
            }
            // Each group is sorted on its own before the type-2 rows are appended. For example,
            // type-3 scores 15 and 3 with a type-2 score of 1 give 3, 15, 1.
            rankItem.Sort(reverseSort);
            noRankItem.Sort(reverseSort);
            rankItem.AddRange(noRankItem);
            return rankItem;
        }
        private int reverseSort(PlayerRecord a, PlayerRecord b)
        {
            // Despite the name reverseSort, this orders by ascending score; rows with equal scores
            // are compared by hash code.
            if (a.score > b.score)
                return 1;
            if (a.score < b.score)
                return -1;
            return a.GetHashCode() - b.GetHashCode();
        }
        protected override ItemRef<PlayerRecord> CreateDataItem(PlayerRecord data)
        {
            ItemRef<PlayerRecord> datacontainer = new ItemRef<PlayerRecord>(data);
            // The wrapped row's name is overwritten with its translation.
            datacontainer.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.name, false);
            return datacontainer;
        }

        public ScoredTraitStore()
        {
            m_item = new List<PlayerRecord>();
        }
    }
}
