/*
 * Caches timed boost data from a bound record. Bind stores the record, and LoadFromSource reads
 * type-1 chunks into BuffStartTime and Charges, reads type-2 chunks into RefreshStartTime, and
 * copies the attributes into Items. Remaining times are computed on demand against the server
 * time, and CountExpired counts how many of the two timers have run out. Two further settings are
 * parsed from YAML text into ValueTwo and ValueOne.
 */
using System.Collections.Generic;
using App;
using App.Messages.Records;
using App.Protocol.Inventory2;
using App.Yaml.Documents;
using App.Yaml.Mappings;

namespace App.TimedBuffs
{
    public class TimedBuffTracker : AbstractModels.ModelBase
    {
        public Record2 Source;    //背包上次更新数据
        public List<ItemQuota> Items;

        public int Charges;
        public int BuffStartTime;
        public int RefreshStartTime;

        public int ValueTwo;
        public int ValueOne;

        public TimedBuffTracker()
        {
            Items = new List<ItemQuota>();
        }

        public void Bind(Record2 source)
        {
            Source = source;
            LoadFromSource();
        }

        /// <summary>
        /// The root must be a mapping, or temp is null and the indexer throws; int.Parse throws on
        /// non-numeric text. ParseValueOne follows the same rule with key 1.
        /// </summary>
        public void ParseValueTwo(string text)
        {
            var doc = YamlDocument.Parse(text);
            var temp = doc.GetRoot() as YamlMapping;
            ValueTwo = int.Parse(temp["2"].ToString());		//玩家当月已领取的计次数量
        }

        public void ParseValueOne(string text)
        {
            var doc = YamlDocument.Parse(text);
            var temp = doc.GetRoot() as YamlMapping;
            ValueOne = int.Parse(temp["1"].ToString());		//玩家当月VIP_月折扣
        }

        /// <summary>
        /// 把一些特殊道具单独拿出来
        /// </summary>
        public void LoadFromSource()
        {
            // If several chunks share a type, the last one wins; a type absent from the record
            // leaves its fields as they were.
            for (int i = 0; i < Source.GetChunks().Count; i++)
            {
                if(Source.GetChunks()[i].Type == 1)		//加速道具
                {
                    BuffStartTime = Source.GetChunks()[i].GetState();
                    Charges = Source.GetChunks()[i].GetFlags();
                }
                else if(Source.GetChunks()[i].Type == 2)	//加速护符
                {
                    RefreshStartTime = Source.GetChunks()[i].GetState();
                }
            }
            // Cleared first, so rebinding replaces Items rather than appending to it.
            Items.Clear();
            for (int i = 0; i < Source.GetAttributes().Count; i++)		//存储道具
            {
                Items.Add(Source.GetAttributes()[i]);
            }            
        }

        public int GetSourceType()
        {
            return Source.type;
        }

        public int GetCharges()
        {
            return Charges;                      //加速道具数量
        }

        /// <summary>
        /// Returns 0 to 2. The buff counts only when there are charges and no time left. The
        /// refresh timer counts whenever it is at or past its end, including an unset start of 0.
        /// </summary>
        public int CountExpired()
        {
            int count = 0;
            if(Charges>0 && GetRemainingBuffTime()<=0)
            {
                count = count + 1;
            }
            if(GetRemainingRefreshTime()<=0)                    //加速护符到期时
            {
                count = count + 1;
            }
            return count;
        }

        /// <summary>
        /// 加速道具使用时间（剩余）
        /// </summary>
        public int GetRemainingBuffTime()
        {
            // Example: a start of 1000 and a server time of 2000 give 1000 + 1800 - 2000 = 800
            // seconds left. The result goes negative once expired, and no charges or a start of 0
            // or less gives 0.
            if (Charges == 0)
            {
                return 0;
            }
            var now = GameGlobals.Instance().GetLocalLogic().GetServerTime();
            var end = BuffStartTime + 1800;        //加速道具使用时长为30分钟
            if (BuffStartTime <= 0)
            {
                return 0;
            }
            else
            {
                return end - now;
            }
        }

        /// <summary>
        /// 加速护符Vip到期时间（剩余）
        /// </summary>
        public int GetRemainingRefreshTime()
        {
            // The refresh window is 172800 seconds (two days) from RefreshStartTime, and the
            // result is negative once past.
            var now = GameGlobals.Instance().GetLocalLogic().GetServerTime();
            var end = RefreshStartTime + 60 * 60 * 24 * 2;
            return end - now;
        }

        public List<ItemQuota> GetItems()
        {
            return Items;
        }

        public int GetValueTwo()
        {
            return ValueTwo;
        }

        public int GetValueOne()
        {
            return ValueOne;
        }

        // The treasure draw's stage groups, which the two settings above carry: the current group
        // (setting 10101) and the weekly group (10102), in the order the fields are declared.
        public int GetCurrentGroup()
        {
            return ValueTwo;
        }

        public int GetWeeklyGroup()
        {
            return ValueOne;
        }
        
        /// <summary>
        /// Quality 1 to 7 maps to keys[0] to keys[6], so 3 gives keys[2]; anything outside that
        /// range falls back to keys[0].
        /// </summary>
        public string GetQualityColorKey(int quality)
        {
            string[] keys = { "pinzhise-baise", "pinzhise-lvse", "pinzhise-lanse", "pinzhise-zise", "pinzhise-jinse", "pinzhise-chengse", "pinzhise-hongse" };
            var temp = quality - 1;
            if(temp>=0 && temp < keys.Length)
            {
                return keys[temp];
            }
            return keys[0];
        }
    }
}
