/*
 * Passes FunctionInfo rows to the base, translates each row's FunctionName and Description, and
 * splits the rows by Category. Category 0 goes to a primary list and category 1 to a secondary
 * list. Rows of any other category go into neither list. Each list is then sorted by ascending
 * GetRequiredLevel. GetPrimaryItems and GetSecondaryItems return the stored lists without copying.
 */
using App;
using App.Config.Functions;
using App.DataTables;
using System;
using System.Collections.Generic;




namespace Game.Stores.Ranked
{
    public class RankedItemStore : DataTable<FunctionInfo>
    {

        /// <summary>
        /// Holds the category 0 rows, in required-level order once OnInit finishes.
        /// </summary>
        private List<FunctionInfo> m_mainDataLst;
        /// <summary>
        /// Holds the category 1 rows, kept in the same order.
        /// </summary>
        private List<FunctionInfo> m_branchDataLst;
        public RankedItemStore()
		{
            m_mainDataLst = new List<FunctionInfo>();
            m_branchDataLst = new List<FunctionInfo>();
		}

        public override void OnInit(List<FunctionInfo> items)
        {
            base.OnInit(items);

            FunctionInfo data;
            foreach (FunctionInfo item in items)
            {
                // dRunNameLanReplace writes into the row and returns it, so data is the same row
                // that was passed in.
                data = dRunNameLanReplace(item);
                if (data.Category == 0)
                {
                    m_mainDataLst.Add(data);
                }
                else if (data.Category == 1)
                {
                    m_branchDataLst.Add(data);
                }
            }
            // Sorting happens after the whole split. For example, required levels 5, 1 and 3 come
            // out as 1, 3, 5, and equal levels are compared by hash code.
            m_mainDataLst.Sort(CompareByRequiredLevel);
            m_branchDataLst.Sort(CompareByRequiredLevel);
        }
        private int CompareByRequiredLevel(FunctionInfo a, FunctionInfo b)
        {
            if (a.GetRequiredLevel() < b.GetRequiredLevel())
            {
                return -1;
            }
            else if (a.GetRequiredLevel() > b.GetRequiredLevel())
            {
                return 1;
            }
            return a.GetHashCode() - b.GetHashCode();
        }
        
        private FunctionInfo dRunNameLanReplace(FunctionInfo data)
        {
            // Both fields are overwritten on the row itself.
            data.FunctionName = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(data.FunctionName, false);
            data.Description = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(data.Description, false);
            return data;
        }
        

        public List<FunctionInfo> GetPrimaryItems()
        {
            return m_mainDataLst;
        }
        public List<FunctionInfo> GetSecondaryItems()
        {
            return m_branchDataLst;
        }

    }
}
