using System;
using System.Reflection;
using App.Protocol.Versions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section A (start-up, account, session), driven on the booted program.</summary>
    [Collection("engine")]
    public class SessionJobTests
    {
        // Job "Log in and choose a server": a successful NetLoginReturn (S2C #2) saves the user name and closes UI_Login.
        [Fact]
        public void LoginReturnClosesTheLoginWindow()
        {
            using (new GameBoot())
            {
                ClientVersion reply = new ClientVersion();
                reply.SetVersionMajor(GameConstants.GameConstants2.qdj);
                GameBoot.Receive(2, reply);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.Screen.LoginScreen") == null, 5), "UI_Login stayed open");
                Assert.NotEqual("<none>", PlayerPrefs.GetString("xml/username", "<none>"));
            }
        }

        // Job "Switch account": UISystem's SwitchAccount queues the log-out request (C2S NoArgRequestAE) and resets to a fresh login window.
        [Fact]
        public void SwitchAccountLogsOutAndBootsAgainToLogin()
        {
            using (new GameBoot())
            {
                App.GameGlobals before = GameBoot.Globals;
                object login = GameBoot.Open("Login.Screen.LoginScreen");
                // Not connected, NetManager keeps what it sends in its socket's outgoing queue.
                age.SocketClient socket = (age.SocketClient)typeof(App.Net.NetManager)
                    .GetField("socket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(before.GetNetManager());
                object panel = Activator.CreateInstance(GameBoot.Game.GetType("App.Systems.SystemPanel", true), true);
                GameBoot.Click(panel, "SwitchAccount");
                PlayerLoop.RunFrame(1f / 30f);
                Assert.Equal((int)agd.GameMessage.PacketTypeC2S.NoArgRequestAE, Assert.Single(socket.OutgoingPackets).xku);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals != before && GameBoot.Open("Login.Screen.LoginScreen") != null, 600),
                    "the switch did not boot again to the login window");
                Assert.NotSame(login, GameBoot.Open("Login.Screen.LoginScreen"));
            }
        }

        // Job "Survive a disconnect": a lost connection outside a synced session gives up at once (no reconnect rounds) with NetRealDisconnect.
        [Fact]
        public void DisconnectEndsInRealDisconnect()
        {
            using (new GameBoot())
            {
                int real = 0;
                amf.EventSubscription sub = App.Events.EventBus.SubscribeWithPriority(Messages.MessageKeys.NetRealDisconnect, -1);
                sub.Handler = e => real++;
                try
                {
                    typeof(App.Net.NetManager).GetMethod("OnDisconnect", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(GameBoot.Globals.GetNetManager(), null);
                    for (int frame = 0; frame < 3 && real == 0; frame++) PlayerLoop.RunFrame(1f / 30f);
                }
                finally { sub.Unsubscribe(); }
                Assert.Equal(1, real);
                Assert.Equal(App.Net.NetManager.ConnectionState.NotConnect, GameBoot.Globals.GetNetManager().GetState());
            }
        }
    }
}
