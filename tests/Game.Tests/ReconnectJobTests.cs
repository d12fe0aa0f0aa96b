using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job "Survive a disconnect" of section A, driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class ReconnectJobTests
    {
        // The server gives the reconnect token (S2C #233) and drops the connection; the program connects again, sends the
        // reconnect (C2S 237) with that token, the server accepts it, and a later packet (the refund notice, #13) is shown.
        [Fact]
        public void DroppedSessionReconnectsWithTheTokenAndGoesOn()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(233, "{text: token-7}");
                boot.Server.Drop();
                Assert.True(GameBoot.RunUntil(() => boot.Server.Log.Any(line => line.StartsWith("recv Reconnect reconnectToken=token-7"))
                    && GameBoot.Globals.GetNetManager().GetState() == App.Net.NetManager.ConnectionState.Connected, 600), "no reconnect");
                Assert.Contains("send #1 App.Dimensions.Dimensions3", boot.Server.Log.SkipWhile(line => line != "drop"));
                boot.Receive(13, "{minor: 60}");
                Assert.NotNull(GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.NotNull(GameBoot.Open("MainUi.MainUiPanel"));
            }
        }
    }
}
