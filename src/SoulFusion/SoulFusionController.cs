/*
 * Holds the state behind a soul fusion screen. Uid-keyed dictionaries of entries and slots are
 * kept in step with server messages, alongside a short list of recent results, counters read from
 * activity records, and per-colour soul totals built from order lines. The update methods write
 * this state; the getters and text helpers read it for display. The incremental path of
 * RebuildItems keeps adding into CountsById and the soul totals until Reset clears them. Data
 * tables, localized strings and server time all come through the GameGlobals singleton.
 */
using System.Collections.Generic;
using Activity.Records;
using App;
using App.Bindings3;
using App.Text2;
using App.Wire.Contact;
using ArmyEvents;
using AbstractModels;
using App.Protocol;
using Catalog;
using Client.Utilities;
using GameDefinitions;
using Heroes;
using Models.Ids;
using Orders;
using Protocol.Events;
using Protocol.Inventories;
using Rewards2;
using Social;

namespace SoulFusion
{
    public class SoulFusionController : ModelBase
    {
        /// <summary>
        /// EntriesById is filled from the first slot list and SecondaryEntriesById from the second,
        /// each keyed by the record's uid.
        /// </summary>
        public Dictionary<int, PlayerStats> EntriesById;
        public Dictionary<int, PlayerStats> SecondaryEntriesById;
        public Profile3 FusionConfig;
        public List<Contact2> RecentResults;
        /// <summary>
        /// MaxSlots is set through SetSlotCount and compared against the size of SlotsById in
        /// HasEnoughSlots.
        /// </summary>
        public int MaxSlots;
        /// <summary>
        /// Holds the last Product passed to UpdateSlots; it is null before the first call, and
        /// GetSlotStateCount dereferences it.
        /// </summary>
        private Product slotState;
        public Dictionary<int, PlayerRecord> SlotsById;
        public string CountText;
        public string ItemNameText;
        public int CurrentCount;
        public int LimitCount;
        public RewardData LastItem;
        /// <summary>
        /// Maps a card id to how many times it has appeared across incremental RebuildItems calls;
        /// only Reset clears it.
        /// </summary>
        public Dictionary<int, int> CountsById;
        public List<RewardData> Items;
        /// <summary>
        /// The per-colour counts start at 1 here and in Reset, while the totals start at 0.
        /// </summary>
        public int BlueSoulCount;
        public int PurpleSoulCount;
        public int GoldenSoulCount;
        public int BlueSoulTotal;
        public int PurpleSoulTotal;
        public int GoldenSoulTotal;
        public string ActionText;
        public int ItemCount;
        public int RemainingFreeCount;
        /// <summary>
        /// Set to the last uid that UpdateEntries removed from either dictionary; it keeps that
        /// value until another removal happens.
        /// </summary>
        public int LastRemovedId;

        public SoulFusionController()
        {
            EntriesById = new Dictionary<int, PlayerStats>();
            SecondaryEntriesById = new Dictionary<int, PlayerStats>();
            SlotsById = new Dictionary<int, PlayerRecord>();
            CountsById = new Dictionary<int, int>();
            Items = new List<RewardData>();
            BlueSoulCount = 1;
            PurpleSoulCount = 1;
            GoldenSoulCount = 1;
        }

        /// <summary>
        /// Order.Total 1 rebuilds Items with one slot per order line; any other value runs the
        /// incremental path further down. The rebuild clears only Items and ItemCount, so the soul
        /// totals keep adding onto earlier values unless Reset runs first.
        /// </summary>
        public void RebuildItems(Order order)
        {
            if (order.Total == 1)
            {
                Items.Clear();
                ItemCount = 0;

                Dictionary<int, int> hashIndex = new Dictionary<int, int>();
                for (int j = 0; j < order.Lines.Count; j++)
                {
                    // Lines whose Y is non-zero become null placeholders, which keeps Items[j]
                    // aligned with order.Lines[j]; SetItem writes by that same column index.
                    if (order.Lines[j].GetY() == 0)
                    {
                        RewardData tmpitemData = new RewardData(null);
                        tmpitemData.Index = j;
                        // MaxCount holds the card id from the line's X; it serves as the grouping
                        // key, and it selects the RefineSoulCard row that supplies Quality, Type
                        // and Name.
                        tmpitemData.MaxCount = order.Lines[j].GetX();
                        tmpitemData.Quality = GameGlobals.Instance().GetDataManager().RefineSoulCard().GetItem(order.Lines[j].GetX()).Common.GetAmount();
                        tmpitemData.Type = GameGlobals.Instance().GetDataManager().RefineSoulCard().GetItem(order.Lines[j].GetX()).Common.GetRewardType();
                        tmpitemData.Name = GameGlobals.Instance().GetDataManager().RefineSoulCard().GetItem(order.Lines[j].GetX()).Common.icon;
                        tmpitemData.MinCount = order.Lines[j].GetY();
                        Items.Add(tmpitemData);
                        ItemCount++;
                    }
                    else
                    {
                        Items.Add(null);
                    }
                }
                // This loop visits every entry of Items, so each non-null entry is added to the
                // totals and to hashIndex.
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i] != null)
                    {
                        //没有相同的id出现的话直接加载道列表,如果是合并的话，更改itemCount
                        if (hashIndex.ContainsKey(Items[i].MaxCount))
                        {
                            Items[i].Weight++;
                            hashIndex[Items[i].MaxCount]++;
                            switch (Items[i].Type)
                            {
                                case GameConstants2.RewardType.BLUE_SOUL:
                                    // The colour count ends up holding the merge count of
                                    // whichever id of that colour was merged most recently, not a
                                    // sum over all ids.
                                    BlueSoulCount = hashIndex[Items[i].MaxCount];
                                    Items[i].Count = BlueSoulCount;
                                    BlueSoulTotal += Items[i].Quality * BlueSoulCount;
                                    break;
                                case GameConstants2.RewardType.GOLDEN_SOUL:
                                    GoldenSoulCount = hashIndex[Items[i].MaxCount];
                                    Items[i].Count = GoldenSoulCount;
                                    GoldenSoulTotal += Items[i].Quality * GoldenSoulCount;
                                    break;
                                case GameConstants2.RewardType.PURPLE_SOUL:
                                    PurpleSoulCount = hashIndex[Items[i].MaxCount];
                                    Items[i].Count = PurpleSoulCount;
                                    PurpleSoulTotal += Items[i].Quality * PurpleSoulCount;
                                    break;
                            }
                        }
                        else
                        {
                            switch (Items[i].Type)
                            {
                                case GameConstants2.RewardType.BLUE_SOUL:
                                    BlueSoulTotal += Items[i].Quality;
                                    break;
                                case GameConstants2.RewardType.GOLDEN_SOUL:
                                    GoldenSoulTotal += Items[i].Quality;
                                    break;
                                case GameConstants2.RewardType.PURPLE_SOUL:
                                    PurpleSoulTotal += Items[i].Quality;
                                    break;
                            }
                            hashIndex.Add(Items[i].MaxCount, 1);
                        }
                    }
                }
                return;
            }
            // Every line whose Y is not 1 is processed, and each one replaces LastItem, so after
            // the loop LastItem describes only the last such line. ItemCount keeps growing across
            // calls until Reset.
            for (int i = 0; i < order.Lines.Count; i++)
            {
                if (order.Lines[i].GetY() != 1)
                {
                    ItemCount++;
                    LastItem = new RewardData(null);
                    LastItem.Index = i;
                    LastItem.MaxCount = order.Lines[i].GetX();
                    LastItem.Quality = GameGlobals.Instance().GetDataManager().RefineSoulCard().GetItem(order.Lines[i].GetX()).Common.GetAmount();
                    LastItem.Type = GameGlobals.Instance().GetDataManager().RefineSoulCard().GetItem(order.Lines[i].GetX()).Common.GetRewardType();
                    LastItem.Name = GameGlobals.Instance().GetDataManager().RefineSoulCard().GetItem(order.Lines[i].GetX()).Common.icon;
                    LastItem.MinCount = order.Lines[i].GetY();
                    //没有相同的id出现的话直接加载道列表,如果是合并的话，更改itemCount
                    if (CountsById.ContainsKey(LastItem.MaxCount))
                    {
                        LastItem.Weight++;
                        CountsById[LastItem.MaxCount]++;
                        switch (LastItem.Type)
                        {
                            case GameConstants2.RewardType.BLUE_SOUL:
                                BlueSoulCount = CountsById[LastItem.MaxCount];
                                LastItem.Count = BlueSoulCount;
                                BlueSoulTotal += LastItem.Quality * BlueSoulCount;
                                break;
                            case GameConstants2.RewardType.GOLDEN_SOUL:
                                GoldenSoulCount = CountsById[LastItem.MaxCount];
                                LastItem.Count = GoldenSoulCount;
                                GoldenSoulTotal += LastItem.Quality * GoldenSoulCount;
                                break;
                            case GameConstants2.RewardType.PURPLE_SOUL:
                                PurpleSoulCount = CountsById[LastItem.MaxCount];
                                LastItem.Count = PurpleSoulCount;
                                PurpleSoulTotal += LastItem.Quality * PurpleSoulCount;
                                break;
                        }
                    }
                    else
                    {
                        switch (LastItem.Type)
                        {
                            case GameConstants2.RewardType.BLUE_SOUL:
                                BlueSoulTotal += LastItem.Quality;
                                break;
                            case GameConstants2.RewardType.GOLDEN_SOUL:
                                GoldenSoulTotal += LastItem.Quality;
                                break;
                            case GameConstants2.RewardType.PURPLE_SOUL:
                                PurpleSoulTotal += LastItem.Quality;
                                break;
                        }
                        CountsById.Add(LastItem.MaxCount, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Flags 1 adds every uid not yet present and leaves existing records unchanged. Flags 0
        /// does the same, skipped when FirstSlots is null or both lists are empty, and then removes
        /// the uids listed in Numbers. Any other flag value changes nothing.
        /// </summary>
        public void UpdateEntries(Inventory3 inventory)
        {
            if (inventory.Flags() == 1)
            {
                for (int b = 0; b < inventory.FirstSlots().Count; b++)
                {
                    if (!EntriesById.ContainsKey(inventory.FirstSlots()[b].uid))
                    {
                        EntriesById.Add(inventory.FirstSlots()[b].uid, inventory.FirstSlots()[b]);
                    }
                }
                for (int c = 0; c < inventory.SecondSlots().Count; c++)
                {
                    if (!SecondaryEntriesById.ContainsKey(inventory.SecondSlots()[c].uid))
                    {
                        SecondaryEntriesById.Add(inventory.SecondSlots()[c].uid, inventory.SecondSlots()[c]);
                    }
                }
                return;
            }
            if (inventory.Flags() == 0)
            {
                if (inventory.FirstSlots() != null)
                {
                    if (inventory.FirstSlots().Count > 0 || inventory.SecondSlots().Count > 0)
                    {
                        for (int d = 0; d < inventory.FirstSlots().Count; d++)
                        {
                            if (!EntriesById.ContainsKey(inventory.FirstSlots()[d].uid))
                            {
                                EntriesById.Add(inventory.FirstSlots()[d].uid, inventory.FirstSlots()[d]);
                            }
                        }
                        for (int e = 0; e < inventory.SecondSlots().Count; e++)
                        {
                            if (!SecondaryEntriesById.ContainsKey(inventory.SecondSlots()[e].uid))
                            {
                                SecondaryEntriesById.Add(inventory.SecondSlots()[e].uid, inventory.SecondSlots()[e]);
                            }
                        }
                    }
                }
                // A uid present in both dictionaries is removed from both; LastRemovedId ends up
                // as the last uid removed in this loop.
                for (int f = 0; f < inventory.Numbers().Count; f++)
                {
                    if (EntriesById.ContainsKey(inventory.Numbers()[f]))
                    {
                        EntriesById.Remove(inventory.Numbers()[f]);
                        LastRemovedId = inventory.Numbers()[f];
                    }
                    if (SecondaryEntriesById.ContainsKey(inventory.Numbers()[f]))
                    {
                        SecondaryEntriesById.Remove(inventory.Numbers()[f]);
                        LastRemovedId = inventory.Numbers()[f];
                    }
                }
            }
        }

        /// <summary>
        /// Height 1 only adds new uids. Any other height replaces the value of existing uids, adds
        /// new ones, and then removes the uids in Codes, so a uid that appears in both Items and
        /// Codes ends up absent.
        /// </summary>
        public void UpdateSlots(Product product)
        {
            slotState = product;
            if (product.Height == 1)
            {
                for (int b = 0; b < product.Items.Count; b++)
                {
                    if (!SlotsById.ContainsKey(product.Items[b].uid))
                    {
                        SlotsById.Add(product.Items[b].uid, product.Items[b]);
                    }
                }
                return;
            }
            for (int c = 0; c < product.Items.Count; c++)
            {
                if (!SlotsById.ContainsKey(product.Items[c].uid))
                {
                    SlotsById.Add(product.Items[c].uid, product.Items[c]);
                }
                else
                {
                    // Remove followed by Add has the same effect as assigning through the indexer:
                    // the uid ends up mapped to the new record.
                    SlotsById.Remove(product.Items[c].uid);
                    SlotsById.Add(product.Items[c].uid, product.Items[c]);
                }
            }
            for (int d = 0; d < product.Codes.Count; d++)
            {
                if (SlotsById.ContainsKey(product.Codes[d]))
                {
                    SlotsById.Remove(product.Codes[d]);
                }
            }
        }

        public void SetConfig(Profile3 config)
        {
            FusionConfig = config;
        }

        /// <summary>
        /// A timestamp of 1 takes the event log's entries and keeps only the last four, dropping
        /// from the front; six entries become the last four. Other values trim the current list to
        /// four, then append the log's first entry, leaving at most five. That path needs
        /// RecentResults already set and at least one entry in the log.
        /// </summary>
        public void TrimResults(EventLog eventLog)
        {
            if (eventLog.GetTimestamp() == 1)
            {
                RecentResults = eventLog.GetEntries();
                while (RecentResults.Count > 4)
                {
                    // Remove deletes the first occurrence of the given element, which is the
                    // element at index 0, so each pass drops the oldest result.
                    RecentResults.Remove(RecentResults[0]);
                }
                return;
            }
            while (RecentResults.Count > 4)
            {
                RecentResults.Remove(RecentResults[0]);
            }
            RecentResults.Add(eventLog.GetEntries()[0]);
        }

        public void SetSlotCount(int count)
        {
            MaxSlots = count;
        }

        public void SetLabel(Binding binding)
        {
            ActionText = binding.GetTarget().GetLabel();
        }

        public string GetLabel()
        {
            return ActionText;
        }

        public void RefreshCounts(ArmyEvent armyEvent)
        {
            // The cast goes through object, so it compiles for any ArmyEvent but throws
            // InvalidCastException at runtime when the object is not an IdsRecord.
            IdsRecord msg = (IdsRecord)(object)armyEvent;
            Dictionary<int, ActivityRecord> activityInfo = GameGlobals.Instance().GetLocalPlayerState().Activities.Activities;
            for (int d = 0; d < msg.Ids.Count; d++)
            {
                if (msg.Ids[d] == 6004 && activityInfo.ContainsKey(6004))
                {
                    CurrentCount = activityInfo[6004].Number;
                    LimitCount = activityInfo[6004].Limit;
                    // Trace: with Number 2 and Limit 5, the text shows 3 in green, and the
                    // threshold and icon key come from ShuffleCard row 3 (CurrentCount + 1). The
                    // ShuffleCard table needs a row for every count below the limit.
                    if (CurrentCount < LimitCount)
                    {
                        CountText = GameGlobals.Instance().GetCurrentUserData().FormatString("lianhun-haikemianfeixipai", new object[] { "Count", ColorPalette.GreenColor + (LimitCount - CurrentCount) + ColorPalette.DefaultColor, "Num", GameGlobals.Instance().GetDataManager().ShuffleCard().GetItem(CurrentCount + 1).Common.GetThreshold() });
                        ItemNameText = GameHelpers.GetWalletIconKey((int)GameGlobals.Instance().GetDataManager().ShuffleCard().GetItem(CurrentCount + 1).Common.GetConditionType());
                    }
                    else
                    {
                        CountText = GameGlobals.Instance().GetCurrentUserData().GetString("lianhun-wuxipaicishu");
                        // When no count remains, the item name is the literal four-letter text
                        // "null", not a null reference.
                        ItemNameText = "null";
                    }
                }
                if (msg.Ids[d] == 6005 && activityInfo.ContainsKey(6005))
                {
                    // The remaining free count is Limit minus Number taken from the activity
                    // record, so it goes negative if Number passes Limit.
                    RemainingFreeCount = activityInfo[6005].Limit - activityInfo[6005].Number;
                }
            }
        }

        public bool CanFuse()
        {
            // Both counts are 0 until RefreshCounts sets them, so this returns false before then.
            if (CurrentCount < LimitCount)
            {
                return true;
            }
            else
            { return false; }
        }

        public string GetConditionText(GameConstants2.ConditionType _type)
        {
            GameConstants2.ConditionType conditionType = _type;
            switch (conditionType)
            {
                case GameConstants2.ConditionType.CONDITION_MONEY:
                    return GameGlobals.Instance().GetCurrentUserData().GetString("money");

                case GameConstants2.ConditionType.CONDITION_RMB:
                    return GameGlobals.Instance().GetCurrentUserData().GetString("rmb");
            }
            // Condition types other than the two handled cases give an empty string.
            return "";
        }

        public RewardData GetLastItem()
        {
            return LastItem;
        }

        public int GetItemCount()
        {
            return ItemCount;
        }

        public string GetBlueSoulText()
        {
            // A positive total becomes a green-prefixed number; zero or a negative total gives a
            // single space, so the label is never empty.
            if (BlueSoulTotal > 0)
            {
                return ColorPalette.GreenColor + BlueSoulTotal;
            }
            else
            {
                return " ";
            }
        }

        public string GetPurpleSoulText()
        {
            if (PurpleSoulTotal > 0)
            {
                return ColorPalette.GreenColor + PurpleSoulTotal;
            }
            else
            {
                return " ";
            }
        }

        public string GetGoldenSoulText()
        {
            if (GoldenSoulTotal > 0)
            {
                return ColorPalette.GreenColor + GoldenSoulTotal;
            }
            else
            {
                return " ";
            }
        }

        public List<RewardData> GetItems()
        {
            return Items;
        }

        public void SetItem(int _col, RewardData data)
        {
            // _col must be a valid index into Items, which RebuildItems sizes to the order's line
            // count; otherwise ArgumentOutOfRangeException is thrown.
            Items[_col] = data;
        }

        public string GetCountText()
        {
            return CountText;
        }

        public string GetItemNameText()
        {
            return ItemNameText;
        }

        public int GetRemainingFreeCount()
        {
            return RemainingFreeCount;
        }

        public void Reset()
        {
            // Clears only the incremental state that RebuildItems accumulates; Items, the entry
            // and slot dictionaries, and the activity counters are kept.
            BlueSoulCount = 1;
            PurpleSoulCount = 1;
            GoldenSoulCount = 1;
            BlueSoulTotal = 0;
            PurpleSoulTotal = 0;
            GoldenSoulTotal = 0;
            CountsById.Clear();
            LastItem = null;
            ItemCount = 0;
        }

        public int GetCurrentCount()
        {
            return CurrentCount;
        }

        public List<Contact2> GetRecentResults()
        {
            return RecentResults;
        }

        public int GetSlotCount()
        {
            return MaxSlots;
        }

        public Dictionary<int, PlayerStats> GetEntriesById()
        {
            return EntriesById;
        }

        public Dictionary<int, PlayerStats> GetSecondaryEntriesById()
        {
            return SecondaryEntriesById;
        }

        public Profile3 GetConfig()
        {
            return FusionConfig;
        }

        public int GetSlotStateCount()
        {
            // UpdateSlots must have run first, because slotState is null until then.
            return slotState.Depth;
        }

        public Product GetSlotState()
        {
            return slotState;
        }

        public int GetRemainingTimeA(int startTime)
        {
            // Remaining seconds are start plus 3600 minus server time, negative once that hour has
            // passed; a start of 1000 and a server time of 2000 give 2600.
            int now = GameGlobals.Instance().GetLocalLogic().GetServerTime();
            int endTime = startTime + 3600;
            return endTime - now;
        }

        public int GetRemainingTimeB(int startTime)
        {
            // Same computation as GetRemainingTimeA.
            int now = GameGlobals.Instance().GetLocalLogic().GetServerTime();
            int endTime = startTime + 3600;
            return endTime - now;
        }

        public int GetRemainingTimeC(int startTime)
        {
            // Same computation as GetRemainingTimeA.
            int now = GameGlobals.Instance().GetLocalLogic().GetServerTime();
            int endTime = startTime + 3600;
            return endTime - now;
        }

        public int GetRemainingTimeD(int startTime)
        {
            // Same computation as GetRemainingTimeA.
            int now = GameGlobals.Instance().GetLocalLogic().GetServerTime();
            int endTime = startTime + 3600;
            return endTime - now;
        }

        public bool HasEnoughSlots()
        {
            // Returns true only when SlotsById holds more than MaxSlots entries; with MaxSlots 3,
            // three entries give false and four give true.
            if (SlotsById.Count < MaxSlots + 1)
            {
                return false;
            }
            return true;
        }

        public Dictionary<int, PlayerRecord> GetSlotsById()
        {
            return SlotsById;
        }

        public string GetSoulBadgeKey(int quality)
        {
            // Qualities 0, 1 and 2 each map to a fixed key; any other quality gives an empty
            // string.
            if (quality == 2)
            {
                return "huntuzhangjin";
            }
            if (quality == 0)
            {
                return "huntuzhanglan";
            }
            if (quality == 1)
            {
                return "huntuzhangzi";
            }
            return "";
        }

        public string GetFusionModeText(int mode)
        {
            // -1 and 0 each select their own string; every other mode, negatives below -1
            // included, selects the third.
            if (mode == -1)
            {
                return GameGlobals.Instance().GetCurrentUserData().GetString("lianhun-ziyou");
            }
            if (mode == 0)
            {
                return GameGlobals.Instance().GetCurrentUserData().GetString("lianhun-qizhu");
            }
            return GameGlobals.Instance().GetCurrentUserData().GetString("lianhun-qinu");
        }

        public int GetLastRemovedId()
        {
            return LastRemovedId;
        }
    }
}
