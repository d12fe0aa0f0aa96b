/*
 * Wraps each FunctionUnlockInfo record and replaces its des text with the MultiLanguage
 * translation as the record enters the table; no other field changes.
 */
using App.DataTables;
using GameData.FunctionUnlock;
using ItemWrappers;

namespace App.Tables.Descriptions
{
    public class DescriptionOnlyTable : DataTable<FunctionUnlockInfo>
    {
        protected override ItemRef<FunctionUnlockInfo> CreateDataItem(FunctionUnlockInfo refItem)
        {
            ItemRef<FunctionUnlockInfo> dataItem = new ItemRef<FunctionUnlockInfo>(refItem);
            dataItem.Value.des = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.des, false);
            return dataItem;
        }
    }
}
