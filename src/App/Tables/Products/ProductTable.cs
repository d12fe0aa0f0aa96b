/*
 * Stores WeaponData records wrapped in ItemRef unchanged, unlike DescriptionTable, which
 * translates the description.
 */
using App.DataTables;
using Game.Weapons;
using ItemWrappers;

namespace App.Tables.Products
{
    public class ProductTable : DataTable<WeaponData>
    {
        protected override ItemRef<WeaponData> CreateDataItem(WeaponData refItem)
        {
            return new ItemRef<WeaponData>(refItem);
        }
    }
}
