/*
 * Wraps each WeaponData record and overwrites its description with the MultiLanguage translation
 * as it enters the table; nothing else is changed.
 */
using App.DataTables;
using Game.Weapons;
using ItemWrappers;

namespace App.Tables.Info
{
    public class DescriptionTable : DataTable<WeaponData>
    {
        protected override ItemRef<WeaponData> CreateDataItem(WeaponData refItem)
        {
            ItemRef<WeaponData> dataItem = new ItemRef<WeaponData>(refItem);
            dataItem.Value.description = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.description, false);
            return dataItem;
        }
    }
}
