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
            using (GameBoot boot = new GameBoot())
            {
                int changes = 0;
                App.Events.EventSubscription subscription = App.Events.EventBus.Subscribe(Messages.MessageKeys.EquipChange);
                subscription.Handler = e => changes++;
                try
                {
                    // Full list (revision 1): partner 7 wears equipment 10 in slot 1.
                    boot.Receive(40, "{revision: 1, items: [{version: 7, entries: [{slot: 1, equipIndex: 10}]}]}");
                    // Change (revision 0): slot 1 now holds 20, slot 2 gets 30.
                    boot.Receive(40, "{revision: 0, items: [{version: 7, entries: [{slot: 1, equipIndex: 20}, {slot: 2, equipIndex: 30}]}]}");
                }
                finally { subscription.Unsubscribe(); }
                Loadout2 role = Assert.Single(GameBoot.Globals.GetLocalPlayerState().RoleList);
                Assert.Equal(7, role.GetVersion());
                Assert.Equal(new[] { 1, 2 }, role.GetEntries().ConvertAll(e => e.slot));
                Assert.Equal(new[] { 20, 30 }, role.GetEntries().ConvertAll(e => e.equipIndex));
                Assert.Equal(2, changes);
            }
        }

        // Job "Hero (elite) dungeon": S2C #65 (today's partners) and #66 (the ranking entries) -> NetManager dispatch -> the player's hero dungeon model as its window reads it.
        [Fact]
        public void HeroDungeonPacketsFillPartnersBestScoreAndSlots()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Receive(65, "{items: [{rank: 1, value: 10000, score: 88, nickname: a}, {rank: 0, value: 0, score: 5, nickname: b}, {rank: 2, value: 0, score: 7, nickname: c}]}");
                boot.Receive(66, "{items: [{rank: 3, value: -1, score: 1, nickname: d}, {rank: 4, value: -2, score: 2, nickname: e}, {rank: 5, value: -1, score: 3, nickname: f}]}");

                HeroDungeon.HeroDungeonModel model = GameBoot.Globals.GetLocalPlayerState().Quests;
                model.RefreshSlots();
                Assert.Equal(new int?[] { 1, 2, null }, model.GetDisplayPartners().ConvertAll(e => e == null ? (int?)null : e.rank));
                Assert.Equal(88, model.GetBestScore());
                Assert.Equal(new int?[] { 3, 5, null }, model.GetAssistSlots().ConvertAll(e => e == null ? (int?)null : e.rank));
                Assert.Equal(new int?[] { 4, null, null }, model.GetSupportSlots().ConvertAll(e => e == null ? (int?)null : e.rank));
            }
        }
    }
}
