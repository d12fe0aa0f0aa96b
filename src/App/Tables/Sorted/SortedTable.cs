/*
 * Translates each WalletInfo name as it is wrapped, and GetAllSorted returns all the records as a
 * new list sorted by id.
 */
using System;
using System.Collections.Generic;
using App.DataTables;
using GameData.Wallet;
using ItemWrappers;

namespace App.Tables.Sorted
{
    public class SortedTable : DataTable<WalletInfo>
    {

        protected override ItemRef<WalletInfo> CreateDataItem(WalletInfo refItem)
        {
            ItemRef<WalletInfo> dataItem = new ItemRef<WalletInfo>(refItem);
            dataItem.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.name, false);
            return dataItem;
        }

        public List<WalletInfo> GetAllSorted()
        {
            SortedTable.CollectAllFilter filter = new SortedTable.CollectAllFilter();
            filter.list = new List<WalletInfo>();
            base.ForEach(new Action<int, ItemRef<WalletInfo>>(filter.Collect));
            // Sorting after the ForEach pass makes the result order independent of the order in
            // which the table stores its entries.
            filter.list.Sort(new Comparison<WalletInfo>(this.CompareById));
            return filter.list;
        }

        private int CompareById(WalletInfo data1, WalletInfo data2)
        {
            if (data1.id < data2.id)
            {
                return -1;
            }
            if (data1.id > data2.id)
            {
                return 1;
            }
            // Records with equal ids are ordered by the difference of their hash codes; for ids 3
            // and 5 the comparison returns -1 before any hash code is read.
            return data1.GetHashCode() - data2.GetHashCode();
        }

        private sealed class CollectAllFilter
        {
            public List<WalletInfo> list;

            public void Collect(int id, ItemRef<WalletInfo> itm)
            {
                list.Add(itm.Value);
            }
        }
    }
}
