/*
 * Translates ScoreRecord names as rows are loaded, then returns type-3 rows followed by type-2
 * rows, each group sorted by ascending score. OnInit keeps the list and does not call base.OnInit.
 * CreateDataItem translates the same name field for wrapped rows. Rows of any other type are left
 * out of GetSortedItems.
 */
using ItemWrappers;
using App;
using App.DataTables;
using Game.Scores;
using System;
using System.Collections.Generic;


namespace Game.Stores.Scored
{
    public class ScoredItemStore : DataTable<ScoreRecord>
    {
        // This method under the name its callers use.
        public List<ScoreRecord> GetAll()
        {
            return GetSortedItems();
        }

        private List<ScoreRecord> m_itm;
        public override void OnInit(List<ScoreRecord> items)
        {
            foreach (ScoreRecord item in items)
            {
                // The translation is written into each row of the caller's list.
                item.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(item.name, false);
            }
            m_itm = items;
        }
        public List<ScoreRecord> GetSortedItems()
        {
            // Both groups are rebuilt on every call, so the order of m_itm itself never changes.
            List<ScoreRecord> rankItem = new List<ScoreRecord>();
            List<ScoreRecord> noRankItem = new List<ScoreRecord>();
            for (int i = 0; i < m_itm.Count; i++)
            {
                if (m_itm[i].type == 3)
                {
                    rankItem.Add(m_itm[i]);
                }else if (m_itm[i].type == 2)
                {
                    noRankItem.Add(m_itm[i]);
                }
            }
            // Each group is sorted before they are joined. For example, type-3 scores 40 and 10
            // plus a type-2 score of 5 come out as 10, 40, 5.
            rankItem.Sort(ResotrScroreSort);
            noRankItem.Sort(ResotrScroreSort);
            rankItem.AddRange(noRankItem);
            return rankItem;
        }
        private int ResotrScroreSort(ScoreRecord a, ScoreRecord b)
        {
            // Orders by ascending score; equal scores are compared by hash code.
            if (a.score > b.score)
                return 1;
            if (a.score < b.score)
                return -1;
            return a.GetHashCode() - b.GetHashCode();
        }
        protected override ItemRef<ScoreRecord> CreateDataItem(ScoreRecord data)
        {
            ItemRef<ScoreRecord> datacontainer = new ItemRef<ScoreRecord>(data);
            // The translated name overwrites the name field on the wrapped row.
            datacontainer.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.name, false);
            return datacontainer;
        }

        public ScoredItemStore()
        {
            m_itm = new List<ScoreRecord>();
        }
    }
}
