/*
 * Wraps each Character record and replaces its title with the MultiLanguage translation, through
 * GetTitle and SetTitle, as the record enters the table.
 */
using App.Characters3;
using App.DataTables;
using ItemWrappers;

namespace App.Tables.Localized
{
    public class LocalizedTable : DataTable<Character>
    {
        protected override ItemRef<Character> CreateDataItem(Character refItem)
        {
            ItemRef<Character> dataItem = new ItemRef<Character>(refItem);
            dataItem.Value.SetTitle(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetTitle(), false));
            return dataItem;
        }
    }
}
