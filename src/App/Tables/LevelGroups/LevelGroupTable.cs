/*
 * Groups Milestone records by level and records the distinct levels in the order their runs
 * appear, so a caller can walk the levels and fetch each group. OnInit builds both collections,
 * translating each Description through CreateDataItem; GetByLevel and GetLevels read them, and the
 * two wrappers at the top forward to them.
 */
using System.Collections.Generic;
using App.Config.Milestones;
using App.DataTables;
using ItemWrappers;

namespace App.Tables.LevelGroups
{
    public class LevelGroupTable : DataTable<Milestone>
    {
        // These methods under the names their callers use.
        public List<ItemRef<Milestone>> GetGroupByLevel(int level)
        {
            return GetByLevel(level);
        }

        public List<int> GetSortArray()
        {
            return GetLevels();
        }

        private Dictionary<int, List<ItemRef<Milestone>>> itemsByLevel;
        private List<int> levels;

        public LevelGroupTable()
        {
            itemsByLevel = new Dictionary<int, List<ItemRef<Milestone>>>(global::App.Collections2.IntComparer.Default);
            levels = new List<int>();
        }

        public override void OnInit(List<Milestone> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                ItemRef<Milestone> dataItem = this.CreateDataItem(items[i]);
                List<ItemRef<Milestone>> list = null;
                if (!itemsByLevel.TryGetValue(items[i].level, out list))
                {
                    list = new List<ItemRef<Milestone>>();
                    itemsByLevel.Add(items[i].level, list);
                }
                itemsByLevel[dataItem.Value.level].Add(dataItem);
                // A level is appended only when it differs from the last one appended, which lists
                // each level once when the input is sorted or grouped; input levels 1, 1, 2, 1
                // give 1, 2, 1.
                if (i == 0)
                {
                    levels.Add(items[i].level);
                }
                else if (items[i].level != levels[levels.Count - 1])
                {
                    levels.Add(items[i].level);
                }
            }
        }

        /// <summary>
        /// The nested initializer below sets Description on the existing Value of the new ItemRef
        /// rather than assigning a new Value.
        /// </summary>
        protected override ItemRef<Milestone> CreateDataItem(Milestone refItem)
        {
            // Translation goes through GetCurrentUserData here instead of GetDataManager().MultiLanguage().
            return new ItemRef<Milestone>(refItem)
            {
                Value =
                {
                    Description = GameGlobals.GetInstance().GetCurrentUserData().Translate(refItem.Description, true)
                }
            };
        }

        public List<ItemRef<Milestone>> GetByLevel(int level)
        {
            // Throws KeyNotFoundException for a level no record had.
            return itemsByLevel[level];
        }

        public List<int> GetLevels()
        {
            return levels;
        }
    }
}
