/*
 * Wraps each PlayerProfile2 record and replaces its title with the MultiLanguage translation, with
 * false as the second argument, as the record enters the table.
 */
using App.DataTables;
using App.Profiles;
using ItemWrappers;

namespace App.Tables.Values
{
    /// <summary>
    /// The translated Title is passed to SetTitle.
    /// </summary>
    public class ValueTable : DataTable<PlayerProfile2>
    {
        protected override ItemRef<PlayerProfile2> CreateDataItem(PlayerProfile2 refItem)
        {
            ItemRef<PlayerProfile2> dataItem = new ItemRef<PlayerProfile2>(refItem);
            dataItem.Value.SetTitle(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.Title, false));
            return dataItem;
        }
    }
}
