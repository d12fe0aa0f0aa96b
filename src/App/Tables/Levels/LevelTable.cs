/*
 * Keeps the AttributeEntry list from OnInit and finds the entry that matches both an id and a
 * level; GetAttribute and GetEntry both forward to FindByIdAndLevel.
 */
using System.Collections.Generic;
using App.DataTables;
using Game.Passives;

namespace App.Tables.Levels
{
    public class LevelTable : DataTable<AttributeEntry>
    {
        // These methods under the names their callers use.
        public AttributeEntry GetAttribute(int id, int level)
        {
            return FindByIdAndLevel(id, level);
        }

        public AttributeEntry GetEntry(int id, int level)
        {
            return FindByIdAndLevel(id, level);
        }

        private List<AttributeEntry> entries;

        public LevelTable()
        {
            entries = new List<AttributeEntry>();
        }

        public override void OnInit(List<AttributeEntry> items)
        {
            // Keeps a reference to the caller's list, so entries added to it later are searched
            // too.
            entries = items;
        }

        public AttributeEntry FindByIdAndLevel(int id, int level)
        {
            LevelTable.IdLevelFilter filter = new LevelTable.IdLevelFilter();
            filter.id = id;
            filter.lv = level;
            // Find returns the first entry in list order whose id and lv both match, or the
            // default value when none does.
            return entries.Find(filter.Matches);
        }

        private sealed class IdLevelFilter
        {
            public int id;

            public int lv;

            public bool Matches(AttributeEntry ptc)
            {
                return ptc.id == id && ptc.lv == lv;
            }
        }
    }
}
