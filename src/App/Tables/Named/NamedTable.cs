/*
 * Wraps each UnitData record and replaces its Name with the MultiLanguage translation of that Name
 * as it enters the table.
 */
using App.Data.Unit;
using App.DataTables;
using ItemWrappers;

namespace App.Tables.Named
{
    public class NamedTable : DataTable<UnitData>
    {
        protected override ItemRef<UnitData> CreateDataItem(UnitData refItem)
        {
            ItemRef<UnitData> dataItem = new ItemRef<UnitData>(refItem);
            dataItem.Value.Name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.Name, false);
            return dataItem;
        }
    }
}
