/*
 * Holds NoticeMessage records and translates each one's content as it is wrapped during loading.
 */
using ItemWrappers;

namespace App.TextTables
{
    public class TextTable : App.DataTables.DataTable<App.Notices.NoticeMessage>
    {
        protected override ItemRef<App.Notices.NoticeMessage> CreateDataItem(App.Notices.NoticeMessage item)
        {
            ItemRef<App.Notices.NoticeMessage> dataItem = new ItemWrappers.ItemRef<App.Notices.NoticeMessage>(item);
            dataItem.Value.content = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.content, false);
            return dataItem;
        }
        public App.Notices.NoticeMessage[] GetRows()
        {
            // Returns a new array of the loaded records in file order, taken from dataList rather
            // than from the id lookup.
            return GetAllItems();
        }
        public TextTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            return;
        }
    }
}
