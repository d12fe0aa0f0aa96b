/*
 * Translates the descriptive text of each ItemRecord as it is wrapped: des is assigned directly,
 * and six more fields go through their getter and setter pairs.
 */
using App.DataTables;
using GameData2;
using ItemWrappers;

namespace App.Tables.FullText
{
    public class FullTextTable : DataTable<ItemRecord>
    {
        protected override ItemRef<ItemRecord> CreateDataItem(ItemRecord refItem)
        {
            ItemRef<ItemRecord> dataItem = new ItemRef<ItemRecord>(refItem);
            // All seven translations pass false as the second argument, and each one overwrites
            // the field's loaded value on dataItem.Value before the wrapper is returned.
            dataItem.Value.des = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.des, false);
            dataItem.Value.SetFlavor(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetFlavor(), false));
            dataItem.Value.SetSound(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetSound(), false));
            dataItem.Value.SetTooltip(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetTooltip(), false));
            dataItem.Value.SetRarity(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetRarity(), false));
            dataItem.Value.SetTag(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetTag(), false));
            dataItem.Value.SetScript(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetScript(), false));
            return dataItem;
        }
    }
}
