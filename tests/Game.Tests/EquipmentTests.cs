using System.Reflection;
using System.IO;
using Game.LoadoutEntries;
using Game.Loadouts;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class EquipmentTests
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
                Receive(Loadouts(1, 7, new LoadoutEntry { slot = 1, equipIndex = 10 }));
                // Change (revision 0): slot 1 now holds 20, slot 2 gets 30.
                Receive(Loadouts(0, 7, new LoadoutEntry { slot = 1, equipIndex = 20 }, new LoadoutEntry { slot = 2, equipIndex = 30 }));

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

        static void Receive(App.Bundle.Bundle2 body)
        {
            agd.GameMessage packet = agd.GameMessage.xlb((agd.GameMessage.PacketTypeS2C)40, body.ToBytes(), 0, 1);
            App.Net.NetManager net = App.GameGlobals.abht().GetNetManager();
            typeof(App.Net.NetManager).GetMethod("OnReceive", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(net, new object[] { packet });
        }
    }
}
