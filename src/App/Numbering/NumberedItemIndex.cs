/*
 * Groups item rows by id into lists and translates each row's des as it is wrapped. GetItemsById
 * returns a whole group, and FindByIdAndNumber picks one row in it by num.
 */
using Data.Items;
using global::App.Collections2;

using System.Collections.Generic;
namespace App.Numbering
{
    public class NumberedItemIndex : App.DataTables.DataTable<ItemData>
    {
        // This method under the name its callers use.
        public List<ItemData> GetExchangeList(int _id)
        {
            return GetItemsById(_id);
        }

        private Dictionary<int, List<ItemData>> dic;

        // 绑定数据
        protected override ItemWrappers.ItemRef<ItemData> CreateDataItem(ItemData item)
        {
            ItemWrappers.ItemRef<ItemData> dataItem = base.CreateDataItem(item);

            dataItem.Value.des = App.GameGlobals.GetInstance().GetCurrentUserData().Translate(item.des, false);

            return dataItem;
        }

        public override void OnInit(List<ItemData> items)
        {
            foreach (ItemData item in items)
            {
                // Rows sharing an id keep their input order. OnInit does not clear dic, so a
                // second call appends.
                if (dic.ContainsKey(item.id))
                {
                    dic[item.id].Add(item);
                }
                else
                {
                    List<ItemData> list = new List<ItemData>();
                    list.Add(item);
                    dic.Add(item.id, list);
                }
            }
        }

        public List<ItemData> GetItemsById(int _id)
        {
            // Throws KeyNotFoundException for an id with no rows.
            return dic[_id];
        }

        public ItemData FindByIdAndNumber(int _id, int _num)
        {
            List<ItemData> item = GetItemsById(_id);
            // A linear scan returns the first row with a matching num, or null. For example, id 7
            // with nums 1, 2, 2 gives the first num-2 row for (7, 2).
            foreach (ItemData v in item)
            {
                if (v.num == _num)
                    return v;
            }
            return null;
        }

        public NumberedItemIndex() : base()
        {
            dic = new Dictionary<int, List<ItemData>>();
        }
    }
}
