/*
 * Translates each ItemInfo name as records are wrapped and offers one query, GetQualityItems,
 * which GetAll forwards to. The query walks the stored entries through the base ForEach and copies
 * out the matching records.
 */
using System;
using System.Collections.Generic;
using App.DataTables;
using GameConstants;
using GameData.Items;
using ItemWrappers;

namespace App.Tables.Filtered
{
    public class FilteredTable : DataTable<ItemInfo>
    {
        // This method under the name its callers use.
        public List<ItemInfo> GetAll()
        {
            return GetQualityItems();
        }

        protected override ItemRef<ItemInfo> CreateDataItem(ItemInfo refItem)
        {
            ItemRef<ItemInfo> dataItem = new ItemRef<ItemInfo>(refItem);
            dataItem.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.name, false);
            return dataItem;
        }

        /// <summary>
        /// Returns the items whose GetAttr3 equals GameConstants2.FullList.
        /// </summary>
        public List<ItemInfo> GetQualityItems()
        {
            FilteredTable.QualityFilter filter = new FilteredTable.QualityFilter();
            filter.list = new List<ItemInfo>();
            // The filter object carries the result list into the callback; the returned list is
            // new on each call, and its order is the order in which ForEach visits entries.
            base.ForEach(new Action<int, ItemRef<ItemInfo>>(filter.Collect));
            return filter.list;
        }

        private sealed class QualityFilter
        {
            public List<ItemInfo> list;

            public void Collect(int id, ItemRef<ItemInfo> itm)
            {
                if (itm.Value.GetAttr3() == GameConstants2.FullList)
                {
                    list.Add(itm.Value);
                }
            }
        }
    }
}
