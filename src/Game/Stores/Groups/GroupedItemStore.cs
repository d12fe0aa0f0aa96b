/*
 * Builds two lookups over SkillInfo rows after passing them to the base. One lookup maps each
 * GetValue02 key to a single row, and the other maps each GetValue01 key to a list of rows.
 * FindById reads the first lookup and GetByGroup reads the second. Both return null for an unknown
 * key instead of throwing.
 */
using System.Collections.Generic;
using App.DataTables;
using App.Skills3;
using global::App.Collections2;

namespace Game.Stores.Groups
{
    public class GroupedItemStore : DataTable<SkillInfo>
    {

        /// <summary>
        /// Maps a GetValue01 value to every row carrying it, listed in input order.
        /// </summary>
        private Dictionary<int, List<SkillInfo>> idDict;
        /// <summary>
        /// Maps a GetValue02 value to a single row.
        /// </summary>
        private Dictionary<int, SkillInfo> wlidDict;
        public override void OnInit(List<SkillInfo> items)
        {
            base.OnInit(items);
            for (int i = 0; i < items.Count; i++)
            {
                // Only the first row for a given GetValue02 is kept and later rows with that key
                // are skipped, so FindById returns the earliest match in input order.
                if(!wlidDict.ContainsKey(items[i].GetValue02()))
                {
                    wlidDict.Add(items[i].GetValue02(), items[i]);
                }
                if (idDict.ContainsKey(items[i].GetValue01()))
                {
                    List<SkillInfo> itemList = idDict[items[i].GetValue01()];
                    itemList.Add(items[i]);
                }
                else
                {
                    List<SkillInfo> itemList = new List<SkillInfo>();
                    itemList.Add(items[i]);
                    idDict.Add(items[i].GetValue01(), itemList);
                }
            }
        }
        public SkillInfo FindById(int wlId)
        {
            SkillInfo data = null;
            // TryGetValue performs the lookup without throwing; a missing key leaves data null,
            // which is returned.
            if(wlidDict.TryGetValue(wlId,out data))
            {
                return data;
            }
            return null;
        }
        public List<SkillInfo> GetByGroup(int levelId)
        {
            if (idDict.ContainsKey(levelId))
            {
                // Returns the stored list itself, so edits by the caller change the group.
                return idDict[levelId];
            }
            return null;
        }
        public GroupedItemStore()
        {
            idDict = new Dictionary<int, List<SkillInfo>>(IntComparer.Default);
            wlidDict = new Dictionary<int, SkillInfo>(IntComparer.Default);
        }
    }
}
