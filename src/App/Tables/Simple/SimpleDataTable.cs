/*
 * Stores PlayerStats records wrapped in ItemRef unchanged and adds no lookups of its own.
 */
using App.DataTables;
using Game.Protocol.Stats;
using ItemWrappers;

namespace App.Tables.Simple
{
    public class SimpleDataTable : DataTable<PlayerStats>
    {
        protected override ItemRef<PlayerStats> CreateDataItem(PlayerStats refItem)
        {
            return new ItemRef<PlayerStats>(refItem);
        }
    }
}
