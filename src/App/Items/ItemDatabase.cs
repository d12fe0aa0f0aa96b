/*
 * Indexes PairData records by their PairType id so a record can be fetched by type. OnInit fills
 * the dictionary, and LookupPairType and GetItemByPairType read it, returning null for a type that
 * was never loaded.
 */
using System.Collections.Generic;
using App.DataTables;
using Data.Pairs;
using GameDefinitions;
using ItemWrappers;

namespace App.Items
{
    public class ItemDatabase : DataTable<PairData>
    {
        // This method under the name its callers use.
        public PairData LookupPairType(GameConstants2.PairType pairType)
        {
            return GetItemByPairType(pairType);
        }

        private Dictionary<GameConstants2.PairType, PairData> itemsByPairType;

        public ItemDatabase()
        {
            itemsByPairType = new Dictionary<GameConstants2.PairType, PairData>();
        }

        public override void OnInit(List<PairData> items)
        {
            foreach (PairData reference in items)
            {
                // When two records share an id, the first one in the list is kept and later ones
                // are skipped, so Add never throws on a duplicate key.
                if (!itemsByPairType.ContainsKey(reference.id))
                {
                    itemsByPairType.Add(reference.id, reference);
                }
            }
        }

        public PairData GetItemByPairType(GameConstants2.PairType pairType)
        {
            if (itemsByPairType.ContainsKey(pairType))
            {
                return itemsByPairType[pairType];
            }
            return null;
        }

        protected override ItemRef<PairData> CreateDataItem(PairData refItem)
        {
            return new ItemRef<PairData>(refItem);
        }
    }
}
