/*
 * Holds LevelConfig records and uses the base table's loading and id lookup unchanged.
 */
using ItemWrappers;

namespace App.EffectTables
{
    public class EffectTable : App.DataTables.DataTable<App.Config.Levels.LevelConfig>
    {
        public EffectTable()
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            return;
        }
    }
}
