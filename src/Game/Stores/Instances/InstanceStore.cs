/*
 * Keeps CharacterRecord rows both as the loaded list and grouped by GetField3 in TypeDict. OnInit
 * passes the rows to the base and then fills the grouping in input order. GetInstances and
 * GetByInstanceId read that grouping. An unknown id writes an error through DebugLog and returns
 * null.
 */
using System.Collections.Generic;
using App.DataTables;
using global::App.Collections2;
using CharacterMessages;
using Logging;

namespace Game.Stores.Instances
{
    public class InstanceStore : DataTable<CharacterRecord>
    {
        // This method under the name its callers use.
        public List<CharacterRecord> GetInstances(int instanceID)
        {
            return GetByInstanceId(instanceID);
        }

        /// <summary>
        /// Maps each GetField3 value to its rows in input order. A key exists only when at least
        /// one row carries it, so no stored list is empty.
        /// </summary>
        private Dictionary<int, List<CharacterRecord>> TypeDict;
        /// <summary>
        /// The same list instance OnInit received, returned directly by GetItems.
        /// </summary>
        private List<CharacterRecord> m_itemlist;
        public override void OnInit(List<CharacterRecord> items)
        {
            base.OnInit(items);
            m_itemlist = items;
            for (int i = 0; i < items.Count; i++)
            {
                if (TypeDict.ContainsKey(items[i].GetField3()))
                {
                    List<CharacterRecord> itemList = TypeDict[items[i].GetField3()];
                    itemList.Add(items[i]);
                }
                else
                {
                    List<CharacterRecord> itemList = new List<CharacterRecord>();
                    itemList.Add(items[i]);
                    TypeDict.Add(items[i].GetField3(), itemList);
                }
            }
        }

        public List<CharacterRecord> GetItems()
        {
            return m_itemlist;
        }
        public List<CharacterRecord> GetByInstanceId(int instanceID)
        {
            // The ContainsKey check avoids a KeyNotFoundException. For an unknown id such as 7,
            // the caller gets null and a log line reading "instanceID error: 7".
            if (TypeDict.ContainsKey(instanceID))
            {
                return TypeDict[instanceID];
            }
            else
            {
                DebugLog.LogError("instanceID error: " + instanceID);
                return null;
            }
        }
        public InstanceStore()
        {
            TypeDict = new Dictionary<int, List<CharacterRecord>>(IntComparer.Default);
        }
    }
}
