/*
 * Wraps each EquipmentItem and replaces its Name with a translation of Name.ToString(), turning
 * whatever Name holds into text before the lookup.
 */
using App.DataTables;
using App.Equipment.Items;
using ItemWrappers;

namespace App.Tables.Labels
{
    public class NameTable : DataTable<EquipmentItem>
    {
        protected override ItemRef<EquipmentItem> CreateDataItem(EquipmentItem refItem)
        {
            ItemRef<EquipmentItem> dataItem = new ItemRef<EquipmentItem>(refItem);
            dataItem.Value.Name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.Name.ToString(), false);
            return dataItem;
        }
    }
}
