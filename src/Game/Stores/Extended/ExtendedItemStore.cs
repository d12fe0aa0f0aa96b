/*
 * Keeps CatalogEntry rows and supplies a CreateDataItem that translates each entry's description
 * and name through the multi-language service. OnInit passes the rows to the base and keeps the
 * same list for GetItems.
 */
using System.Collections.Generic;
using ItemWrappers;
using App;
using App.DataTables;
using Messages.Catalog;



namespace Game.Stores.Extended
{
    public class ExtendedItemStore : DataTable<CatalogEntry>
    {

        private List<CatalogEntry> m_item;
        public override void OnInit(List<CatalogEntry> items)
        {
            base.OnInit(items);
            m_item = items;
        }
        protected override ItemRef<CatalogEntry> CreateDataItem(CatalogEntry data)
        {
            ItemRef<CatalogEntry> datacontainer = new ItemRef<CatalogEntry>(data);
            // Both fields are overwritten on the wrapped entry rather than stored beside the
            // source text.
            datacontainer.Value.SetDescription(GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.GetDescription(), false));
            datacontainer.Value.name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.name, false);
            return datacontainer;
        }

        public List<CatalogEntry> GetItems()
        {
            // Returns the list instance OnInit received; before OnInit this is the constructor's
            // empty list.
            return m_item;
        }
        public ExtendedItemStore()
        {
            m_item = new List<CatalogEntry>();
        }
    }
}
