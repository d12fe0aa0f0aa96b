using App.DataTables;
using App.Missions;
using ItemWrappers;

namespace App.Tables.Fields
{
    /// <summary>
    /// Translates eight text fields in place on each mission row.
    /// </summary>
    public class MultiFieldTable : DataTable<MissionRecord>
    {
        protected override ItemRef<MissionRecord> CreateDataItem(MissionRecord refItem)
        {
            ItemRef<MissionRecord> dataItem = new ItemRef<MissionRecord>(refItem);
            dataItem.Value.SetTitle(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetTitle(), false));
            dataItem.Value.SetSubtitle(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetSubtitle(), false));
            dataItem.Value.SetGoal(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetGoal(), false));
            dataItem.Value.SetHint(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetHint(), false));
            dataItem.Value.SetNotes(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetNotes(), false));
            dataItem.Value.SetTag(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetTag(), false));
            dataItem.Value.SetPath(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetPath(), false));
            dataItem.Value.SetUrl(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetUrl(), false));
            return dataItem;
        }
    }
}
