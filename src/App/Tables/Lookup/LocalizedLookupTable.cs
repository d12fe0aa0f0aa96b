/*
 * Translates each ItemRecord's name and des as it is wrapped and offers three reverse lookups that
 * find a record by its GetStat13, GetStat15 or GetStat14 value. Each lookup scans the entries of
 * dataById one by one, so its cost grows with the table size.
 */
using App.DataTables;
using Game.Items3;
using ItemWrappers;

namespace App.Tables.Lookup
{
    public class LocalizedLookupTable : DataTable<ItemRecord>
    {

        protected override ItemRef<ItemRecord> CreateDataItem(ItemRecord refItem)
        {
            ItemRef<ItemRecord> dataItem = new ItemRef<ItemRecord>(refItem);
            dataItem.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.name, false);
            dataItem.Value.des = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.des, true);
            return dataItem;
        }

        public ItemRecord FindByKeyOne(int key)
        {
            // The first entry whose GetStat13 equals key wins, in the order dataById.Values yields
            // them, and null means nothing matched; FindByKeyTwo and FindByKeyThree follow the
            // same pattern with GetStat15 and GetStat14.
            foreach (object current in this.dataById.Values)
            {
                ItemRef<ItemRecord> dataItem = current as ItemRef<ItemRecord>;
                if (dataItem.Value.GetStat13() == key)
                {
                    return dataItem.Value;
                }
            }
            return null;
        }

        public ItemRecord FindByKeyTwo(int key)
        {
            foreach (object current in this.dataById.Values)
            {
                ItemRef<ItemRecord> dataItem = current as ItemRef<ItemRecord>;
                if (dataItem.Value.GetStat15() == key)
                {
                    return dataItem.Value;
                }
            }
            return null;
        }

        public ItemRecord FindByKeyThree(int key)
        {
            foreach (object current in this.dataById.Values)
            {
                ItemRef<ItemRecord> dataItem = current as ItemRef<ItemRecord>;
                if (dataItem.Value.GetStat14() == key)
                {
                    return dataItem.Value;
                }
            }
            return null;
        }
    }
}
