using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Area "social": chat, leaderboards, arena, friends, driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class SocialJobTests
    {
        static Ui.BaseWindow Hud { get { return GameBoot.Open("MainUi.MainUiPanel"); } }

        // The one request the program sent since ClearSent (waited for: the server reads it on its own thread).
        static string Request(GameBoot boot)
        {
            GameBoot.RunUntil(() => boot.Sent().Count > 0, 60);
            return Assert.Single(boot.Sent());
        }

        // The texts of the labels named so below a list's rows, in order.
        static List<string> Texts(GameObject list, string label)
        {
            List<string> texts = new List<string>();
            foreach (UILabel l in list.GetComponentsInChildren<UILabel>())
                if (l.gameObject.name == label) texts.Add(l.text);
            return texts;
        }

        // Job "Chat": a line typed into the HUD's chat bar goes on the world channel (StateIdNameRequest, channel 3); the
        // server's #146 brings it back to the HUD's lines and to UIChatRoom, opened from the bar.
        [Fact]
        public void ChatLineGoesOnTheWorldChannelAndShows()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                boot.Type("Chat/ChatInput", "hello", Hud);
                boot.Click("Chat/Send/Btn", Hud);
                Assert.Equal("StateIdNameRequest stateId=0 type=-1 name=hello itemId=3", Request(boot));
                Assert.True(GameBoot.RunUntil(() => Texts(GameBoot.Find("Chat/ChatItems", Hud), "Message").Exists(t => t.EndsWith("hello")), 60));

                boot.Click("Chat/OpenChatRoom/Btn", Hud);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Chat3.ChatPanel") != null, 30));
                Ui.BaseWindow room = GameBoot.Open("Chat3.ChatPanel");
                GameBoot.Frames(2);
                Assert.Contains(Texts(GameBoot.Find("ChatItemsControl", room), "Message"), t => t.EndsWith("hello"));
            }
        }
        // The chat's rules: an empty line (or one of newlines only) is cleared, not sent; an equipment link in a line
        // (YAML after "\r": type equip, its bag place, item, text) shows underlined in UIChatRoom, and a tap on it asks
        // for the piece (StatePairRequestC: place, sender), whose info (#153) opens the equipment tip.
        [Fact]
        public void EmptyLineIsNotSentAndAnItemLinkOpensTheTip()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                boot.Type("Chat/ChatInput", "", Hud);
                boot.Click("Chat/Send/Btn", Hud);
                boot.Type("Chat/ChatInput", "\n\n", Hud);
                boot.Click("Chat/Send/Btn", Hud);
                Assert.Empty(boot.Sent());

                boot.Receive(146, "{code: 3, title: \"\\r{type: equip, equipIndex: 1000003, itemId: 150003, text: Iron}\", rank: 10002, name: Lin}");
                boot.Click("Chat/OpenChatRoom/Btn", Hud);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Chat3.ChatPanel") != null, 30));
                Ui.BaseWindow room = GameBoot.Open("Chat3.ChatPanel");
                GameBoot.Frames(2);
                GameObject link = GameBoot.Find("ChatItemsControl", room).GetComponentsInChildren<UILabel>()[2].gameObject;
                Assert.Equal("Message", link.name);
                Assert.Contains("[u]", link.GetComponent<UILabel>().text);
                // A tap's release on the link (where NGUI sends it): HyperLinkTouch raises the label's Click.
                UICamera.Notify(link, "OnPress", false);
                Assert.Equal("StatePairRequestC stateId=0 first=1000003 second=10002", Request(boot));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("EquipTipView.EquipTipPanel") != null, 60));
            }
        }
        // Job "Leaderboards": once the hand-in of Market Day unlocked the rankings, the HUD's "Rank" opens UIRank on its first board (level), which asks for it (RankListRequest
        // RLT_LV); the server's #12 lists its rows (rank, name, job, level, power) and the hero's place; the partner board,
        // chosen, asks for its own and lists the partners under its heads (race, level, power, owner).
        [Fact]
        public void LeaderboardsListTheRowsOfEachBoard()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Assert.Null(GameBoot.Find("StackPanel/Side/Rank/Btn", Hud, false));
                WorldJobTests.HandInMarketDay(boot);
                boot.ClearSent();
                boot.Click("StackPanel/Side/Rank/Btn", Hud);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Rank.Panels.RankPanel") != null, 30));
                Ui.BaseWindow rank = GameBoot.Open("Rank.Panels.RankPanel");
                Assert.Equal("RankListRequest rankType=RLT_LV", Request(boot));
                Assert.True(GameBoot.RunUntil(() => Texts(GameBoot.Find("Pages6", rank), "Text2").Count == 2, 60));
                Assert.Equal(new[] { "[e6c792]1", "[e6c792]2" }, Texts(GameBoot.Find("Pages6", rank), "Text1"));
                Assert.Contains("Lin", Texts(GameBoot.Find("Pages6", rank), "Text2")[0]);
                Assert.Contains("2", GameBoot.Find("MyPos", rank).GetComponent<UILabel>().text);

                boot.ClearSent();
                UILabel partners = System.Array.Find(GameBoot.Find("Boards", rank).GetComponentsInChildren<UILabel>(), l => l.text.EndsWith("Partner"));
                UICamera.Notify(partners.transform.parent.gameObject, "OnClick", null);
                Assert.Equal("RankListRequest rankType=RLT_PARTNER", Request(boot));
                Assert.True(GameBoot.RunUntil(() => Texts(GameBoot.Find("Pages7", rank), "Text2").Count == 2, 60));
                Assert.Equal(new[] { "Race", "Level", "Power", "Owner" }, System.Array.ConvertAll(new[] { "Head4", "Head5", "Head6", "Head7" }, h => GameBoot.Find(h, rank).GetComponent<UILabel>().text.Substring(8)));
                Assert.Equal(new[] { "[e6c792][28d800]20", "[e6c792]5000", "[e6c792][e6c792]Lin" }, System.Array.ConvertAll(new[] { "Text5", "Text6", "Text7" }, t => Texts(GameBoot.Find("Pages7", rank), t)[0]));
            }
        }
        // Job "Arena": UIFightTemple opened on its arena page (GuiManager.OpenFightTemple(ArenaTab), as the end of an arena
        // battle and activity 6006 open it; the HUD's "Arena" opens it on the ten-to-five page, not written) asks for the
        // arena (NoArgRequestN) and, on the server's #168 (rank, opponents) and #169 (records), opens TabArena with the
        // hero's rank, the opponents (the last of #168 not listed) and the records; Challenge0 challenges the first listed
        // (TripleStateRequest 6006, its rank); ExChange refreshes them; Display shares a record to chat.
        [Fact]
        public void ArenaListsTheOpponentsAndChallengesOne()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                GameBoot.Globals.GetGuiManager().OpenFightTemple(GameBoot.Game.GetType("Arena.ArenaTab", true));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Arena.ArenaTab") != null, 120), "TabArena did not open");
                Assert.Contains("NoArgRequestN", boot.Sent());
                Ui.BaseWindow arena = GameBoot.Open("Arena.ArenaTab");
                GameBoot.Frames(2);
                Assert.EndsWith("50", GameBoot.Find("CurRank", arena).GetComponent<UILabel>().text);
                Assert.Equal(new[] { "[ffd801]Lin", "[ffd801]Feng", "[ffd801]Hua", "[ffd801]Mo" }, Texts(GameBoot.Find("Opps", arena), "OpponentName"));
                Assert.Equal(2, Texts(GameBoot.Find("OppRecords", arena), "ChallengeRecord").Count);

                // ExChange asks for new opponents: the same request, whose answer lists them again.
                boot.ClearSent();
                boot.Click("ExChange/Btn", arena);
                Assert.Equal("NoArgRequestN", Request(boot));
                Assert.True(GameBoot.RunUntil(() => Texts(GameBoot.Find("Opps", arena), "OpponentName").Count == 4, 60));

                boot.ClearSent();
                boot.Click("Challenge0/Btn", arena);
                Assert.Equal("TripleStateRequest stateId=0 first=6006 second=49 third=-1", Request(boot));

                // Display shares the selected record to the world channel as a battle link (YAML after "\r": type battle,
                // the replay name of the newest record, the versus text).
                boot.ClearSent();
                boot.Click("Display/Btn", arena);
                string share = Request(boot);
                Assert.StartsWith("StateIdNameRequest stateId=0 type=-1 name=\r", share);
                Assert.Contains("pvp-2", share);
                Assert.EndsWith(" itemId=3", share);
            }
        }
        // Challenges past the free ones are bought: with 6 used, more than ArenaConfig's 5 rows, Challenge0 asks the price of
        // the last row (30) and OK sends the challenge.
        [Fact]
        public void AChallengePastTheTablesRowsIsPricedByItsLastRow()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                GameBoot.Globals.GetGuiManager().OpenFightTemple(GameBoot.Game.GetType("Arena.ArenaTab", true));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Arena.ArenaTab") != null, 120), "TabArena did not open");
                Ui.BaseWindow arena = GameBoot.Open("Arena.ArenaTab");
                GameBoot.Frames(2);
                boot.Receive(119, "{height: 0, items: [{id: 6006, number: 0, threshold: 5, cap: 6}]}");
                boot.ClearSent();
                boot.Click("Challenge0/Btn", arena);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 30), "no price box");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.Equal(new[] { "BoolFlagRequest id=8 value=30 flag=0", "TripleStateRequest stateId=0 first=6006 second=49 third=-1" }, boot.Sent());
            }
        }
        // Job "Hero rank": UIFightTemple's HeroRank tab asks for the first battle info (IdRequestR 1); on the server's #170
        // (rows) and #171 (videos) TabHeroRank lists the rows with their job and the videos, the newest first.
        [Fact]
        public void HeroRankListsTheRowsAndTheVideos()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                GameBoot.Globals.GetGuiManager().OpenFightTemple(GameBoot.Game.GetType("Arena.ArenaTab", true));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Arena.ArenaTab") != null, 120));
                boot.ClearSent();
                boot.Click("HeroRank/ToggleBtn", GameBoot.Open("FightTemple.FightTempleView"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("HeroRank.HeroRankTab") != null, 120), "TabHeroRank did not open");
                Assert.Equal("IdRequestR id=1", Request(boot));
                Ui.BaseWindow tab = GameBoot.Open("HeroRank.HeroRankTab");
                GameBoot.Frames(2);
                Assert.Equal(new[] { "[e6c792]Lin", "[ffd801]Yun" }, Texts(GameBoot.Find("RankPages", tab), "HeroName"));
                Assert.Equal(2, Texts(GameBoot.Find("VideoRecords", tab), "VideoContent").Count);
            }
        }
        // Another player's line that starts with the link marker ("\r") but lacks the link's fields (an equipment link
        // without its bag place or item) shows as it came, and the next line still shows in the HUD and in UIChatRoom.
        [Fact]
        public void ALinkWithoutItsFieldsStopsNoChatList()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(146, "{code: 3, title: \"\\r{type: equip, text: Iron}\", rank: 10002, name: Lin}");
                boot.Receive(146, "{code: 3, title: hello, rank: 10002, name: Lin}");
                Assert.True(GameBoot.RunUntil(() => Texts(GameBoot.Find("Chat/ChatItems", Hud), "Message").Exists(t => t.EndsWith("hello")), 60), "not in the HUD");
                boot.Click("Chat/OpenChatRoom/Btn", Hud);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Chat3.ChatPanel") != null, 30));
                GameBoot.Frames(2);
                Assert.Contains(Texts(GameBoot.Find("ChatItemsControl", GameBoot.Open("Chat3.ChatPanel")), "Message"), t => t.EndsWith("hello"));
            }
        }
    }
}
