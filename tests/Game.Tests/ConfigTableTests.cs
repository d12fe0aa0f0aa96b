using System;
using System.IO;
using App.Config.Profiles;
using App.Config.Items;
using App.DataTables;
using App.Equipment;
using App.EquipTables;
using App.Net.Timing;
using App.Maps;
using App.ShopTables;
using App.Tables.Charges;
using App.Tables.Ranges;
using Game.Charges;
using Game.Stats;
using Game.Stores.Levels;
using Game.Stores.Subtypes;
using Shops;
using Xunit;
using ChargeType = GameDefinitions.GameConstants2.ChargeType;

namespace Game.Tests
{
    /// <summary>
    /// Config tables read by DataTable.LoadFromBytes from the .protodata layout: header string, Int32 count,
    /// then Int32 size and record bytes per row.
    /// </summary>
    public class ConfigTableTests
    {
        /// <summary>The .protodata layout, rows written by the record classes' own writers.</summary>
        private static byte[] Table(params Action<BinaryWriter>[] rows)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write("header");
            w.Write(rows.Length);
            foreach (Action<BinaryWriter> row in rows)
            {
                var rec = new MemoryStream();
                var rw = new BinaryWriter(rec);
                row(rw);
                rw.Flush();
                w.Write((int)rec.Length);
                w.Write(rec.ToArray());
            }
            w.Flush();
            return ms.ToArray();
        }

        private static Action<BinaryWriter> Charge(ChargeType type, int rmb)
        {
            return w => new ChargeRecord { id = type, rmb = rmb }.Serialize(w);
        }

        private static Action<BinaryWriter> Vip(int level, int amount, int stat21)
        {
            var row = new ProfileStats();
            row.SetStat01(level);
            row.CurrencyAmount = amount;
            row.SetStat21(stat21);
            return row.Serialize;
        }

        // Job "VIP and recharge" (ConfigManager.Charge): cost by charge type, the first row of a type wins, an unknown type gives null.
        [Fact]
        public void ChargeTableKeepsFirstRowPerType()
        {
            var table = new ChargeTable();
            table.LoadFromBytes(Table(
                Charge(ChargeType.SECRETSHOP_COST, 20),
                Charge(ChargeType.CULTURE_COST, 300),
                Charge(ChargeType.SECRETSHOP_COST, 99)));

            Assert.Equal(20, table.FindByChargeType(ChargeType.SECRETSHOP_COST).rmb);
            Assert.Equal(300, table.GetCharge(ChargeType.CULTURE_COST).rmb);
            Assert.Null(table.GetCharge(ChargeType.TEN_EVEN_CUT_COST));
        }

        // Job "VIP and recharge" (ConfigManager.Vip): rows keyed by VIP level; FindByExp picks the row whose threshold band holds the amount.
        [Fact]
        public void VipTableFindsLevelByRechargeAmount()
        {
            var table = new LevelRangeTable();
            table.LoadFromBytes(Table(Vip(0, 0, 0), Vip(1, 10, 1), Vip(2, 20, 1)));

            Assert.Equal(1, table.GetItem(1).Value.GetStat01());
            Assert.Null(table.GetItem(3));
            Assert.Equal(0, table.FindByExp(9).Value.GetStat01());
            Assert.Equal(1, table.FindByExp(10).Value.GetStat01());
            Assert.Equal(1, table.FindByExp(19).Value.GetStat01());
            Assert.Equal(2, table.FindByExp(5000).Value.GetStat01());
            Assert.Equal(2, table.GetCount());
            Assert.Equal(1, table.GetTalentVipLevel());
        }

        // Job "Normal shop" (GameHelpers.FindShopItem): goods grouped by their first value, in file order; an unknown value gives null.
        [Fact]
        public void ShopTableGroupsGoodsByFirstValue()
        {
            Action<BinaryWriter> Goods(int id, int first)
            {
                var row = new ShopEntry { id = id };
                row.SetFirstValue(first);
                return row.Serialize;
            }
            var table = new ShopTable();
            table.LoadFromBytes(Table(Goods(1, 500), Goods(2, 600), Goods(3, 500)));

            Assert.Equal(new[] { 1, 3 }, table.TryGetGroup(500).ConvertAll(g => g.Value.id));
            Assert.Null(table.TryGetGroup(700));
            Assert.Equal(600, table.GetItem(2).Value.GetFirstValue());
        }

        // Job "Talents" (ConfigManager.Talent, TalentPanel/PassiveSkillCalculator): talents grouped by profession, looked up by id and by profession.
        [Fact]
        public void TalentTableGroupsByProfession()
        {
            Action<BinaryWriter> Talent(int id, int profession, int type)
            {
                var row = new ItemConfig { id = id, name = "经脉", icon = "", Des = "" };
                row.SetStat2(profession);
                row.SetStat3(type);
                return row.WriteTo;
            }
            var table = new MapTable();
            table.LoadFromBytes(Table(Talent(11, 1, 0), Talent(12, 1, 1), Talent(21, 2, 1)));

            Assert.Equal(new[] { 11, 12 }, table.GetByProfession(1).ConvertAll(t => t.Value.id));
            Assert.Equal(new[] { 12 }, table.GetByProfessionAndType(1, 1).ConvertAll(t => t.Value.id));
            Assert.Equal("经脉", table.GetTalent(2, 21).name);
            Assert.Null(table.GetTalent(1, 21));
            Assert.Equal(2, table.GetItem(21).Value.GetStat2());
        }

        // Job "Enhance equipment" (ConfigManager equip-slot table: unlock level per slot, the level-up handler's HasLevel); rows carry nested messages.
        [Fact]
        public void EquipSlotTableReadsNestedRows()
        {
            Action<BinaryWriter> Slot(GameDefinitions.GameConstants2.EquipSlot slot, int level, int first, int second)
            {
                var row = new EquipmentData { level = level };
                row.SetSlot(slot);
                var a = new DurationMessage();
                a.SetDurationMs(first);
                var b = new DurationMessage();
                b.SetDurationMs(second);
                row.SetFirstNode(a);
                row.SetSecondNode(b);
                return row.Serialize;
            }
            var table = new EquipTable();
            table.LoadFromBytes(Table(
                Slot(GameDefinitions.GameConstants2.EquipSlot.Weapon, 1, 300, -1),
                Slot(GameDefinitions.GameConstants2.EquipSlot.Head, 15, 0, 70000)));

            EquipmentData head = table.GetBySlot(GameDefinitions.GameConstants2.EquipSlot.Head).Value;
            Assert.Equal(15, head.level);
            Assert.Equal(70000, head.GetSecondNode().GetDurationMs());
            Assert.Equal(-1, table.GetBySlot(GameDefinitions.GameConstants2.EquipSlot.Weapon).Value.GetSecondNode().GetDurationMs());
            Assert.True(table.HasLevel(15));
            Assert.False(table.HasLevel(2));
        }

        // Job "Online rewards, sign-in" (SignRewardPanel): the reward row for a signed-day count is the first threshold above it, rows in any order.
        [Fact]
        public void SignInRewardFollowsSignedDays()
        {
            Action<BinaryWriter> Reward(int number, int days)
            {
                var row = new StatBlock2 { number = number };
                row.SetHealth(days);
                return row.WriteTo;
            }
            var table = new LevelSelector();
            table.LoadFromBytes(Table(Reward(3, 28), Reward(1, 7), Reward(2, 14)));

            Assert.Equal(1, table.FindBySignedCount(0).number);
            Assert.Equal(2, table.FindBySignedCount(7).number);
            Assert.Equal(3, table.FindBySignedCount(27).number);
            Assert.Equal(3, table.FindBySignedCount(90).number);
        }

        // Job "Tower challenge" (RushPageController): a floor's battles filtered by subtype; an unknown floor gives an empty list, not null.
        [Fact]
        public void RushBattlesByFloorAndSubtype()
        {
            Action<BinaryWriter> Battle(int floor, int subtype, int id)
            {
                var row = new App.Stats4.CombatStats();
                row.SetStat01(floor);
                row.SetStat02(subtype);
                row.SetStat03(id);
                return row.WriteTo;
            }
            var table = new SubtypeItemStore();
            table.LoadFromBytes(Table(Battle(1, 0, 10), Battle(1, 1, 11), Battle(2, 1, 21), Battle(1, 1, 12)));

            Assert.Equal(new[] { 11, 12 }, table.GetByKeyAndSubtype(1, 1).ConvertAll(b => b.GetStat03()));
            Assert.Empty(table.GetByKeyAndSubtype(3, 1));
            Assert.Null(table.GetByKey(3));
        }

        // Job "Souls" (ConfigManager.ServantExtend: a locked soul slot's price by its unlock stage): a row from a newer table,
        // with a field 3 (a varint 10) between id and amount, is read as before, the field skipped.
        [Fact]
        public void ServantExtendRowSkipsAFieldItDoesNotKnow()
        {
            var table = new DataTable<Messages.Counters.IdAmountRecord>();
            table.LoadFromBytes(Table(
                new Messages.Counters.IdAmountRecord { id = 1, Amount = 50 }.WriteFields,
                w => w.Write(new byte[] { 1 << 3, 2, 3 << 3, 10, 2 << 3, 100 })));

            Assert.Equal(50, table.GetItem(1).Value.Amount);
            Assert.Equal(100, table.GetItem(2).Value.Amount);
        }

        internal static string FindRepoRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Assert.NotNull(dir);
            return dir;
        }
    }
}
