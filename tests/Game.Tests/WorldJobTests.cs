using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of section B (quests, NPCs, world map, the town), driven on the booted program against the server stand-in.</summary>
    [Collection("engine")]
    public class WorldJobTests
    {
        // The server's quest list (S2C #32 -> QuestList), as the login sends it.
        const string QuestList = "{depth: 1, items: [{id: 1001, state: -1}, {id: 200101, state: 0}, {id: 350101, state: 1}]}";

        // Job "Quests": the dock's Quest button opens UIQuest on the under-way quests of the server's list; giving one up sends StateIdRequestH, and the server's reply moves it back to the takeable tab.
        [Fact]
        public void QuestWindowListsTheQuestsAndGivingUpMovesOneBack()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(32, QuestList);
                GameBoot.OpenDock();
                boot.Click("StackPanel/Dock/Quest/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow quest = GameBoot.Open("QuestPanels.QuestPanel");
                Assert.Equal(new[] { "Market Day", "A Letter for the Elder" }, QuestNames(quest));
                boot.ClearSent();
                Click(Row(quest, "A Letter"), "Btn2/Btn");
                string sent = boot.Sent().First(s => s != "NoArgRequestAC");
                Assert.StartsWith("StateIdRequestH ", sent);
                Assert.Contains("id=200101", sent);
                Assert.True(GameBoot.RunUntil(() => QuestNames(quest).Length == 1, 60), "the row stayed");
                boot.Click("StackPanel/CanAcceptTab/ToggleBtn", quest);
                Assert.True(GameBoot.RunUntil(() => QuestNames(quest).SequenceEqual(new[] { "The Elder's Errand", "A Letter for the Elder" }), 10), string.Join(", ", QuestNames(quest)));
            }
        }

        // Jobs "Talk to NPCs" and "Quests" (hand in): a quest row's Btn1 walks the player to the quest's NPC, whose talk
        // window shows its name, line and shop button; the quest's lines step on to FinishQuest, and the server's reply
        // takes the quest out of the list.
        [Fact]
        public void PathFindingReachesTheNpcWhoseDialogueHandsTheQuestIn()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(32, QuestList);
                GameBoot.OpenDock();
                boot.Click("StackPanel/Dock/Quest/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Click(Row(GameBoot.Open("QuestPanels.QuestPanel"), "Market Day"), "Btn1/Btn");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") != null, 300), "the talk window did not open");
                Ui.BaseWindow talk = GameBoot.Open("NpcTalk.NpcTalkPanel");
                Assert.EndsWith("Merchant", Text("StackPanel/NpcName", talk));
                Assert.Equal("Fine wares today.", Text("StackPanel/NpcTalkContent", talk));
                Assert.EndsWith("shangren-1", Text("StackPanel/Function", talk));
                Click(Row(talk, "Market Day"), "Talk/Btn");
                Assert.Equal("All sold.", Text("StackPanel/NpcTalkContent", talk));
                // The reward detail (hidden until a quest is chosen) shows at the next layout.
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("StackPanel/Detail/Yinbi", talk, false) != null, 5), "the reward detail did not show");
                Assert.EndsWith("300", Text("StackPanel/Detail/Yinbi", talk));
                boot.ClearSent();
                boot.Click("StackPanel/Detail/Next/Btn", talk);
                Assert.Equal("Here is your pay.", Text("StackPanel/NpcTalkContent", talk));
                boot.Click("StackPanel/Detail/Next/Btn", talk);
                Assert.Contains("FinishQuest questId=350101 npcId=1102", boot.Sent().Select(s => s.Replace("stateId=0 ", "")));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") == null && GameBoot.Globals.Quest.FindQuest(350101) == null, 60));
            }
        }

        // Job "Quests" (path-finding): a quest the server marks done (status 2) while it is still listed ranks last, so
        // the HUD's path-finding button walks to the next quest's NPC (the Elder's offer), not to the done one's.
        [Fact]
        public void PathFindingButtonPassesOverAQuestMarkedDone()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(32, QuestList);
                boot.Receive(32, "{depth: 2, items: [{id: 350101, state: 2}]}");
                boot.Click("StackPanel/StackPanel/ClickFindPath/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") != null, 300), "the talk window did not open");
                Assert.EndsWith("Elder", Text("StackPanel/NpcName", GameBoot.Open("NpcTalk.NpcTalkPanel")));
            }
        }

        // Job "Quests": an update of a known quest with more steps than it held takes them all, and the update's next quest
        // is still applied.
        [Fact]
        public void QuestUpdateWithMoreStepsAddsThemAndAppliesTheNextQuest()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(32, QuestList);
                boot.Receive(32, "{depth: 2, items: [{id: 200101, state: 0, positions: [{x: 10001, y: 3}]}, {id: 350101, state: 2}]}");
                Assert.Equal(3, GameBoot.Globals.Quest.FindQuest(200101).Steps.Single().RequiredItemCount);
                Assert.Equal(x.Game.QuestStateEnum.DONE, GameBoot.Globals.Quest.FindQuest(350101).State);
            }
        }

        // Jobs "Travel with the world map" and "see other players": the dock's WorldMap button opens UIWorldMap on the player's
        // chapter; choosing the other town sends ChangeScene, and the server's S2C #4 loads that town, where another player
        // (#5) shows as a client player at its position; the chat lines "come" and "bye" bring his walk (#9, thousandths of a
        // world unit) and his exit (#6), which removes him.
        [Fact]
        public void WorldMapTravelsToTheChosenTownWhereAnotherPlayerMovesAndLeaves()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(32, QuestList);
                GameBoot.OpenDock();
                boot.Click("StackPanel/Dock/WorldMap/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow map = GameBoot.Open("App.WorldMap.Views.WorldMapWindow");
                Assert.NotNull(map);
                Assert.Contains("Outskirts", Text("StackPanel/Towns/Town1002/1002", map));
                boot.ClearSent();
                boot.Click("StackPanel/Towns/Town1002/1002/Btn", map);
                Assert.Contains("ChangeScene sceneId=1002", boot.Sent().Select(s => s.Replace("stateId=0 ", "")));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetGameFlow().GetCurrentSceneId() == 1002 && GameObject.Find("/Ground") != null, 300), "the town did not load");
                Assert.Null(GameBoot.Open("App.WorldMap.Views.WorldMapWindow"));
                global::Players.PlayerManager players = global::Players.PlayerManager.GetInstance();
                Assert.True(GameBoot.RunUntil(() => players.FindClientPlayer(20001) != null, 60), "no other player");
                Actor.ActorController other = players.FindClientPlayer(20001);
                Assert.Equal("Lin", other.GetActorInfo().Name);
                Assert.Equal(new[] { 1, 1002 }, new[] { other.GetActorInfo().ModelId, other.GetActorInfo().m_curPlayerStateId });
                Assert.Equal(new Vector2(3, 2), Ground(other));
                Say(boot, "come");
                Assert.True(GameBoot.RunUntil(() => Vector2.Distance(Ground(other), new Vector2(-4, 5)) < 0.1f, 300), "he stopped at " + Ground(other));
                // His snapshot sent again (#5, at 6, 1) puts him there once: the earlier figure leaves the scene.
                GameObject before = other.GetRootObject();
                boot.Receive(5, "{leader: {uid: 20001, version: 1, mount: {name: Lin, id: 1, power: 0, count: 0}, scene: {sceneId: 1002, position: {x: 6000, y: 1000}}}}");
                other = players.FindClientPlayer(20001);
                Assert.Equal(new Vector2(6, 1), Ground(other));
                Assert.True(before == null, "his earlier figure stayed in the scene");
                Say(boot, "bye");
                Assert.True(GameBoot.RunUntil(() => players.FindClientPlayer(20001) == null, 60), "he stayed");
            }
        }

        // Job "Walk the town": a tap on the ground (a press NGUI hands to its fall-through object, the InputListener) walks
        // the player there, and the arrival is sent (PositionRequestB).
        [Fact]
        public void TapOnTheGroundWalksThePlayerThere()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Actor.ActorController player = GameBoot.Globals.GetActorManager().MainPlayer;
                Vector3 target = new Vector3(4, 0, 3);
                // Taps count once the town's loading fade has ended (IsIdle).
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerController().IsIdle(), 120), "input stayed blocked");
                boot.ClearSent();
                UICamera.GetTouch(-1).pos = Camera.main.WorldToScreenPoint(target);
                UICamera.Notify(null, "OnPress", true);
                UICamera.Notify(null, "OnPress", false);
                Assert.True(GameBoot.RunUntil(() => { Vector3 p = player.GetTransform().position; return Mathf.Abs(p.x - 4) < 0.1f && Mathf.Abs(p.z - 3) < 0.1f; }, 300),
                    "the player stopped at " + player.GetTransform().position);
                Assert.Contains(boot.Sent(), s => s.StartsWith("PositionRequestB "));
            }
        }

        // Job "Unlock notices": an unlock (S2C #102, not the full list) of a function of order 1 opens UI_FunctionToUnlock with
        // its text over the HUD; closing it tells the HUD, which shows the unlocked function's button (ShowRank).
        [Fact]
        public void UnlockOpensItsNoticeAndTheHudShowsTheFunction()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Assert.Equal(App2.GuiCore.Visibility.Hidden, ShowRank());
                boot.Receive(102, "{end: 0, pages: [25]}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("FunctionUnlock.FunctionUnlockWindow") != null, 60), "no unlock notice");
                Ui.BaseWindow notice = GameBoot.Open("FunctionUnlock.FunctionUnlockWindow");
                Assert.Equal("The rankings are open.", Text("StackPanel/Describe", notice));
                boot.Click("StackPanel/Close/Btn", notice);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("FunctionUnlock.FunctionUnlockWindow") == null && App2.GuiCore.Visibility.Visible.Equals(ShowRank()), 60), "the HUD did not show the function");
            }
        }

        // Job "Notification bar": the chat line "mail" brings two prompts (S2C #150) of functions the hero has, kept with
        // their values; each adds one entry to the HUD's mail bar; a click on one opens its box ("youjianxiaoxi" + id, its values), whose
        // Go takes that entry alone off the bar and jumps to its function (101: the skill window).
        [Fact]
        public void NotificationAddsAnEntryWhoseGoLeavesTheBar()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow hud = GameBoot.Open("MainUi.MainUiPanel");
                int before = Mails(hud).Length;
                Say(boot, "mail");
                Assert.True(GameBoot.RunUntil(() => Mails(hud).Length > before + 1, 60), "no entries on the bar");
                Assert.Equal(before + 2, Mails(hud).Length);
                Models.Properties.PropertiesRecord kept = GameBoot.Globals.GetLocalPlayerState().PendingMessages[1];
                Assert.Equal(new object[] { 101, "1" }, new object[] { kept.Id, kept.Properties["Count"] });
                UICamera.Notify(Mails(hud)[before + 1].Find("Btn").gameObject, "OnClick", null);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                // Its text (youjianxiaoxi101) shows the mail's count.
                Assert.Contains(box.GameObject.GetComponentsInChildren<UILabel>(), l => l.text == "[e6c792]1");
                // Go: the first button of the shown OK/Cancel row.
                UICamera.Notify(box.GameObject.GetComponentsInChildren<Transform>().First(t => t.name == "Btn" && t.gameObject.activeInHierarchy).gameObject, "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("SkillPanels.SkillPanel2") != null, 60), "the skill window did not open");
                Assert.Equal(before + 1, Mails(hud).Length);
            }
        }

        // Job "Notification bar": a second prompt of a type already on the bar (101, a new count) keeps one entry for it,
        // and that entry's box shows the new count, not the old one.
        [Fact]
        public void RepeatedNotificationShowsItsNewValues()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Ui.BaseWindow hud = GameBoot.Open("MainUi.MainUiPanel");
                int before = Mails(hud).Length;
                boot.Receive(150, "{id: 101, items: [{title: Count, value: '1'}]}");
                Assert.True(GameBoot.RunUntil(() => Mails(hud).Length > before, 60), "no entry on the bar");
                boot.Receive(150, "{id: 101, items: [{title: Count, value: '3'}]}");
                GameBoot.Frames(5);
                Assert.Equal(before + 1, Mails(hud).Length);
                UICamera.Notify(Mails(hud)[before].Find("Btn").gameObject, "OnClick", null);
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                Assert.Contains(box.GameObject.GetComponentsInChildren<UILabel>(), l => l.text == "[e6c792]3");
            }
        }

        // The entries of the HUD's mail bar (their Mail buttons).
        static Transform[] Mails(Ui.BaseWindow hud)
        {
            return hud.GameObject.GetComponentsInChildren<Transform>().Where(t => t.name == "Mail" && t.parent.parent.name == "Items").ToArray();
        }

        // Job "Error and ban notices" (chat lines of scripts/notices.yaml): a server error (S2C #1) shows its text from
        // FailTipConfig in a box, or its number when the table has none; a play ban the server announced (#156, event type 2)
        // then #1 -3501 shows the ban box.
        [Fact]
        public void ErrorCodesShowTheirTextAndABanItsBox()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Say(boot, "error -1318");
                Assert.Equal("银两不足", BoxText());
                CloseBox();
                Say(boot, "error -1999");
                Assert.Equal("-1999", BoxText());
                CloseBox();
                Say(boot, "ban");
                Assert.StartsWith("[e6c792]" + System.DateTimeOffset.FromUnixTimeSeconds(2000000000).LocalDateTime.ToString("MM/dd HH:mm") + " ", BoxText());
            }
        }

        // A session error code (S2C #1, -1361: the chat line "kick") shows no box: the program resets to a fresh login window.
        [Fact]
        public void SessionErrorResetsToLogin()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                App.GameGlobals before = GameBoot.Globals;
                Say(boot, "kick");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals != before && GameBoot.Open("Login.Screen.LoginScreen") != null, 120), "no reset to the login");
                Assert.Null(GameBoot.Open("Game.MessageBox.MessageBox2"));
            }
        }

        // The hand-in of Market Day (350101) as a user does it: the quest window's row walks to the Merchant, whose talk's
        // quest row and Next twice hand it in; the server's #102 unlocks the rankings (the HUD's Rank), whose notice is closed.
        internal static void HandInMarketDay(GameBoot boot)
        {
            GameBoot.OpenDock();
            boot.Click("StackPanel/Dock/Quest/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
            Click(Row(GameBoot.Open("QuestPanels.QuestPanel"), "Market Day"), "Btn1/Btn");
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") != null, 300), "the talk window did not open");
            Ui.BaseWindow talk = GameBoot.Open("NpcTalk.NpcTalkPanel");
            Click(Row(talk, "Market Day"), "Talk/Btn");
            GameBoot.Frames(2);
            boot.Click("StackPanel/Detail/Next/Btn", talk);
            boot.Click("StackPanel/Detail/Next/Btn", talk);
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("FunctionUnlock.FunctionUnlockWindow") != null, 120), "no unlock notice");
            boot.Click("StackPanel/Close/Btn", GameBoot.Open("FunctionUnlock.FunctionUnlockWindow"));
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("FunctionUnlock.FunctionUnlockWindow") == null, 60), "the notice stayed");
        }

        // A line typed into the HUD's chat bar and sent; the server answers some lines with what it pushes
        // (scripts/notices.yaml). The bar sends at most 3 lines in 5 s of real time, so a test says at most three.
        internal static void Say(GameBoot boot, string line)
        {
            Ui.BaseWindow hud = GameBoot.Open("MainUi.MainUiPanel");
            boot.Type("Chat/ChatInput", line, hud);
            boot.Click("Chat/Send/Btn", hud);
        }

        static Vector2 Ground(Actor.ActorController actor)
        {
            Vector3 p = actor.GetTransform().position;
            return new Vector2(p.x, p.z);
        }

        static string BoxText()
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 60), "no box opened");
            Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
            return box.GameObject.GetComponentsInChildren<UILabel>()[0].text;
        }

        static void CloseBox()
        {
            Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
            UICamera.Notify(box.GameObject.GetComponentsInChildren<Transform>().First(t => t.name == "Btn" && t.gameObject.activeInHierarchy).gameObject, "OnClick", null);
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") == null, 10), "the box stayed");
        }

        static object ShowRank()
        {
            return ((Dependency.ViewModelBase)GameBoot.Open("MainUi.MainUiPanel").DataContext).GetValue(Game.UI.MainHud.MainHudPanel.ShowRankProperty);
        }

        static string[] QuestNames(Ui.BaseWindow window)
        {
            return window.GameObject.GetComponentsInChildren<UILabel>().Where(l => l.name == "QuestName")
                .Select(l => l.text.Substring(0, l.text.IndexOf('['))).ToArray();
        }

        static string Text(string path, Ui.BaseWindow window)
        {
            return GameBoot.Find(path, window).GetComponentInChildren<UILabel>().text;
        }

        // The list row (its StackPanel) that shows this text.
        static Transform Row(Ui.BaseWindow window, string text)
        {
            Transform t = window.GameObject.GetComponentsInChildren<UILabel>().First(l => l.text.Contains(text)).transform;
            while (t.name != "StackPanel") t = t.parent;
            return t;
        }

        // A tap on a row's button, where NGUI sends it.
        static void Click(Transform row, string path)
        {
            UICamera.Notify(row.Find(path).gameObject, "OnClick", null);
        }
    }
}
