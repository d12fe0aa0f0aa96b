/*
 * Picks the ProfileStats entry whose CurrencyAmount band contains a given number and reads two
 * summary values from the entries. It reads the base dataById by integer index 0 through Count-1
 * and relies on CurrencyAmount rising with that index; the wrappers at the top forward under other
 * names.
 */
using App.Config.Profiles;
using App.DataTables;
using ItemWrappers;

namespace App.Tables.Ranges
{
    public class LevelRangeTable : DataTable<ProfileStats>
    {
        // These methods under the names their callers use.
        public ItemRef<ProfileStats> FindByExp(int level)
        {
            return FindByRange(level);
        }

        public ItemRef<ProfileStats> GetItemByExp(int level)
        {
            return FindByRange(level);
        }

        public int GetCount()
        {
            return GetLastValue();
        }

        public int GetTalentVipLevel()
        {
            return GetFirstActiveValue();
        }

        public ItemRef<ProfileStats> FindByRange(int level)
        {
            int index = 0;
            // Example with amounts 0, 100, 250: 120 stops at index 1 since 100 <= 120 < 250, while
            // 300, or any number below 0, matches no band and falls to the last entry, index 2.
            for (int i = 0; i < dataById.Count; i++)
            {
                if (i != dataById.Count - 1)
                {
                    if (level >= (dataById[i] as ItemRef<ProfileStats>).Value.CurrencyAmount && level < (dataById[i + 1] as ItemRef<ProfileStats>).Value.CurrencyAmount)
                    {
                        index = i;
                        break;
                    }
                }
                else
                {
                    index = dataById.Count - 1;
                }
            }
            return dataById[index] as ItemRef<ProfileStats>;
        }

        public int GetFirstActiveValue()
        {
            int num = 0;
            for (int i = 0; i < dataById.Count; i++)
            {
                ProfileStats refItem = (dataById[i] as ItemRef<ProfileStats>).Value;
                // The first entry in index order whose GetStat21 is 1 supplies GetStat01; if none
                // has it, the result stays 0.
                if (refItem.GetStat21() == 1)
                {
                    num = refItem.GetStat01();
                    break;
                }
            }
            return num;
        }

        public int GetLastValue()
        {
            return (dataById[dataById.Count - 1] as ItemRef<ProfileStats>).Value.GetStat01();
        }
    }
}
