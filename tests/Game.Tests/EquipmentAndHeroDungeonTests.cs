using System.Reflection;
using System.IO;
using Game.LoadoutEntries;
using Game.Loadouts;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class EquipmentAndHeroDungeonTests
    {
        // Job "Put on / take off equipment": S2C #40 -> NetManager dispatch -> the player's loadouts (full list, then a change of one slot and a new slot) and EquipChange.
        [Fact]
        public void EquipmentPacketsReplaceThenMergeTheLoadouts()
        {
            string persistent = MountTests.Boot();
            int changes = 0;
            amf.EventSubscription subscription = App.Events.EventBus.Subscribe(Messages.MessageKeys.EquipChange);
            subscription.Handler = e => changes++;
            try
            {
                // Full list (revision 1): partner 7 wears equipment 10 in slot 1.
                Receive(40, Loadouts(1, 7, new LoadoutEntry { slot = 1, equipIndex = 10 }).ToBytes());
                // Change (revision 0): slot 1 now holds 20, slot 2 gets 30.
                Receive(40, Loadouts(0, 7, new LoadoutEntry { slot = 1, equipIndex = 20 }, new LoadoutEntry { slot = 2, equipIndex = 30 }).ToBytes());

                Loadout2 role = Assert.Single(App.GameGlobals.abht().GetLocalPlayerState().RoleList);
                Assert.Equal(7, role.GetVersion());
                Assert.Equal(new[] { 1, 2 }, role.GetEntries().ConvertAll(e => e.slot));
                Assert.Equal(new[] { 20, 30 }, role.GetEntries().ConvertAll(e => e.equipIndex));
                Assert.Equal(2, changes);
            }
            finally
            {
                subscription.Unsubscribe();
                UnityEngine.PlayerLoop.ClearScene();
                Directory.Delete(persistent, true);
            }
        }

        // Job "Hero (elite) dungeon": S2C #65 (today's partners) and #66 (the ranking entries) -> NetManager dispatch -> the player's hero dungeon model as its window reads it.
        [Fact]
        public void HeroDungeonPacketsFillPartnersBestScoreAndSlots()
        {
            string persistent = MountTests.Boot();
            try
            {
                Receive(65, Batch(Entry(1, 10000, 88), Entry(0, 0, 5), Entry(2, 0, 7)).Serialize());
                Receive(66, Batch(Entry(3, -1, 1), Entry(4, -2, 2), Entry(5, -1, 3)).Serialize());

                HeroDungeon.HeroDungeonModel model = App.GameGlobals.abht().GetLocalPlayerState().Quests;
                model.RefreshSlots();
                Assert.Equal(new int?[] { 1, 2, null }, model.GetDisplayPartners().ConvertAll(e => e == null ? (int?)null : e.rank));
                Assert.Equal(88, model.GetBestScore());
                Assert.Equal(new int?[] { 3, 5, null }, model.GetAssistSlots().ConvertAll(e => e == null ? (int?)null : e.rank));
                Assert.Equal(new int?[] { 4, null, null }, model.GetSupportSlots().ConvertAll(e => e == null ? (int?)null : e.rank));
            }
            finally
            {
                UnityEngine.PlayerLoop.ClearScene();
                Directory.Delete(persistent, true);
            }
        }

        static global::Protocol.Ranking.RankEntry Entry(int rank, int value, int score)
        {
            var entry = new global::Protocol.Ranking.RankEntry { rank = rank, value = value, score = score };
            entry.SetNickname("玩家" + rank);
            return entry;
        }

        static Wire.Mailbox.MailboxBatch Batch(params global::Protocol.Ranking.RankEntry[] entries)
        {
            var batch = new Wire.Mailbox.MailboxBatch();
            foreach (global::Protocol.Ranking.RankEntry entry in entries) batch.AddItem(entry);
            return batch;
        }

        static App.Bundle.Bundle2 Loadouts(int revision, int partner, params LoadoutEntry[] entries)
        {
            var loadout = new Loadout2();
            loadout.SetVersion(partner);
            foreach (LoadoutEntry entry in entries) loadout.AddEntry(entry);
            var bundle = new App.Bundle.Bundle2();
            bundle.SetRevision(revision);
            bundle.AddItem(loadout);
            return bundle;
        }

        static void Receive(int type, byte[] body)
        {
            agd.GameMessage packet = agd.GameMessage.xlb((agd.GameMessage.PacketTypeS2C)type, body, 0, 1);
            App.Net.NetManager net = App.GameGlobals.abht().GetNetManager();
            typeof(App.Net.NetManager).GetMethod("OnReceive", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(net, new object[] { packet });
        }
    }
}
