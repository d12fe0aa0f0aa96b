/*
 * Supplies a CreateDataItem for PlayerState rows that replaces each row's Name with its
 * translation from the multi-language service. All other behaviour comes from the base table.
 */
using App;
using App.DataTables;
using Gameplay2;
using ItemWrappers;

namespace Game.Stores.Localized
{
    public class LocalizedItemStore : DataTable<PlayerState>
    {
       

        protected override ItemRef<PlayerState> CreateDataItem(PlayerState data)
        {
            ItemRef<PlayerState> datacontainer = new ItemRef<PlayerState>(data);
            datacontainer.Value.Name = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Translate(datacontainer.Value.Name, false);
            return datacontainer;
        }


        public LocalizedItemStore()
        {
        }
    }
}
