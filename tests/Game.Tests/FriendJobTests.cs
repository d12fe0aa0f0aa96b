using System;
using System.Collections.Generic;
using Player.Sdk;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Friends (the social window, UISocialAndWhisper) on the Android path: the window opens on the SDK's social info
    /// (PlatformInfo.RegisterSocialCallback), and lists the server's players.
    /// </summary>
    [Collection("engine")]
    public class FriendJobTests : IDisposable
    {
        public FriendJobTests()
        {
            PlatformAgent.Reset();
            PlatformAgent.Install();
            PlayerLoop.Platform = RuntimePlatform.Android;
        }

        public void Dispose()
        {
            PlayerLoop.Platform = RuntimePlatform.WindowsEditor;
            PlatformAgent.Reset();
        }

        static List<string> Names(Ui.BaseWindow social)
        {
            List<string> names = new List<string>();
            foreach (UILabel l in GameBoot.Find("Players", social).GetComponentsInChildren<UILabel>())
                if (l.gameObject.name == "ItemName") names.Add(l.text);
            return names;
        }

        // Job "Friends": the dock's "Friend" asks the SDK for its social info (querySocialInfo), whose answer opens the
        // window; the friends tab lists the server's friends (#137, as a login sends it; online first), not the
        // blacklisted; AddFriend opens AddFriendBox, whose OK asks for the typed name (StateIdStringRequest -1), and the
        // server's #137 adds the player to the list.
        [Fact]
        public void FriendsWindowListsTheFriendsAndAddsOneByName()
        {
            PlatformAgent.Uid = "hero";
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(137, "{revision: 0, flags: 1, items: [{uid: 20011, name: 阿龙, vipLevel: 1, lv: 50, gold: 1, gems: 1, honor: 1}, {uid: 20012, name: 阿虎, vipLevel: 2, lv: 45, gold: 2, gems: 1, honor: 0}, {uid: 20013, name: 阿石, vipLevel: 1, lv: 10, gold: 1, gems: 2, honor: 0}]}");
                global::Player.PlayerInput.Click("Dock/Friend/StackPanel/Button/Btn");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Social.SocialPanel") != null, 120), "UISocialAndWhisper did not open ");
                lock (PlatformAgent.Calls) Assert.Contains("querySocialInfo()", PlatformAgent.Calls);
                Ui.BaseWindow social = GameBoot.Open("App.Social.SocialPanel");

                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                List<string> names = Names(social);
                Assert.Equal(2, names.Count);
                Assert.EndsWith("阿龙", names[0]);
                Assert.EndsWith("阿虎", names[1]);

                boot.ClearSent();
                boot.Click("AddFriend/Btn", social);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("FriendUi.AddFriend") != null, 30), "AddFriendBox did not open");
                Ui.BaseWindow box = GameBoot.Open("FriendUi.AddFriend");
                boot.Type("FriendName", "Lin", box);
                boot.Click("OK/Btn", box);
                GameBoot.RunUntil(() => boot.Sent().Count > 0, 60);
                Assert.Equal("StateIdStringRequest stateId=0 id=-1 text=Lin", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Names(social).Count == 3, 60), "the added friend is not listed");
                Assert.Contains(Names(social), n => n.EndsWith("Lin"));
            }
        }
    }
}
