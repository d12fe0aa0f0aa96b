/*
 * Wraps each HeroData record, translating its title and turning its name into a color prefix
 * chosen by GetWisdom followed by the translated name.
 */
using App.DataTables;
using App.Text2;
using GameData;
using ItemWrappers;

namespace App.Tables.Names
{
    public class PrefixedNameTable : DataTable<HeroData>
    {
        protected override ItemRef<HeroData> CreateDataItem(HeroData refItem)
        {
            ItemRef<HeroData> dataItem = new ItemRef<HeroData>(refItem);
            // The prefix is added after translation, so the stored name is the color text plus the
            // translated text, not something Translate can look up again.
            dataItem.Value.name = ColorPalette.GetLevelColor(dataItem.Value.GetWisdom()) + GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.name, false);
            dataItem.Value.SetTitle(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetTitle(), false));
            return dataItem;
        }
    }
}
