/*
 * Translates each SceneInfo scene name as it is wrapped and keeps the OnInit list for two scans:
 * the stages of a group by GetPriority, and the unlocked stage with the highest EntryId, which
 * GetDefault also returns.
 */
using System.Collections.Generic;
using App;
using App.Config.Scenes;
using App.DataTables;
using ItemWrappers;

namespace Game.Config
{
    public class StageTable : DataTable<SceneInfo>
    {
        // This method under the name its callers use.
        public SceneInfo GetDefault()
        {
            return GetLatestUnlocked();
        }

        private List<SceneInfo> stages;

        public override void OnInit(List<SceneInfo> items)
        {
            // The base OnInit still runs before the list is kept, since GetLatestUnlocked reads
            // its result through the base GetItem.
            base.OnInit(items);
            this.stages = items;
        }

        protected override ItemRef<SceneInfo> CreateDataItem(SceneInfo refItem)
        {
            ItemRef<SceneInfo> dataItem = new ItemRef<SceneInfo>(refItem);
            dataItem.Value.SceneName = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.SceneName, false);
            return dataItem;
        }

        public List<SceneInfo> GetStagesForGroup(int groupId)
        {
            List<SceneInfo> list = new List<SceneInfo>();
            for (int i = 0; i < this.stages.Count; i++)
            {
                if (this.stages[i].GetPriority() == groupId)
                {
                    list.Add(this.stages[i]);
                }
            }
            return list;
        }

        public SceneInfo GetLatestUnlocked()
        {
            List<int> list = new List<int>();
            foreach (SceneInfo current in this.stages)
            {
                if (current.GetTier() == 0 || GameGlobals.GetInstance().Quest.IsQuestLocked(current.GetTier()))
                {
                    list.Add(current.EntryId);
                }
            }
            list.Sort();
            // A stage counts when GetTier is 0 or IsQuestLocked returns true for its tier; after
            // the ascending sort the last id is the largest, so ids 3, 8, 5 give 8. With no
            // counted stage the list is empty, and indexing -1 throws ArgumentOutOfRangeException.
            return this.GetItem(list[list.Count - 1]).Value;
        }
    }
}
