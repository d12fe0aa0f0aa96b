/*
 * Builds the character table and replaces each row's name with its translation as the row is
 * wrapped, so the returned wrapper holds the translated name.
 */
using Game.Profiles;
using global::App.Collections2;


namespace App.Characters
{
    public class CharacterCatalog : App.DataTables.DataTable<NamedRecord>
    {
        // 绑定数据
        protected override ItemWrappers.ItemRef<NamedRecord> CreateDataItem(NamedRecord item)
        {
            ItemWrappers.ItemRef<NamedRecord> dataItem = base.CreateDataItem(item);

            // The name on the wrapped value is overwritten in place. The false flag is passed
            // straight through to the user data's Translate.
            dataItem.Value.name = App.GameGlobals.GetInstance().GetCurrentUserData().Translate(item.name, false);

            return dataItem;
        }

        public CharacterCatalog() : base()
        {
        }
    }
}
