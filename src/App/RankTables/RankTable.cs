/*
 * Indexes FormationData by level rather than by id, as a list of records for each level and one
 * record for each level. GetItem is overridden to use the per-level map. Base OnInit is not
 * called, so the base id lookup and Count stay empty.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.RankTables
{
    public class RankTable : App.DataTables.DataTable<App.Formation.FormationData>
    {
        /// <summary>
        /// Holds every record for each level in load order, alongside the single-record map below.
        /// </summary>
        private Dictionary<int, List<ItemWrappers.ItemRef<App.Formation.FormationData>>> groupsByLevel;
        private Dictionary<int, ItemWrappers.ItemRef<App.Formation.FormationData>> itemByLevel;
        protected override ItemRef<App.Formation.FormationData> CreateDataItem(App.Formation.FormationData item)
        {
            return new ItemWrappers.ItemRef<App.Formation.FormationData>(item);
        }
        public override void OnInit(List<App.Formation.FormationData> items)
        {
            foreach (App.Formation.FormationData item in items)
            {
                ItemRef<App.Formation.FormationData> dataItem = CreateDataItem(item);
                List<ItemRef<App.Formation.FormationData>> group = null;
                if (groupsByLevel.TryGetValue(item.level, out group) == false)
                {
                    group = new List<ItemRef<App.Formation.FormationData>>();
                    groupsByLevel.Add(item.level, group);
                }
                groupsByLevel[dataItem.Value.level].Add(dataItem);
                // If two records share a level, the later one is kept here.
                itemByLevel[dataItem.Value.level] = dataItem;
            }
            return;
        }
        public override ItemRef<App.Formation.FormationData> GetItem(int level)
        {
            // Takes a level, not an id. It throws KeyNotFoundException when no record has that
            // level, whereas the base version returns null.
            return itemByLevel[level];
        }
        public RankTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            groupsByLevel = new Dictionary<int, List<ItemRef<App.Formation.FormationData>>>(global::App.Collections2.IntComparer.Default);
            itemByLevel = new Dictionary<int, ItemRef<App.Formation.FormationData>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
