/*
 * Picks the StatBlock2 row for a given point value. It sorts the rows by GetHealth and returns the
 * first row whose value is above the input. FindByLevel and FindBySignedCount share this lookup.
 * GetItems and GetStatBlockList return the same list, which the lookup reorders in place.
 */
using System;
using System.Collections.Generic;
using App.DataTables;
using Game.Stats;




namespace Game.Stores.Levels
{
    public class LevelSelector : DataTable<StatBlock2>
    {
        // These methods under the names their callers use.
        public List<StatBlock2> GetStatBlockList()
        {
            return GetItems();
        }

        public StatBlock2 FindBySignedCount(int rankPoint)
        {
            return FindByLevel(rankPoint);
        }

       private List<StatBlock2> Item;

        public override void OnInit(List<StatBlock2> items)
        {
            base.OnInit(items);
            Item = items;
        }

        public List<StatBlock2> GetItems()
        {
            return Item;
        }
        public StatBlock2 FindByLevel(int rankPoint)
        {
            // The list is sorted on every call, and because it is sorted in place, the order
            // GetItems hands out changes as well.
            Item.Sort(SortFunc);
            for (int i = 0; i < Item.Count; i++)
            {

                // The comparison is strict. With health values 10, 20 and 30, a rankPoint of 10
                // returns the row with 20, and any rankPoint of 30 or more falls through to the
                // last row.
                if (rankPoint < Item[i].GetHealth())
                {
                    return Item[i];

                }
            }
            // This fallback gives the row with the highest health, and it throws
            // ArgumentOutOfRangeException when the list is empty.
            return Item[Item.Count - 1];
        }

        private int SortFunc(StatBlock2 a, StatBlock2 b)
        {
            // Orders rows by ascending GetHealth; equal health values are compared by hash code.
            if (a.GetHealth() > b.GetHealth())
                return 1;
            if (a.GetHealth() < b.GetHealth())
                return -1;
            return a.GetHashCode() - b.GetHashCode();
        }

        public LevelSelector()
        {
            Item = new List<StatBlock2>();

        }
    }
}
