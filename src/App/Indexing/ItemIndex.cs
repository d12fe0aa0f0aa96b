/*
 * Groups stage rows twice on load: by GetBosses() into dic_CoursePitch and by GetTraps() into
 * dic_CoursePitchRarity, so each row sits in one list of each. The getter pairs and the FindBy
 * aliases read these groups back. GetFirstKeyCount reports how many distinct GetBosses() values
 * were seen.
 */
using Game.Stages;
using global::App.Collections2;
using System.Collections.Generic;

namespace App.Indexing
{
    public class ItemIndex : App.DataTables.DataTable<StageData>
    {
        private Dictionary<int, List<StageData>> dic_CoursePitch;
        private Dictionary<int, List<StageData>> dic_CoursePitchRarity;
        public ItemIndex() : base()
        {
            dic_CoursePitch = new Dictionary<int, List<StageData>>(IntComparer.Default);
            dic_CoursePitchRarity = new Dictionary<int, List<StageData>>(IntComparer.Default);
        }

        public override void OnInit(List<StageData> items)
        {
            // Rows are appended in input order. For example, GetBosses() values 3, 3, 5 give {3:
            // [a, b], 5: [c]} and a first-key count of 2. A second OnInit call appends to the
            // existing lists.
            foreach (StageData item in items)
            {
                List<StageData> list;
                if (dic_CoursePitch.ContainsKey(item.GetBosses()))
                {
                    list = dic_CoursePitch[item.GetBosses()];
                    list.Add(item);
                }
                else
                {
                    list = new List<StageData>();
                    list.Add(item);
                    dic_CoursePitch.Add(item.GetBosses(), list);
                }

                List<StageData> list2;
                if (dic_CoursePitchRarity.ContainsKey(item.GetTraps()))
                {
                    list2 = dic_CoursePitchRarity[item.GetTraps()];
                    list2.Add(item);
                }
                else
                {
                    list2 = new List<StageData>();
                    list2.Add(item);
                    dic_CoursePitchRarity.Add(item.GetTraps(), list2);
                }
            }
        }

        public List<StageData> GetItemsByFirstKey(int _sex)
        {
            // The dictionary indexer throws KeyNotFoundException for an absent key. The returned
            // list is the stored one, so changes made by the caller alter the index.
            return dic_CoursePitch[_sex];
        }

        public List<StageData> GetItemsBySecondKey(int _key)
        {
            return dic_CoursePitchRarity[_key];
        }

        // The two lookups under the names the treasure draw panel uses: the current group's
        // rows are keyed by the first key, the weekly group's by the second.
        public List<StageData> FindByGroup(int group)
        {
            return GetItemsByFirstKey(group);
        }

        public List<StageData> FindByWeeklyGroup(int group)
        {
            return GetItemsBySecondKey(group);
        }

        public int GetFirstKeyCount()
        {
            return dic_CoursePitch.Count;
        }
    }
}
