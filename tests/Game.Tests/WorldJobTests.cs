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
                boot.Click("StackPanel/Dock/Quest/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Click(Row(GameBoot.Open("QuestPanels.QuestPanel"), "Market Day"), "Btn1/Btn");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") != null, 300), "the talk window did not open");
                Ui.BaseWindow talk = GameBoot.Open("NpcTalk.NpcTalkPanel");
                Assert.EndsWith("Merchant", Text("StackPanel/NpcName", talk));
                Assert.Equal("Fine wares today.", Text("StackPanel/NpcTalkContent", talk));
                Assert.EndsWith("shangren-1", Text("StackPanel/Function", talk));
                Click(Row(talk, "Market Day"), "Talk/Btn");
                Assert.Equal("All sold.", Text("StackPanel/NpcTalkContent", talk));
                Assert.EndsWith("300", Text("StackPanel/Detail/Yinbi", talk));
                boot.ClearSent();
                boot.Click("StackPanel/Detail/Next/Btn", talk);
                Assert.Equal("Here is your pay.", Text("StackPanel/NpcTalkContent", talk));
                boot.Click("StackPanel/Detail/Next/Btn", talk);
                Assert.Contains("FinishQuest questId=350101 npcId=1102", boot.Sent().Select(s => s.Replace("stateId=0 ", "")));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") == null && GameBoot.Globals.Quest.FindQuest(350101) == null, 60));
            }
        }

        // Job "Walk the town and see other players": a player entering the scene (S2C #5) shows as a client player at
        // its position, a teleport move (#9, thousandths of a world unit) places it elsewhere, and its exit (#6) removes it.
        [Fact]
        public void OtherPlayerEntersMovesAndLeaves()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                global::Players.PlayerManager players = global::Players.PlayerManager.GetInstance();
                boot.Receive(5, "{leader: {uid: 20001, version: 1, mount: {name: Lin, id: 1, power: 0, count: 0}, scene: {sceneId: 1001, position: {x: 3000, y: 2000}}}}");
                Actor.ActorController other = players.FindClientPlayer(20001);
                Assert.NotNull(other);
                Assert.Equal("Lin", other.GetActorInfo().Name);
                boot.Receive(9, "{uid: 20001, type: TELEPORT, path: {x: -4000, y: 5000}}");
                Vector3 moved = other.GetTransform().position;
                Assert.Equal(new Vector2(-4, 5), new Vector2(moved.x, moved.z));
                boot.Receive(6, "{uid: 20001}");
                Assert.Null(players.FindClientPlayer(20001));
            }
        }

        // Job "Travel with the world map": the dock's WorldMap button opens UIWorldMap on the player's chapter; choosing the
        // other town sends ChangeScene, and the server's S2C #4 loads that town.
        [Fact]
        public void WorldMapTravelsToTheChosenTown()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(32, QuestList);
                boot.Click("StackPanel/Dock/WorldMap/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Ui.BaseWindow map = GameBoot.Open("App.WorldMap.Views.WorldMapWindow");
                Assert.NotNull(map);
                Assert.Contains("Outskirts", Text("StackPanel/Towns/Town1002/1002", map));
                boot.ClearSent();
                boot.Click("StackPanel/Towns/Town1002/1002/Btn", map);
                Assert.Contains("ChangeScene sceneId=1002", boot.Sent().Select(s => s.Replace("stateId=0 ", "")));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetGameFlow().GetCurrentSceneId() == 1002 && GameObject.Find("/Ground") != null, 300), "the town did not load");
                Assert.Null(GameBoot.Open("App.WorldMap.Views.WorldMapWindow"));
            }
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
