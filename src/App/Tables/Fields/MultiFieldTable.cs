/*
 * Translates the text fields of each MissionRecord as it is wrapped, so the records stored in this
 * table carry translated text rather than the values as loaded.
 */
using App.DataTables;
using App.Missions;
using ItemWrappers;

namespace App.Tables.Fields
{
    public class MultiFieldTable : DataTable<MissionRecord>
    {
        protected override ItemRef<MissionRecord> CreateDataItem(MissionRecord refItem)
        {
            ItemRef<MissionRecord> dataItem = new ItemRef<MissionRecord>(refItem);
            // Each line reads a field, translates it with false as the second argument, and writes
            // it back through the matching setter; all eight fields, from title through url,
            // follow this one pattern.
            dataItem.Value.SetTitle(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetTitle(), false));
            dataItem.Value.SetSubtitle(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetSubtitle(), false));
            dataItem.Value.SetGoal(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetGoal(), false));
            dataItem.Value.SetHint(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetHint(), false));
            dataItem.Value.SetNotes(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetNotes(), false));
            dataItem.Value.SetTag(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetTag(), false));
            dataItem.Value.SetPath(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetPath(), false));
            dataItem.Value.SetUrl(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetUrl(), false));
            return dataItem;
        }
    }
}
