/*
 * Uses the base loading and id lookup, and adds GetMaxLevel on top of them.
 */
using System.Collections;
using ItemWrappers;

namespace App.LevelTables
{
    public class LevelTable : App.DataTables.DataTable<RewardRecords.RewardRecord>
    {

        public int GetMaxLevel()
        {
            // Starting at 0 means an empty table, or one whose lv values are all 0 or below,
            // returns 0. For example, lv values 3, 7 and 5 give 7.
            int maxLevel = 0;
            foreach (DictionaryEntry entry in dataById)
            {
                ItemRef<RewardRecords.RewardRecord> dataItem = entry.Value as ItemWrappers.ItemRef<RewardRecords.RewardRecord>;
                if (maxLevel < dataItem.Value.lv)
                {
                    maxLevel = dataItem.Value.lv;
                }
            }
            return maxLevel;
        }
        public LevelTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            return;
        }
    }
}
