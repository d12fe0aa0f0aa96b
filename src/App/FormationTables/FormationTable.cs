/*
 * Keeps the base id lookup and adds a grouping of PassiveSkillData records by id. base.OnInit runs
 * first, and then each record is wrapped again for the groups. As a result each record has two
 * separate wrappers: one in dataById and one in its group list.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.FormationTables
{
    public class FormationTable : App.DataTables.DataTable<App.Skills2.PassiveSkillData>
    {
        private Dictionary<int, List<ItemWrappers.ItemRef<App.Skills2.PassiveSkillData>>> groupsById;
        protected override ItemRef<App.Skills2.PassiveSkillData> CreateDataItem(App.Skills2.PassiveSkillData item)
        {
            return new ItemWrappers.ItemRef<App.Skills2.PassiveSkillData>(item);
        }
        public override void OnInit(List<App.Skills2.PassiveSkillData> items)
        {
            base.OnInit(items);
            foreach (App.Skills2.PassiveSkillData item in items)
            {
                ItemRef<App.Skills2.PassiveSkillData> dataItem = CreateDataItem(item);
                List<ItemRef<App.Skills2.PassiveSkillData>> group = null;
                // A new id starts a list. The group is then reached through dataItem.ID, which
                // must match item.id or the indexer throws.
                if (groupsById.TryGetValue(item.id, out group) == false)
                {
                    group = new List<ItemRef<App.Skills2.PassiveSkillData>>();
                    groupsById.Add(item.id, group);
                }
                groupsById[dataItem.ID].Add(dataItem);
            }
            return;
        }
        public List<ItemRef<App.Skills2.PassiveSkillData>> GetGroup(int id)
        {
            // Throws KeyNotFoundException for an id that has no records.
            return groupsById[id];
        }
        public FormationTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            groupsById = new Dictionary<int, List<ItemRef<App.Skills2.PassiveSkillData>>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
