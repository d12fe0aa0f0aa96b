/*
 * Groups UpgradeRecord entries by Id, so one id yields every record that shares it, in load order.
 * OnInit replaces the base behavior without calling it, so the base table's GetItem and Count see
 * no entries. Callers read the records through GetGroup or GetItemsByKey.
 */
using System.Collections.Generic;
using ItemWrappers;

namespace App.DropTables
{
    public class DropTable : App.DataTables.DataTable<Game.Protocol.Items.UpgradeRecord>
    {
        // This method under the name its callers use.
        public List<ItemRef<Game.Protocol.Items.UpgradeRecord>> GetItemsByKey(int id)
        {
            // Inherits GetGroup's behavior, so an unknown id throws here as well.
            return GetGroup(id);
        }

        private Dictionary<int, List<ItemWrappers.ItemRef<Game.Protocol.Items.UpgradeRecord>>> groupsById;
        protected override ItemRef<Game.Protocol.Items.UpgradeRecord> CreateDataItem(Game.Protocol.Items.UpgradeRecord item)
        {
            return new ItemWrappers.ItemRef<Game.Protocol.Items.UpgradeRecord>(item);
        }
        public override void OnInit(List<Game.Protocol.Items.UpgradeRecord> items)
        {
            foreach (Game.Protocol.Items.UpgradeRecord item in items)
            {
                ItemRef<Game.Protocol.Items.UpgradeRecord> dataItem = CreateDataItem(item);
                List<ItemRef<Game.Protocol.Items.UpgradeRecord>> group = null;
                if (groupsById.TryGetValue(item.Id, out group) == false)
                {
                    group = new List<ItemRef<Game.Protocol.Items.UpgradeRecord>>();
                    groupsById.Add(item.Id, group);
                }
                // Relies on dataItem.ID equaling item.Id; otherwise this indexer throws
                // KeyNotFoundException.
                groupsById[dataItem.ID].Add(dataItem);
            }
            return;
        }
        public List<ItemRef<Game.Protocol.Items.UpgradeRecord>> GetGroup(int id)
        {
            // Throws KeyNotFoundException for an id that has no records.
            return groupsById[id];
        }
        public DropTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            groupsById = new Dictionary<int, List<ItemRef<Game.Protocol.Items.UpgradeRecord>>>(global::App.Collections2.IntComparer.Default);
            return;
        }
    }
}
