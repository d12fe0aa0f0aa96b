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

        /// <summary>The texts of the labels of that name in the list (Recommends, RankItems, Chat, Items).</summary>
        static List<string> Labels(Ui.BaseWindow window, string list, string label)
        {
            List<string> texts = new List<string>();
            GameObject shown = GameBoot.Find(list, window, false);
            if (shown == null) return texts;
            foreach (UILabel l in shown.GetComponentsInChildren<UILabel>())
                if (l.gameObject.name == label) texts.Add(l.text);
            return texts;
        }

        /// <summary>The social window, opened as the dock's "Friend" opens it (on the SDK's social info).</summary>
        static Ui.BaseWindow OpenSocial()
        {
            GameBoot.OpenDock();
            global::Player.PlayerInput.Click("Dock/Friend/StackPanel/Button/Btn");
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Social.SocialPanel") != null, 120), "UISocialAndWhisper did not open");
            return GameBoot.Open("App.Social.SocialPanel");
        }

        /// <summary>OK on the message box the window asked with.</summary>
        static void Confirm(GameBoot boot)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 30), "no message box");
            boot.Click("OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
        }

        /// <summary>What the program sent since the last call (GameBoot.Sent, then ClearSent).</summary>
        static List<string> Take(GameBoot boot)
        {
            List<string> sent = boot.Sent();
            boot.ClearSent();
            return sent;
        }

        static bool Called(string prefix)
        {
            lock (PlatformAgent.Calls) return PlatformAgent.Calls.Exists(c => c.StartsWith(prefix));
        }

        // The friends Lin (online) and 阿虎, and the stranger 阿石, as the server's #137 lists them.
        const string Friends = "{revision: 0, flags: 1, items: [{uid: 20021, name: Lin, vipLevel: 1, lv: 18, gold: 1, gems: 1, honor: 1}, {uid: 20012, name: 阿虎, vipLevel: 2, lv: 45, gold: 2, gems: 1, honor: 0}, {uid: 20013, name: 阿石, vipLevel: 1, lv: 10, gold: 1, gems: 3, honor: 0}]}";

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
                GameBoot.OpenDock();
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

        // A whole new list (#137 flags 1, as a login sends it) shows at once in the open window.
        [Fact]
        public void AWholeNewFriendListShowsInTheOpenWindow()
        {
            PlatformAgent.Uid = "hero";
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(137, Friends);
                Ui.BaseWindow social = OpenSocial();
                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                Assert.Equal(2, Names(social).Count);
                boot.Receive(137, "{revision: 0, flags: 1, items: [{uid: 20012, name: 阿虎, vipLevel: 2, lv: 45, gold: 2, gems: 1, honor: 0}]}");
                Assert.True(GameBoot.RunUntil(() => Names(social).Count == 1, 30), "the new list is not shown");
                Assert.EndsWith("阿虎", Names(social)[0]);
            }
        }

        // Job "Friends": the selected friend's (Lin's) offline whisper (#148) shows in the chat; Lin is whispered to (SendChat:
        // StateIdNameRequest(uid, line, 1)); the line and the friend's answer (#146 code 1) show in the chat. LookFriend opens UIOtherPlayer, which asks for the player
        // (IdRequestQ) and shows the server's #144: the player, then the partners. Close (the window's own) clears the selection.
        [Fact]
        public void AFriendIsWhisperedToAndViewed()
        {
            PlatformAgent.Uid = "hero";
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(137, Friends);
                boot.Receive(148, "{members: [{uid: 20021, name: Lin, body: are you there, time: 0}]}");
                Ui.BaseWindow social = OpenSocial();
                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                Assert.Equal("Lin", GameBoot.Text("PlayerName", social));
                Assert.EndsWith("are you there", Assert.Single(Labels(social, "ChatScroll/Chat", "ItemMessage")));

                boot.Click("LookFriend/Btn", social);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.OtherPlayerView.OtherPlayerPage") != null, 30), "UIOtherPlayer did not open");
                Ui.BaseWindow other = GameBoot.Open("App.OtherPlayerView.OtherPlayerPage");
                Assert.Contains("IdRequestQ id=20021", Take(boot));
                Assert.True(GameBoot.RunUntil(() => Labels(other, "StackPanel/Items", "RowName").Count >= 2, 60), "the player's rows are not listed");
                Assert.EndsWith("Lin", GameBoot.Text("PartnerName", other));
                Assert.EndsWith("LV18", GameBoot.Text("Lv", other));
                Assert.EndsWith("青鸾", Labels(other, "StackPanel/Items", "RowName")[1]);
                boot.Click("Close/Btn", other);

                social = OpenSocial();
                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                boot.ClearSent();
                boot.Type("Message", "hello", social);
                boot.Click("SendChat/Btn", social);
                Assert.Contains("StateIdNameRequest stateId=0 type=20021 name=hello itemId=1", Take(boot));
                Assert.True(GameBoot.RunUntil(() => Labels(social, "ChatScroll/Chat", "ItemMessage").Exists(t => t.EndsWith("hi, Yun")), 60), "the answer is not shown");
                Assert.Contains(Labels(social, "ChatScroll/Chat", "ItemMessage"), t => t.EndsWith("hello"));
                boot.Click("Close/Btn", social);
            }
        }

        // Job "Friends": ForbiddenFriend blacklists the selected friend (StateIdStringRequestB), #137 moves it to the
        // blacklist tab; Remove there asks TypedRequest196 and #137 (relation 0) drops it; Remove on the friends tab asks
        // TypedRequest194.
        [Fact]
        public void AFriendIsBlacklistedThenRemoved()
        {
            PlatformAgent.Uid = "hero";
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(137, Friends);
                Ui.BaseWindow social = OpenSocial();
                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                boot.ClearSent();
                boot.Click("Forbidden/Btn", social);
                Confirm(boot);
                Assert.Equal(new[] { "StateIdStringRequestB stateId=0 id=20021 text=Lin" }, Take(boot));
                Assert.True(GameBoot.RunUntil(() => Names(social).Count == 1, 60), "the blacklisted friend is still listed");
                Assert.EndsWith("阿虎", Names(social)[0]);

                boot.Click("BlackListTab/ToggleBtn", social);
                GameBoot.Frames(2);
                Assert.EndsWith("Lin", Assert.Single(Names(social)));
                boot.Click("Remove/Btn", social);
                Confirm(boot);
                Assert.Equal(new[] { "TypedRequest196 stateId=0 index=20021" }, Take(boot));
                Assert.True(GameBoot.RunUntil(() => Names(social).Count == 0, 60), "the blacklist still lists the player");

                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                boot.Click("Remove/Btn", social);
                Confirm(boot);
                Assert.Equal(new[] { "TypedRequest194 stateId=0 index=20012" }, Take(boot));
                Assert.True(GameBoot.RunUntil(() => Names(social).Count == 0, 60), "the removed friend is still listed");
            }
        }

        // The blacklist tab, its blacklisted player selected, offers no Forbidden (blacklisting it again); the friends tab does.
        [Fact]
        public void TheBlacklistTabHidesForbidden()
        {
            PlatformAgent.Uid = "hero";
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(137, "{revision: 0, flags: 1, items: [{uid: 20021, name: Lin, vipLevel: 1, lv: 18, gold: 1, gems: 1, honor: 1}, {uid: 20014, name: 阿豹, vipLevel: 1, lv: 20, gold: 1, gems: 2, honor: 0}]}");
                Ui.BaseWindow social = OpenSocial();
                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                Assert.NotNull(GameBoot.Find("Forbidden/Btn", social, false));
                boot.Click("BlackListTab/ToggleBtn", social);
                GameBoot.Frames(2);
                Assert.EndsWith("阿豹", Assert.Single(Names(social)));
                Assert.Null(GameBoot.Find("Forbidden/Btn", social, false));
            }
        }

        // Job "Friends": the recommend tab asks for recommendations (NoArgRequestY) and lists #145's players; AddRecommend
        // adds the selected one (StateIdStringRequest uid, name), #137 makes it a friend, and a refresh lists it no more.
        [Fact]
        public void ARecommendedPlayerIsAdded()
        {
            PlatformAgent.Uid = "hero";
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow social = OpenSocial();
                boot.ClearSent();
                boot.Click("RecommendTab/ToggleBtn", social);
                Assert.Equal(new[] { "NoArgRequestY" }, Take(boot));
                Assert.True(GameBoot.RunUntil(() => Labels(social, "Recommends", "ItemName").Count == 2, 60), "the recommendations are not listed");
                Assert.EndsWith("Mu", Labels(social, "Recommends", "ItemName")[0]);

                boot.Click("AddRecommend/Btn", social);
                Confirm(boot);
                Assert.Equal(new[] { "StateIdStringRequest stateId=0 id=20031 text=Mu" }, Take(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Text("FriendCount", social).Contains("1/100"), 60), "the player did not become a friend");
                boot.Click("RefreshRecommend/Btn", social);
                Assert.Equal(new[] { "NoArgRequestY" }, Take(boot));
                GameBoot.Frames(5);
                Assert.EndsWith("Qin", Assert.Single(Labels(social, "Recommends", "ItemName")));
            }
        }

        // Job "Share and invite": with the platform friends lin and mo, the window asks for their ranking (FriendsRequest)
        // and lists #138's rows by combat power; GiveUp sends lin a heart (StringRequestD, SnsRequest SENDHEART), and the
        // server's reply to request 137 offers to tell lin over the SDK (SendTo). Invitation invites over the SDK (Invite,
        // SnsRequest INVITE); ShowOff opens UIShowOff with the player's card, whose ShareFriends reports the share
        // (SnsRequest SHOWOFF), hands the screenshot to the SDK (SharePicture) and closes.
        [Fact]
        public void HeartInvitationAndShowOffGoToThePlatform()
        {
            PlatformAgent.Uid = "hero";
            PlatformAgent.Friends.AddRange(new[] { "lin", "mo" });
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                Ui.BaseWindow social = OpenSocial();
                Assert.True(GameBoot.RunUntil(() => Labels(social, "RankItems", "ItemName").Count == 3, 60), "the ranking is not listed");
                Assert.Equal(new[] { "FriendsRequest friendsId=[lin, mo, hero]" }, Take(boot).FindAll(l => l.StartsWith("FriendsRequest")));
                Assert.Equal(new[] { "playerlin", "playerhero", "playermo" }, Labels(social, "RankItems", "ItemName").ConvertAll(t => t.Substring(t.IndexOf(']') + 1)));

                boot.ClearSent();
                boot.Click("GiveUp/Btn", social);
                Confirm(boot);
                Assert.Equal(new[] { "StringRequestD text=lin", "SnsRequest shareId=1 platform=SNSTYPE_SENDHEART" }, Take(boot).FindAll(l => !l.StartsWith("CommpairItem")));
                Assert.True(Called("callFunc(SendTo,"), "the heart was not told over the platform");

                boot.Click("Invitation/Btn", social);
                Assert.Equal(new[] { "SnsRequest shareId=1 platform=SNSTYPE_INVITE" }, Take(boot));
                Assert.True(Called("callFunc(Invite,"), "no invitation went to the platform");

                boot.Click("ShowOff/Btn", social);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.ShareShowOff.ShareShowOffPage") != null, 30), "UIShowOff did not open");
                Ui.BaseWindow show = GameBoot.Open("App.ShareShowOff.ShareShowOffPage");
                Assert.Equal("2", GameBoot.Text("RankNum", show));
                Assert.Equal("LV12", GameBoot.Text("Lv", show));
                boot.Click("ShareFriends/Btn", show);
                Assert.Contains("SnsRequest shareId=1 platform=SNSTYPE_SHOWOFF", Take(boot));
                Assert.True(GameBoot.RunUntil(() => Called("callFunc(SharePicture,") && GameBoot.Open("App.ShareShowOff.ShareShowOffPage") == null, 120), "the screenshot was not shared");
            }
        }

        // Rules the friends' jobs rest on: the platform friend whose heart is sent today (#138 time non-zero) has GiveUp
        // disabled and the player's own row has none; a heart's reply with a code other than 0 tells the platform nothing;
        // a stranger is removed from the list alone, with no request; an emptied whisper line is not sent.
        [Fact]
        public void SentOrRefusedHeartsStrangersAndEmptyLinesAskNothing()
        {
            PlatformAgent.Uid = "hero";
            PlatformAgent.Friends.AddRange(new[] { "lin", "mo" });
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(137, Friends);
                Ui.BaseWindow social = OpenSocial();
                Assert.True(GameBoot.RunUntil(() => Labels(social, "RankItems", "ItemName").Count == 3, 60), "the ranking is not listed");
                List<Transform> gives = new List<Transform>(GameBoot.Find("RankItems", social).GetComponentsInChildren<Transform>(true)).FindAll(t => t.name == "GiveUp");
                Assert.True(gives[0].GetComponentsInChildren<UIButton>(true)[0].isEnabled);
                Assert.False(gives[1].gameObject.activeSelf);
                Assert.False(gives[2].GetComponentsInChildren<UIButton>(true)[0].isEnabled);
                App.Dimensions.Dimensions3 refused = new App.Dimensions.Dimensions3();
                refused.SetHeight(-1);
                boot.Receive(1, refused, 137);
                GameBoot.Frames(5);
                // A box that opens (the error's notice) is confirmed: the heart's box would tell the platform on OK.
                if (GameBoot.Open("Game.MessageBox.MessageBox2") != null) Confirm(boot);
                GameBoot.Frames(2);
                Assert.False(Called("callFunc(SendTo,"));

                boot.Click("StrangerTab/ToggleBtn", social);
                GameBoot.Frames(2);
                Assert.EndsWith("阿石", Assert.Single(Names(social)));
                boot.ClearSent();
                boot.Click("Remove/Btn", social);
                Confirm(boot);
                GameBoot.Frames(2);
                Assert.Empty(Names(social));
                Assert.Empty(Take(boot));

                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                boot.Type("Message", "x", social);
                boot.Type("Message", "", social);
                boot.Click("SendChat/Btn", social);
                Assert.Empty(Take(boot));
            }
        }

        // A rise of combat power (S2C #155 above the last value) refreshes the platform friends' ranking (FriendsRequest);
        // one never answered (the account recluse) stops waiting, so after a new login a rise asks again.
        [Fact]
        public void AnUnansweredRankingStopsNoLaterRefresh()
        {
            PlatformAgent.Uid = "hero";
            PlatformAgent.Friends.AddRange(new[] { "lin", "mo" });
            foreach (string account in new[] { "recluse", "hero" })
                using (GameBoot boot = new GameBoot())
                {
                    boot.Login(account);
                    boot.Receive(155, "{start: 0, end: 3200}");
                    boot.ClearSent();
                    boot.Receive(155, "{start: 0, end: 3300}");
                    Assert.True(Take(boot).Exists(s => s.StartsWith("FriendsRequest ")), account);
                    GameBoot.Frames(1000);
                }
        }

        // The platform friends gone from the SDK's social info (no "friends": no fallback list) after a ranking was listed:
        // the window opens again, its ranking empty, and its friends tab lists the server's friends.
        [Fact]
        public void TheWindowOpensWithNoPlatformFriendsAfterARanking()
        {
            PlatformAgent.Uid = "hero";
            PlatformAgent.Friends.AddRange(new[] { "lin", "mo" });
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(137, Friends);
                Ui.BaseWindow social = OpenSocial();
                Assert.True(GameBoot.RunUntil(() => Labels(social, "RankItems", "ItemName").Count == 3, 60), "the ranking is not listed");
                boot.Click("Close/Btn", social);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Social.SocialPanel") == null, 30), "the window stayed");
                PlatformAgent.Friends.Clear();
                social = OpenSocial();
                GameBoot.Frames(5);
                Assert.Empty(Labels(social, "RankItems", "ItemName"));
                boot.Click("FriendTab/ToggleBtn", social);
                GameBoot.Frames(2);
                Assert.Equal(2, Names(social).Count);
            }
        }
    }
}
