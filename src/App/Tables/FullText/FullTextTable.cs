using App.DataTables;
using GameData2;
using ItemWrappers;

namespace App.Tables.FullText
{
    /// <summary>
    /// Translates the description and six more text fields in place.
    /// </summary>
    public class FullTextTable : DataTable<ItemRecord>
    {
        protected override ItemRef<ItemRecord> CreateDataItem(ItemRecord refItem)
        {
            ItemRef<ItemRecord> dataItem = new ItemRef<ItemRecord>(refItem);
            dataItem.Value.des = GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.des, false);
            dataItem.Value.SetFlavor(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetFlavor(), false));
            dataItem.Value.SetSound(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetSound(), false));
            dataItem.Value.SetTooltip(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetTooltip(), false));
            dataItem.Value.SetRarity(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetRarity(), false));
            dataItem.Value.SetTag(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetTag(), false));
            dataItem.Value.SetScript(GameGlobals.abht().GetDataManager().vje().vco(dataItem.Value.GetScript(), false));
            return dataItem;
        }
    }
}
