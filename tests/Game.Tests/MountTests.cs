using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class MountTests
    {
        // Job "Mounts: ride": S2C #87 says the player rides mount 5 -> NetManager dispatch -> PlayerState, and UpdateMounts for the mount window.
        [Fact]
        public void RideInfoSetsTheRiddenMount()
        {
            using (GameBoot boot = new GameBoot())
            {
                int updates = 0;
                amf.EventSubscription subscription = App.Events.EventBus.Subscribe(Messages.MessageKeys.UpdateMounts);
                subscription.Handler = e => updates++;
                try
                {
                    Sales.Customers.CustomerConfigMessage ride = new Sales.Customers.CustomerConfigMessage();
                    ride.SetLimit(5);
                    ride.SetFlags(1);
                    boot.Receive(87, ride);
                }
                finally { subscription.Unsubscribe(); }
                Gameplay.PlayerState state = GameBoot.Globals.GetLocalPlayerState();
                Assert.Equal(5, state.Mounts.wen);
                Assert.Equal(1, state.Mounts.wep);
                Assert.Equal(1, updates);
            }
        }
    }
}
