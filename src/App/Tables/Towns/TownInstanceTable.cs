/*
 * Translates each SceneEntry name as it is wrapped and lists the instances of one type that belong
 * to a town or to every town of a group. GetTownInstances filters the table by GetRankOrder and
 * instance type; GetAllTownInstances asks the Town table for the group's stages, uses each stage's
 * EntryId as a town id, and merges the results. Both sort by ItemRef ID ascending, and the two
 * wrappers at the top forward to GetTownInstances.
 */
using System;
using System.Collections.Generic;
using App.Config.Scenes;
using App.DataTables;
using App.Scenes;
using GameDefinitions;
using ItemWrappers;

namespace App.Tables.Towns
{
    public class TownInstanceTable : DataTable<SceneEntry>
    {
        // This method under the name its callers use.
        public List<ItemRef<SceneEntry>> GetScenesByType(int townId, GameConstants2.InstanceType instanceType)
        {
            return GetTownInstances(townId, instanceType);
        }

        // The stage list of a town's instances of one type, as the dungeon stage panel names it.
        public List<ItemRef<SceneEntry>> GetStages(int townId, GameConstants2.InstanceType instanceType)
        {
            return GetTownInstances(townId, instanceType);
        }

        protected override ItemRef<SceneEntry> CreateDataItem(SceneEntry refItem)
        {
            ItemRef<SceneEntry> dataItem = new ItemRef<SceneEntry>(refItem);
            dataItem.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.name, false);
            return dataItem;
        }

        public List<ItemRef<SceneEntry>> GetTownInstances(int townId, GameConstants2.InstanceType instanceType)
        {
            TownInstanceTable.TownFilter filter = new TownInstanceTable.TownFilter();
            filter.townId = townId;
            filter.type = instanceType;
            filter.list = new List<ItemRef<SceneEntry>>();
            base.ForEachWhile(new Func<int, ItemRef<SceneEntry>, bool>(filter.Accept));
            // Sorting here, after the walk, gives callers ID order however the base table stores
            // its entries.
            filter.list.Sort(new Comparison<ItemRef<SceneEntry>>(this.CompareById));
            return filter.list;
        }

        public List<ItemRef<SceneEntry>> GetAllTownInstances(int groupId, GameConstants2.InstanceType instanceType)
        {
            List<ItemRef<SceneEntry>> list = new List<ItemRef<SceneEntry>>();
            List<SceneInfo> list2 = GameGlobals.GetInstance().GetDataManager().Town().GetStagesForGroup(groupId);
            foreach (SceneInfo current in list2)
            {
                // Each stage's EntryId is passed as the town id, so TownFilter compares it against
                // GetRankOrder.
                List<ItemRef<SceneEntry>> list3 = this.GetTownInstances(current.EntryId, instanceType);
                if (list3.Count > 0)
                {
                    list.AddRange(list3);
                }
            }
            // Each per-town list is already sorted, but joining them breaks the overall order, so
            // the merged list is sorted again; towns giving IDs 5, 9 and then 6 end as 5, 6, 9.
            list.Sort(new Comparison<ItemRef<SceneEntry>>(this.CompareById));
            return list;
        }

        public int CompareById(ItemRef<SceneEntry> data1, ItemRef<SceneEntry> data2)
        {
            if (data1.ID < data2.ID)
            {
                return -1;
            }
            if (data1.ID > data2.ID)
            {
                return 1;
            }
            // Equal IDs fall back to the difference of the two wrappers' hash codes.
            return data1.GetHashCode() - data2.GetHashCode();
        }

        private sealed class TownFilter
        {
            public List<ItemRef<SceneEntry>> list;

            public int townId;

            public GameConstants2.InstanceType type;

            public bool Accept(int id, ItemRef<SceneEntry> itm)
            {
                if (itm.Value.GetRankOrder() == townId && itm.Value.GetInstanceType() == type)
                {
                    list.Add(itm);
                }
                return true;
            }
        }
    }
}
