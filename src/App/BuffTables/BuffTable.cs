/*
 * Loads BattleSlot records and groups them by their id, so one id can map to several records kept
 * in load order. Each record is wrapped once, and its caption, subtitle and footer are replaced by
 * localized text before it is grouped. Only the group dictionary is filled, because base.OnInit is
 * not called, so the inherited id lookup behind GetItem, Count and the ForEach helpers stays
 * empty. The lookups fetch a whole group, or filter it by kind and optionally by battle id.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.BuffTables
{
    public class BuffTable : App.DataTables.DataTable<App.Battles2.BattleSlot>
    {

        /// <summary>
        /// Maps a record id to every record with that id, in load order, and uses the shared int
        /// comparer.
        /// </summary>
        private Dictionary<int, List<ItemWrappers.ItemRef<App.Battles2.BattleSlot>>> groupsById;
        public override void OnInit(List<App.Battles2.BattleSlot> items)
        {
            foreach (App.Battles2.BattleSlot item in items)
            {
                ItemRef<App.Battles2.BattleSlot> dataItem = CreateDataItem(item);
                List<ItemRef<App.Battles2.BattleSlot>> group = null;
                // The first record with a new id creates its list, and later records with the same
                // id reuse it.
                if (groupsById.TryGetValue(item.id, out group) == false)
                {
                    group = new List<ItemRef<App.Battles2.BattleSlot>>();
                    groupsById.Add(item.id, group);
                }
                // Adding through dataItem.ID assumes it equals item.id; if it does not, the
                // indexer throws KeyNotFoundException.
                groupsById[dataItem.ID].Add(dataItem);
            }
            return;
        }
        protected override ItemRef<App.Battles2.BattleSlot> CreateDataItem(App.Battles2.BattleSlot item)
        {
            ItemRef<App.Battles2.BattleSlot> dataItem = new ItemWrappers.ItemRef<App.Battles2.BattleSlot>(item);
            // Localize overwrites the strings on the wrapped record itself, so every later reader
            // of the record sees the localized text.
            dataItem.Value.SetCaption(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(dataItem.Value.GetCaption()));
            dataItem.Value.SetSubtitle(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(dataItem.Value.GetSubtitle()));
            dataItem.Value.SetFooter(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize(dataItem.Value.GetFooter()));
            return dataItem;
        }
        public List<ItemRef<App.Battles2.BattleSlot>> GetGroup(int id)
        {
            // Throws KeyNotFoundException for an unknown id instead of returning null.
            return groupsById[id];
        }
        public List<ItemRef<App.Battles2.BattleSlot>> GetByKind(int id, int kind)
        {
            List<ItemRef<App.Battles2.BattleSlot>> group = groupsById[id];
            List<ItemRef<App.Battles2.BattleSlot>> result = new List<ItemRef<App.Battles2.BattleSlot>>();
            for (int i = 0; i < group.Count; i = i + 1)
            {
                // Matches the record's own GetGroup() value against kind, so kind 2 keeps only the
                // records whose GetGroup() returns 2.
                if (group[i].Value.GetGroup() == kind)
                {
                    result.Add(group[i]);
                }
            }
            return result;
        }
        /// <summary>
        /// Uses the same kind filter as GetByKind, adds a battleId match and returns the bare
        /// records rather than wrappers. An unknown id throws, while an empty list means the id
        /// exists but nothing matched.
        /// </summary>
        public List<App.Battles2.BattleSlot> GetByKindAndBattle(int id, int kind, int battleId)
        {
            List<ItemRef<App.Battles2.BattleSlot>> group = groupsById[id];
            List<App.Battles2.BattleSlot> result = new List<App.Battles2.BattleSlot>();
            for (int i = 0; i < group.Count; i = i + 1)
            {
                if (group[i].Value.GetGroup() == kind)
                {
                    if (group[i].Value.battleId == battleId)
                    {
                        result.Add(group[i].Value);
                    }
                }
            }
            return result;
        }
        public BuffTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            groupsById = new Dictionary<int, List<ItemRef<App.Battles2.BattleSlot>>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
