/*
 * Translates the text of each Achievement as it is wrapped: the title and the extra texts numbered
 * 1, 2, 4, 5 and 7 are each read, translated with false as the second argument, and written back
 * through their setters.
 */
using App.Achievements;
using App.DataTables;
using ItemWrappers;

namespace App.Tables.Texts
{
    public class MultiTextTable : DataTable<Achievement>
    {
        protected override ItemRef<Achievement> CreateDataItem(Achievement refItem)
        {
            ItemRef<Achievement> dataItem = new ItemRef<Achievement>(refItem);
            // Every translation reads from dataItem.Value and writes back to it, so the wrapper
            // handed back already holds the translated strings.
            dataItem.Value.SetTitle(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetTitle(), false));
            dataItem.Value.SetExtraText1(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetExtraText1(), false));
            dataItem.Value.SetExtraText2(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetExtraText2(), false));
            dataItem.Value.SetExtraText4(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetExtraText4(), false));
            dataItem.Value.SetExtraText5(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetExtraText5(), false));
            dataItem.Value.SetExtraText7(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetExtraText7(), false));
            return dataItem;
        }
    }
}
