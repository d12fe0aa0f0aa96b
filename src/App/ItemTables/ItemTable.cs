/*
 * Groups UnitConfig records by id and translates each record's name when it is wrapped. The base
 * id lookup stays empty because OnInit does not call the base. Name lookups use the first record
 * of a group. GetPrice instead goes through the equipment and item tables of the shared data
 * manager.
 */
using System;
using System.Collections.Generic;
using ItemWrappers;

namespace App.ItemTables
{
    public class ItemTable : App.DataTables.DataTable<App.Config.Units.UnitConfig>
    {

        private Dictionary<int, List<ItemWrappers.ItemRef<App.Config.Units.UnitConfig>>> groupsById;
        public override void OnInit(List<App.Config.Units.UnitConfig> items)
        {
            foreach (App.Config.Units.UnitConfig item in items)
            {
                ItemRef<App.Config.Units.UnitConfig> dataItem = CreateDataItem(item);
                List<ItemRef<App.Config.Units.UnitConfig>> group = null;
                if (groupsById.TryGetValue(item.id, out group) == false)
                {
                    group = new List<ItemRef<App.Config.Units.UnitConfig>>();
                    groupsById.Add(item.id, group);
                }
                groupsById[dataItem.ID].Add(dataItem);
            }
            return;
        }
        protected override ItemRef<App.Config.Units.UnitConfig> CreateDataItem(App.Config.Units.UnitConfig item)
        {
            ItemWrappers.ItemRef<App.Config.Units.UnitConfig> dataItem = new ItemWrappers.ItemRef<App.Config.Units.UnitConfig>(item);
            // The translation replaces the name stored on the record itself.
            dataItem.Value.name = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.name, false);
            return dataItem;
        }
        public List<ItemRef<App.Config.Units.UnitConfig>> FindGroup(int id)
        {
            // Unlike GetGroup in the other grouping tables, an unknown id gives null here rather
            // than throwing.
            if (groupsById.ContainsKey(id) == false)
            {
                return null;
            }
            else
            {
                return groupsById[id];
            }
        }
        public string GetName(int id)
        {
            List<ItemRef<App.Config.Units.UnitConfig>> group = FindGroup(id);
            // An empty string covers both a missing id and an empty group; otherwise the first
            // record in load order supplies the name.
            if (group == null || group.Count <= 0)
            {
                return "";
            }
            else
            {
                return group[0].Value.name;
            }
        }
        public int GetPrice(int id)
        {
            // Takes the first body suit for the id, so an empty list throws
            // ArgumentOutOfRangeException.
            App.Equipment.Templates.EquipmentTemplate template = App.GameGlobals.GetInstance().GetDataManager().Equip().GetBodySuits(id)[0];
            // The value returned is the quality of the item found under the template's Id.
            return App.GameGlobals.GetInstance().GetDataManager().Item().FindByKeyOne(template.Id).GetQuality();
        }
        public ItemTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            groupsById = new Dictionary<int, List<ItemRef<App.Config.Units.UnitConfig>>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
