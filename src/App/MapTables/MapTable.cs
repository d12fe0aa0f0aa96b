/*
 * Holds ItemInfo records with the base id lookup. As each record is wrapped, its name and two
 * extra text fields are replaced by their translations.
 */
using ItemWrappers;

namespace App.MapTables
{
    public class MapTable : App.DataTables.DataTable<App.Net.Items.ItemInfo>
    {
        protected override ItemRef<App.Net.Items.ItemInfo> CreateDataItem(App.Net.Items.ItemInfo item)
        {
            ItemRef<App.Net.Items.ItemInfo> dataItem = new ItemWrappers.ItemRef<App.Net.Items.ItemInfo>(item);
            // Base OnInit calls this once for each record, so each text is translated once at
            // load.
            dataItem.Value.name = App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.name, false);
            dataItem.Value.SetExtraText6(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetExtraText6(), false));
            dataItem.Value.SetExtraText7(App.GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(dataItem.Value.GetExtraText7(), false));
            return dataItem;
        }
        public MapTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            return;
        }
    }
}
