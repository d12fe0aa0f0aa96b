/*
 * Keeps the EffectRecord list from OnInit and finds the record that matches both an id and a
 * level; GetEffect and GetEntry both forward to FindByIdAndLevel.
 */
using System.Collections.Generic;
using App.DataTables;
using Game.Effects;

namespace App.Tables.Experience
{
    public class ExperienceTable : DataTable<EffectRecord>
    {
        // These methods under the names their callers use.
        public EffectRecord GetEffect(int id, int level)
        {
            return FindByIdAndLevel(id, level);
        }

        public EffectRecord GetEntry(int id, int level)
        {
            return FindByIdAndLevel(id, level);
        }

        private List<EffectRecord> entries;

        public ExperienceTable()
        {
            entries = new List<EffectRecord>();
        }

        public override void OnInit(List<EffectRecord> items)
        {
            entries = items;
        }

        public EffectRecord FindByIdAndLevel(int id, int level)
        {
            ExperienceTable.IdLevelMatcher matcher = new ExperienceTable.IdLevelMatcher();
            matcher.id = id;
            matcher.lv = level;
            // List.Find scans in list order and returns the first record whose id and lv both
            // match, or the default value when none does; for id 7 and level 3 an entry with id 7
            // and lv 2 is passed over.
            return entries.Find(matcher.Matches);
        }

        private sealed class IdLevelMatcher
        {
            public int id;

            public int lv;

            public bool Matches(EffectRecord ptc)
            {
                return ptc.id == id && ptc.lv == lv;
            }
        }
    }
}
