/*
 * Keeps the base id lookup and adds two indexes over NpcData: a list for each town key taken from
 * GetRank, and a map from ID to wrapper. Name and quest text are translated as each record is
 * wrapped. FindNpcId searches the base lookup, while GetByTown and GetNpcsByScene read the
 * per-town lists.
 */
using System.Collections.Generic;
using System.Collections;
using ItemWrappers;

namespace App.NpcTables
{
    public class NpcTable : App.DataTables.DataTable<App.Data.Npc.NpcData>
    {
        // This method under the name its callers use.
        public List<ItemRef<App.Data.Npc.NpcData>> GetNpcsByScene(int townId)
        {
            // Returns null for a town with no NPCs, the same as GetByTown.
            return GetByTown(townId);
        }

        /// <summary>
        /// Maps a town key to its NPCs, in load order.
        /// </summary>
        private Dictionary<int, List<ItemWrappers.ItemRef<App.Data.Npc.NpcData>>> npcsByTown;
        private Dictionary<int, ItemWrappers.ItemRef<App.Data.Npc.NpcData>> npcById;
        protected override ItemRef<App.Data.Npc.NpcData> CreateDataItem(App.Data.Npc.NpcData item)
        {
            ItemRef<App.Data.Npc.NpcData> dataItem = new ItemWrappers.ItemRef<App.Data.Npc.NpcData>(item);
            dataItem.Value.Name = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.Name, false);
            dataItem.Value.SetQuest(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetQuest(), false));
            return dataItem;
        }
        public override void OnInit(List<App.Data.Npc.NpcData> items)
        {
            // The base call wraps each record once and this loop wraps it again, so CreateDataItem
            // and its translations run twice for each record. The two indexes here therefore hold
            // different wrappers from the ones in dataById.
            base.OnInit(items);
            foreach (App.Data.Npc.NpcData item in items)
            {
                ItemRef<App.Data.Npc.NpcData> dataItem = CreateDataItem(item);
                List<ItemRef<App.Data.Npc.NpcData>> group = null;
                if (npcsByTown.TryGetValue(item.GetRank(), out group) == false)
                {
                    group = new List<ItemRef<App.Data.Npc.NpcData>>();
                    npcsByTown.Add(item.GetRank(), group);
                }
                npcsByTown[dataItem.Value.GetRank()].Add(dataItem);
                // A later record with the same ID replaces the earlier one.
                npcById[dataItem.ID] = dataItem;
            }
            return;
        }
        public List<ItemRef<App.Data.Npc.NpcData>> GetByTown(int townId)
        {
            if (npcsByTown.ContainsKey(townId) == false)
            {
                return null;
            }
            else
            {
                return npcsByTown[townId];
            }
        }
        public int FindNpcId(int townId, GameDefinitions.GameConstants2.NPCFuncType funcType)
        {
            // Returns the first NPC in Hashtable order whose town and function type both match, so
            // when several match, the one chosen is not tied to load order.
            foreach (DictionaryEntry entry in dataById)
            {
                ItemRef<App.Data.Npc.NpcData> dataItem = entry.Value as ItemWrappers.ItemRef<App.Data.Npc.NpcData>;
                if (dataItem.Value.GetRank() == townId)
                {
                    if (dataItem.Value.GetFunctionType() == funcType)
                    {
                        return (int)entry.Key;
                    }
                }
            }
            // When nothing matches, an error is logged and -1 is returned, which callers must
            // check before using the result as an id.
            Logging.DebugLog.LogError("GetNpcId error townID = " + townId + "  npcType = " + funcType);
            return -1;
        }
        public NpcTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            npcsByTown = new Dictionary<int, List<ItemRef<App.Data.Npc.NpcData>>>(global::App.Collections2.IntComparer.Default);
            npcById = new Dictionary<int, ItemRef<App.Data.Npc.NpcData>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
