/*
 * Holds Mission rows whose text fields are translated, and derives a numeric status tier from
 * which of those fields are non-empty. CreateDataItem replaces the wrapped mission's name and
 * eight further text fields with their translations from the multi-language service. OnInit passes
 * the rows to the base and keeps the same list for GetItems. GetStatusTier looks a mission up in
 * dataById. GetPageType and GetColumnCount both return that tier unchanged.
 */
using ItemWrappers;
using App;
using App.DataTables;
using Game.Missions;
using System.Collections.Generic;

namespace Game.Stores.Details
{
    public class LocalizedInfoStore : DataTable<Mission>
    {
        // These methods under the names their callers use.
        public int GetPageType(int index)
        {
            return GetStatusTier(index);
        }

        public int GetColumnCount(int index)
        {
            return GetStatusTier(index);
        }

        /// <summary>
        /// Holds the list instance passed to OnInit; until then it is the constructor's empty list.
        /// </summary>
        private List<Mission> item;
        public override void OnInit(List<Mission> items)
        {
            base.OnInit(items);
            item = items;
        }
        protected override ItemRef<Mission> CreateDataItem(Mission data)
        {
            ItemRef<Mission> datacontainer = new ItemRef<Mission>(data);
            // Each Translate result is written back through the mission's own field or setter, so
            // the wrapped row carries the translated text from then on.
            datacontainer.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.name, false);
            datacontainer.Value.SetDescription(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetDescription(), false));
            datacontainer.Value.SetLocation(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetLocation(), false));
            datacontainer.Value.SetAuthor(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetAuthor(), false));
            datacontainer.Value.SetCategory(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetCategory(), false));
            datacontainer.Value.SetObjective(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetObjective(), false));
            datacontainer.Value.SetHint(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetHint(), false));
            datacontainer.Value.SetRewardText(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetRewardText(), false));
            datacontainer.Value.SetTag(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetTag(), false));
            return datacontainer;
        }

        public List<Mission> GetItems()
        {
            return item;
        }
        /// <summary>
        /// Checks the fields in a fixed priority: a non-empty tag gives 8, then reward text gives
        /// 7, then hint gives 6, and otherwise the result is 5. For example, a mission with hint
        /// and reward text but no tag returns 7.
        /// </summary>
        public int GetStatusTier(int index)
        {
            // index is a dataById key, not a list position, and an unknown key gives 0 rather than
            // throwing.
            if (!dataById.ContainsKey(index))
            {
                return 0;
            }
            Mission titleData = (dataById[index] as ItemRef<Mission>).Value;
            if(!string.IsNullOrEmpty(titleData.GetTag()))
            {
                return 8;
            }
            if (!string.IsNullOrEmpty(titleData.GetRewardText()))
            {
                return 7;
            }
            if (!string.IsNullOrEmpty(titleData.GetHint()))
            {
                return 6;
            }
            return 5;
        }
        public LocalizedInfoStore()
        {
            item = new List<Mission>();
        }
    }
}
