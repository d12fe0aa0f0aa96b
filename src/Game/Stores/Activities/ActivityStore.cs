/*
 * Keeps the loaded ProfileRecord rows as a list and looks up a single row by activity id through
 * the inherited FindItem.
 */
using System.Collections.Generic;
using App.DataTables;
using ItemWrappers;
using ProfileMessages;

namespace Game.Stores.Activities
{
    public class ActivityStore : DataTable<ProfileRecord>
    {

        /// <summary>
        /// Holds the same list instance OnInit receives, so GetItems returns it without copying;
        /// until OnInit runs it is the empty list from the constructor.
        /// </summary>
        private List<ProfileRecord> item;
        public override void OnInit(List<ProfileRecord> items)
        {
            base.OnInit(items);
            item = items;
        }
        public List<ProfileRecord> GetItems()
        {
            return item;
        }
        public ProfileRecord FindByActivityId(int activityId)
        {
            // The predicate matches rows whose GetField8 value equals activityId; a null wrapper
            // from FindItem becomes a null result.
            ItemRef<ProfileRecord> data = FindItem(itm => itm.Value.GetField8() == activityId);
            if(data != null)
            {
                return data.Value;
            }
            return null;
        }
        public ActivityStore()
        {
            item = new List<ProfileRecord>();
        }
    }
}
