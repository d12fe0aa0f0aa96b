using System.Collections.Generic;
using System.IO;
using App.Messages.IntLists;
using App.Protocol.Versions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Server packet bodies written by their class's writer and decoded the way the program decodes a
    /// received packet or a table record: through the shared MessageBase reader with the body length.
    /// </summary>
    public class ServerPacketTests
    {
        private static T Decode<T>(byte[] body) where T : global::MessageBase, new()
        {
            var message = new T();
            message.__na389bba635cf807a0275be8a(new BinaryReader(new MemoryStream(body)), body.Length);
            return message;
        }

        // Job "Log in and choose a server": S2C #2 (NetLoginReturn); NetManager takes the result code from the minor version.
        [Fact]
        public void LoginReturnDecodesVersionAndLeavesUnsentFieldsAbsent()
        {
            var sent = new ClientVersion();
            sent.SetVersionMajor(3);
            sent.SetVersionMinor(-2);
            sent.SetRevision(300);
            sent.SetExtra("额外");
            byte[] body = sent.ToByteArray();
            Assert.Equal(sent.ComputeSize(), body.Length);

            ClientVersion got = Decode<ClientVersion>(body);
            Assert.Equal(3, got.GetVersionMajor());
            Assert.Equal(-2, got.GetVersionMinor());
            Assert.Equal(300, got.GetRevision());
            Assert.Equal("额外", got.GetExtra());
            Assert.Null(got.platformID);
        }

        // Job "First-recharge reward": S2C #237 (UnlockedIds -> NewItemIds, VipFirstCharge); a repeated field keeps every item in order.
        [Fact]
        public void UnlockedIdsKeepEveryRepeatedValue()
        {
            var sent = new IntList();
            sent.SetVersion(1);
            sent.AddValue(7);
            sent.AddValue(7);
            sent.AddValue(100000);
            byte[] body = sent.ToByteArray();

            IntList got = Decode<IntList>(body);
            Assert.Equal(new List<int> { 7, 7, 100000 }, got.GetValues());
        }

        // Job "Partners" (S2C #213 HeroStatus -> the player's formation): repeated nested entries decode in order; a nested length past the body is refused.
        [Fact]
        public void HeroStatusReadsNestedEntries()
        {
            var sent = new Wire.Catalog2.CatalogIndex();
            sent.SetPrimary(5);
            foreach (int uid in new[] { 101, 102 })
            {
                var hero = new PlayerInfo.PlayerInfoData { uid = uid, lv = uid - 100 };
                hero.SetName("英雄" + uid);
                hero.SetGuildName("");
                sent.AddItem(hero);
            }
            byte[] body = sent.Serialize();

            var got = Decode<Wire.Catalog2.CatalogIndex>(body);
            Assert.Equal(5, got.GetPrimary());
            Assert.Equal(new[] { 101, 102 }, got.GetItems().ConvertAll(h => h.uid));
            Assert.Equal("英雄102", got.GetItem(1).GetName());

            Assert.Throws<InvalidDataException>(() => Decode<Wire.Catalog2.CatalogIndex>(new byte[] { 34, 50, 8, 1 }));
        }

        // Job "Army reward" (S2C #217 TallyList -> the reward panel's goods) and the arena's records (S2C #169 TaggedItemBatch):
        // a field a newer server adds (field 3 or 4 = 10, after the known ones) is skipped, and the items before it are kept.
        [Fact]
        public void FieldsFromANewerServerAreSkipped()
        {
            var prizes = new Wire.Tally.TallyList();
            foreach (int id in new[] { 10001, 20001 })
            {
                var stack = new Game.Items4.ItemStack { itemId = id };
                stack.SetCount(5);
                prizes.AddMark(stack);
            }
            var gotPrizes = Decode<Wire.Tally.TallyList>(WithField(prizes.Serialize(), 3 << 3, 10));
            Assert.Equal(new[] { 10001, 20001 }, gotPrizes.item.ConvertAll(m => m.itemId));

            var records = new TaggedItemProto.TaggedItemBatch();
            records.Total = 1;
            var record = new Game.Battle2.BattleResultRecord { uid = 10002, name = "Lin", rank = 50 };
            record.SetTurn(1);
            record.SetSummary("pvp-1");
            records.AddItem(record);
            var gotRecords = Decode<TaggedItemProto.TaggedItemBatch>(WithField(records.Serialize(), 4 << 3, 10));
            Assert.Equal(1, gotRecords.Total);
            Assert.Equal("Lin", gotRecords.GetItem(0).name);
        }

        static byte[] WithField(byte[] body, byte tag, byte value)
        {
            var longer = new List<byte>(body) { tag, value };
            return longer.ToArray();
        }

        // Rule the receive loop rests on: a body cut short fails with EndOfStreamException instead of decoding garbage or hanging.
        [Fact]
        public void TruncatedBodyThrowsEndOfStream()
        {
            var sent = new ClientVersion();
            sent.SetVersionMajor(1);
            sent.SetExtra("a long enough extra string");
            byte[] body = sent.ToByteArray();
            byte[] cut = new byte[body.Length - 5];
            System.Array.Copy(body, cut, cut.Length);

            var got = new ClientVersion();
            Assert.Throws<EndOfStreamException>(() =>
                got.__na389bba635cf807a0275be8a(new BinaryReader(new MemoryStream(cut)), body.Length));
        }
    }
}
