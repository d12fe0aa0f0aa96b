/*
 * Wraps each DescriptionData record and overwrites its des text with the MultiLanguage translation
 * as it enters the table.
 */
using App.DataTables;
using App.Descriptions;
using ItemWrappers;

namespace App.Tables.Notes
{
    public class LocalizedDescTable : DataTable<DescriptionData>
    {
        protected override ItemRef<DescriptionData> CreateDataItem(DescriptionData refItem)
        {
            ItemRef<DescriptionData> dataItem = new ItemRef<DescriptionData>(refItem);
            dataItem.Value.des = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.des, false);
            return dataItem;
        }
    }
}
