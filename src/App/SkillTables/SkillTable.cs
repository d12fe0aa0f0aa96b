/*
 * Groups BattleRecord entries by id, in load order, and can filter a group by battle id. OnInit
 * does not call the base, so the base table's GetItem and Count see no records.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.SkillTables
{
    public class SkillTable : App.DataTables.DataTable<App.Battles.BattleRecord>
    {

        private Dictionary<int, List<ItemWrappers.ItemRef<App.Battles.BattleRecord>>> battlesById;
        public override void OnInit(List<App.Battles.BattleRecord> items)
        {
            foreach (App.Battles.BattleRecord item in items)
            {
                ItemRef<App.Battles.BattleRecord> dataItem = CreateDataItem(item);
                List<ItemRef<App.Battles.BattleRecord>> group = null;
                if (battlesById.TryGetValue(item.id, out group) == false)
                {
                    group = new List<ItemRef<App.Battles.BattleRecord>>();
                    battlesById.Add(item.id, group);
                }
                // Relies on dataItem.ID matching item.id; otherwise this indexer throws.
                battlesById[dataItem.ID].Add(dataItem);
            }
            return;
        }
        protected override ItemRef<App.Battles.BattleRecord> CreateDataItem(App.Battles.BattleRecord item)
        {
            return new ItemWrappers.ItemRef<App.Battles.BattleRecord>(item);
        }
        public List<ItemRef<App.Battles.BattleRecord>> GetGroup(int id)
        {
            // Throws KeyNotFoundException for an id that has no records.
            return battlesById[id];
        }
        public List<App.Battles.BattleRecord> GetByBattle(int id, int battleId)
        {
            List<App.Battles.BattleRecord> result = new List<App.Battles.BattleRecord>();
            // An unknown id throws here too. An empty result means the id exists but no record has
            // that battleId.
            List<ItemRef<App.Battles.BattleRecord>> group = battlesById[id];
            for (int i = 0; i < group.Count; i = i + 1)
            {
                ItemRef<App.Battles.BattleRecord> dataItem = group[i];
                if (dataItem.Value.battleId == battleId)
                {
                    // Returns the bare records, not their wrappers, in group order.
                    result.Add(dataItem.Value);
                }
            }
            return result;
        }
        public SkillTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            battlesById = new Dictionary<int, List<ItemRef<App.Battles.BattleRecord>>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
