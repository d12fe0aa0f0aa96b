/*
 * Groups LevelRecord entries by their GetExperience value, so one value gives all records that
 * share it, in load order. OnInit does not call the base, so the base id lookup stays empty and
 * GetGroup is the way to read records.
 */
using System;
using System.Collections.Generic;
using ItemWrappers;

namespace App.RewardTables
{
    public class RewardTable : App.DataTables.DataTable<Game.Progress.LevelRecord>
    {

        private Dictionary<int, List<ItemWrappers.ItemRef<Game.Progress.LevelRecord>>> groupsByExperience;
        protected override ItemRef<Game.Progress.LevelRecord> CreateDataItem(Game.Progress.LevelRecord item)
        {
            return new ItemWrappers.ItemRef<Game.Progress.LevelRecord>(item);
        }
        public override void OnInit(List<Game.Progress.LevelRecord> items)
        {
            foreach (Game.Progress.LevelRecord item in items)
            {
                ItemRef<Game.Progress.LevelRecord> dataItem = CreateDataItem(item);
                List<ItemRef<Game.Progress.LevelRecord>> group = null;
                // The first record with a given value creates its list.
                if (groupsByExperience.TryGetValue(item.GetExperience(), out group) == false)
                {
                    group = new List<ItemRef<Game.Progress.LevelRecord>>();
                    groupsByExperience.Add(item.GetExperience(), group);
                }
                groupsByExperience[dataItem.Value.GetExperience()].Add(dataItem);
            }
            return;
        }
        public List<ItemRef<Game.Progress.LevelRecord>> GetGroup(int experience)
        {
            // Throws KeyNotFoundException when no record has this experience value.
            return groupsByExperience[experience];
        }
        public RewardTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            groupsByExperience = new Dictionary<int, List<ItemRef<Game.Progress.LevelRecord>>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
