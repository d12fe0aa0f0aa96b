using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class MountTests
    {
        // Job "Mounts: ride": S2C #87 says the player rides mount 5 -> NetManager dispatch -> PlayerState and UpdateMounts; pressing Ride on that mount in UIMount sends the dismount request.
        [Fact]
        public void RideInfoThenRideClickDismounts()
        {
            string persistent = Boot();
            int updates = 0;
            amf.EventSubscription subscription = App.Events.EventBus.Subscribe(Messages.MessageKeys.UpdateMounts);
            subscription.Handler = e => updates++;
            try
            {
                var ride = new Sales.Customers.CustomerConfigMessage();
                ride.SetLimit(5);
                ride.SetFlags(1);
                agd.GameMessage packet = agd.GameMessage.xlb((agd.GameMessage.PacketTypeS2C)87, ride.ToByteArray(), 0, 1);
                App.Net.NetManager net = App.GameGlobals.abht().GetNetManager();
                typeof(App.Net.NetManager).GetMethod("OnReceive", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(net, new object[] { packet });

                Gameplay.PlayerState state = App.GameGlobals.abht().GetLocalPlayerState();
                Assert.Equal(5, state.Mounts.wen);
                Assert.Equal(1, state.Mounts.wep);
                Assert.Equal(1, updates);

                // The window's mount list has mount 5 selected; the Ride button's handler runs. (The window is
                // taken without its constructor, whose model reads the wallets that only the in-game player packet fills.)
                MountUi2.MountViewModel.LastItemId = 5;
                var window = (MountUi.MountPanel)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(MountUi.MountPanel));
                var outgoing = ((age.SocketClient)typeof(App.Net.NetManager).GetField("socket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(net)).OutgoingPackets;
                outgoing.Clear();
                typeof(MountUi.MountPanel).GetMethod("ClickMount", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { null });

                Assert.Equal(0, state.Mounts.wep);
                agd.GameMessage sent = Assert.Single(outgoing);
                Assert.Equal((int)agd.GameMessage.PacketTypeC2S.StateIdRequestI, sent.xku);
                byte[] bodyBytes = sent.xlc();
                Assert.Equal(new byte[] { 0x10, 0x00 }, bodyBytes[^2..]);
            }
            finally
            {
                subscription.Unsubscribe();
                PlayerLoop.ClearScene();
                Directory.Delete(persistent, true);
            }
        }

        // The start as StartTests drives it, until GuiManager has the login window open; returns the persistent folder.
        internal static string Boot()
        {
            Assembly game = typeof(x.Game.MonoBehavior.DependencyInfo).Assembly;
            string persistent = Path.Combine(Path.GetTempPath(), "mount-" + Guid.NewGuid().ToString("N"));
            PlayerLoop.ClearScene();
            PlayerLoop.Configure(Path.Combine(RepoRoot(), "data"), persistent, 960, 640);
            DataPack.Pack(PlayerLoop.DataFolder, persistent);
            using (AndroidJavaClass agent = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
            {
                PlayerPrefs.SetInt("xml/LocalBundlesOk", 1);
                PlayerPrefs.SetString("xml/LocalBundlesVersion", agent.CallStatic<string>("getMetadata", "X_BUNDLE_VERSION"));
            }
            PlayerPrefs.SetInt("xml/opening_viewed", 2);
            new GameObject("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener)).tag = "MainCamera";
            new GameObject("bootstrap").AddComponent(game.GetType("x.Game.Bootstrap", true));
            Assert.True(GameBoot.RunUntil(LoginOpen, 600), "the login window did not open within 600 frames");
            return persistent;
        }

        static bool LoginOpen()
        {
            App.GameGlobals globals = App.GameGlobals.abht();
            object gui = globals == null ? null : globals.GetGuiManager();
            if (gui == null) return false;
            FieldInfo field = gui.GetType().GetField("openPopups", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (DictionaryEntry open in (IDictionary)field.GetValue(gui))
                if (((Type)open.Key).FullName == "Login.Screen.LoginScreen") return true;
            return false;
        }

        static string RepoRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }
}
