/*
 * Keeps a list of stat records in step with ledger batches and derives two numbers from it.
 * ApplyUpdate either replaces the whole list or merges the batch into it, matching records by
 * their GetHealth value. It then calls resetAttribute, which reads MaxCapacity from the level
 * table row for the main player's level and takes TotalValue from the main player's own record.
 */
using System.Collections.Generic;
using App;
using Protocol.Stats3;
using Wire.Ledger;

namespace Progression
{
    public class ItemBag
    {
        public List<StatBlock2> ItemList;

        public int TotalValue;
        public int MaxCapacity;

        public ItemBag()
        {
            ItemList = new List<StatBlock2>();
        }

        public void ApplyUpdate(LedgerBatch batch)
        {
            // Flag value 1 means a full replacement; any other flag value merges the batch into
            // the current list.
            if (batch.GetFlags() == 1)
            {
                ItemList.Clear();
                foreach (var _rewardinfo in batch.GetItems())
                {
                    ItemList.Add(_rewardinfo);
                }
                
            }
            else
            {
                // On an empty list the batch is appended as it is, so records sharing a key within
                // the same batch are all kept.
                if (ItemList.Count == 0)
                {
                    for (int i = 0; i < batch.GetItems().Count; i++)
                    {
                        ItemList.Add(batch.GetItems()[i]);
                    }
                }
                else
                {
                    // Each batch record replaces the first list record with the same key, or is
                    // appended if none matches. For example, keys [5, 9] merged with [9, 12] give
                    // [5, 9 (new), 12]. An appended record can be matched by later records in the
                    // same batch.
                    for (int i = 0; i < batch.GetItems().Count; i++)
                    {
                        int ifRepeat = 0;
                        for (; ifRepeat < ItemList.Count; ifRepeat++)
                        {
                            if (batch.GetItems()[i].GetHealth() == ItemList[ifRepeat].GetHealth())
                            {
                                ItemList[ifRepeat] = batch.GetItems()[i];
                                break;
                            }
                           
                        }
                        // The inner loop runs to the end only when no key matched, which is when
                        // the record is appended.
                        if(ifRepeat >= ItemList.Count)
                        {
                            ItemList.Add(batch.GetItems()[i]);
                        }
                    }
                }
            }

            resetAttribute();
        }

        void resetAttribute()
        {
            // The level table must have a row for the main player's current level, because
            // GetItem's result is dereferenced directly.
            MaxCapacity = GameGlobals.Instance().GetDataManager().GetCurrencyLevelTable().GetItem(GameGlobals.GetMainPlayer().GetInfo().Level).Common.GetValue1();

            foreach (var _item in ItemList)
            {
                // The main player's own entry is keyed by the player id or by 0 (MinRoleId, the own
                // row in the partner lists).
                if (_item.GetHealth() == GameGlobals.GetMainPlayer().GetInfo().Uid || _item.GetHealth() == 0)
                {
                    // The first matching record supplies the sum of its four stats. If no record
                    // matches, TotalValue keeps its previous value.
                    TotalValue = _item.GetStamina() + _item.GetEvasion() + _item.GetLuck() + _item.GetCritical();
                    break;
                }
            }

        }

    }
}
