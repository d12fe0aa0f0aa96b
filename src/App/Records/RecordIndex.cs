/*
 * Groups stat records by id into lists on load. GetRecordsById returns a group, FindRecord picks
 * the first record in a group with a given num, and GetRecordKeyCount reports the number of
 * distinct ids.
 */
using App.Net.Records;
using global::App.Collections2;

using System.Collections.Generic;
namespace App.Records
{
    public class RecordIndex : App.DataTables.DataTable<StatRecord>
    {

        private Dictionary<int, List<StatRecord>> dic;

        public RecordIndex() : base()
        {
            dic = new Dictionary<int, List<StatRecord>>(IntComparer.Default);
        }

        public override void OnInit(List<StatRecord> items)
        {
            foreach (StatRecord item in items)
            {
                List<StatRecord> list;
                if (dic.ContainsKey(item.id))
                {
                    list = dic[item.id];
                    
                    list.Add(item);
                }
                else
                {
                    list = new List<StatRecord>();
                    list.Add(item);
                    dic.Add(item.id, list);
                }
            }
        }

        public List<StatRecord> GetRecordsById(int _id)
        {
            // An absent id throws KeyNotFoundException, here and in FindRecord. The returned list
            // is the stored one.
            return dic[_id];
        }

        public StatRecord FindRecord(int _id, int _num)
        {
            List<StatRecord> list = dic[_id];
            foreach (StatRecord item in list)
            {
                if (item.num == _num)
                    return item;
            }
            // Null means the id exists but no record has that num.
            return null;
        }

        public int GetRecordKeyCount()
        {
            return dic.Count;
        }
    }
}
