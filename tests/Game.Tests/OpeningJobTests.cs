using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of the opening story (section "Battles") and of cutscenes and story dialogue (section K).</summary>
    [Collection("engine")]
    public class OpeningJobTests
    {
        // Job "Cutscenes and story dialogue": a tap on the Elder (town001's slot 1) opens his talk; his quest's lines step
        // on to the accept (StatePairRequestE), which the server answers with the quest ready to hand in (#32 state 1,
        // scripts/lessons.yaml). That plays its cutscene (Cutscene/config.yaml: cutscene 1), which sends IdRequestB with its
        // number; its two NpcTalk steps show the story talk, each closed by a tap, and the cutscene ends. The quest's row in
        // the quest window then walks back to the Elder, whose lines hand it in (FinishQuest).
        [Fact]
        public void AcceptedQuestPlaysItsCutsceneAndStoryTalkToTheEnd()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Globals.GetLocalPlayerController().IsIdle(), 120), "input stayed blocked");
                UICamera.GetTouch(-1).pos = Camera.main.WorldToScreenPoint(new Vector3(6, 0, 4));
                UICamera.Notify(null, "OnPress", true);
                UICamera.Notify(null, "OnPress", false);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") != null, 300), "the talk window did not open");
                Ui.BaseWindow npc = GameBoot.Open("NpcTalk.NpcTalkPanel");
                Assert.Equal("Good day, Yun.", GameBoot.Text("StackPanel/NpcTalkContent", npc));
                boot.Click("Talks/Items/StackPanel/Talk/Btn", npc);
                GameBoot.Frames(2);
                boot.Click("StackPanel/Detail/Next/Btn", npc);
                GameBoot.Frames(2);
                boot.ClearSent();
                boot.Click("StackPanel/Detail/Next/Btn", npc);
                Assert.True(GameBoot.RunUntil(() => boot.Sent().Contains("IdRequestB id=1"), 60), "no IdRequestB");
                Assert.Equal("StatePairRequestE stateId=0 first=1001 second=1101", boot.Sent()[0]);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Story.StoryTalkView") != null, 60), "no story talk");
                Ui.BaseWindow talk = GameBoot.Open("App.Story.StoryTalkView");
                Assert.EndsWith("The Elder's errand is done.", GameBoot.Text("Information", talk));
                Assert.EndsWith("Yun", GameBoot.Text("PlayerName", talk));
                boot.Click("Next/Btn", talk);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Story.StoryTalkView") != null && GameBoot.Open("App.Story.StoryTalkView") != talk, 60), "no second line");
                talk = GameBoot.Open("App.Story.StoryTalkView");
                Assert.EndsWith("Back to the Elder, Yun.", GameBoot.Text("Information", talk));
                boot.Click("Next/Btn", talk);
                App.Cutscenes.Cutscene2 cutscene = GameBoot.Globals.GetCutsceneManager().CurrentCutscene();
                Assert.True(GameBoot.RunUntil(() => cutscene.IsFinished, 120), "the cutscene did not end");
                GameBoot.OpenDock();
                boot.Click("StackPanel/Dock/Quest/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                boot.Click("Quests/Items/StackPanel/Btn1/Btn", GameBoot.Open("QuestPanels.QuestPanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("NpcTalk.NpcTalkPanel") != null, 300), "the talk window did not open");
                npc = GameBoot.Open("NpcTalk.NpcTalkPanel");
                boot.Click("Talks/Items/StackPanel/Talk/Btn", npc);
                Assert.Equal("You are back.", GameBoot.Text("StackPanel/NpcTalkContent", npc));
                GameBoot.Frames(2);
                boot.Click("StackPanel/Detail/Next/Btn", npc);
                GameBoot.Frames(2);
                boot.ClearSent();
                boot.Click("StackPanel/Detail/Next/Btn", npc);
                Assert.Contains("FinishQuest stateId=0 questId=1001 npcId=1101", boot.Sent());
            }
        }

        // Job "Opening story and first battle": a first boot (no opening_viewed) plays the opening under its mute/skip
        // overlay: its cutscenes' story talk (a tap closes one), the battle against the bear spirit's band on the local
        // simulator in the battle window to its end, then, after a tap on the click mark (the trigger area at the enemy's
        // slot), the last cutscene; the opening is recorded as viewed and the start goes on to the login window.
        [Fact]
        public void FirstBootPlaysTheOpeningAndItsBattleThenTheLogin()
        {
            FirstBoot(() =>
            {
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Story.StoryTalkView") != null, 600), "no story talk");
                Assert.NotNull(GameBoot.Open("Cutscene.Skip.MuteSkipScreen"));
                Ui.BaseWindow talk = GameBoot.Open("App.Story.StoryTalkView");
                Assert.EndsWith("The mountain shakes. Who comes?", GameBoot.Text("Information", talk));
                UICamera.Notify(GameBoot.Find("Next/Btn", talk), "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") != null, 600), "the battle window did not open");
                // The battle's guide (OpeningScene2): the monk (1005), hit with his prayer full, stops the battle for his
                // line; closed, an arrow points at his skill and the battle waits for it; the tap on it goes on. The two
                // first allies fallen, the monkey (1003) speaks, and with his energy full, again: his line, the arrow, the tap.
                Guide("My prayer is ready. Let me strike!", 1005);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Story.StoryTalkView") != null, 900), "no second line");
                Assert.EndsWith("They fell. Now it is my turn.", GameBoot.Text("Information", GameBoot.Open("App.Story.StoryTalkView")));
                UICamera.Notify(GameBoot.Find("Next/Btn", GameBoot.Open("App.Story.StoryTalkView")), "OnClick", null);
                Guide("Watch my cudgel!", 1003);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("BattleUi.BattleRoundPanel") == null && GameBoot.Open("App.Story.StoryTalkView") != null, 1800), "the battle did not end");
                Assert.EndsWith("The spirits are beaten. The monk and the monkey wait ahead.", GameBoot.Text("Information", GameBoot.Open("App.Story.StoryTalkView")));
                GameBoot.Globals.GetGameFlow().GetSlotConfig().GetSlotTransform3D(x.Game.kAssistantSlotFunc.Opening_CutsceneClick, out Vector3 mark, out Quaternion _);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Story.StoryTalkView") == null && GameBoot.Globals.GetLocalPlayerController().IsIdle(), 300), "input stayed blocked");
                UICamera.GetTouch(-1).pos = Camera.main.WorldToScreenPoint(mark);
                UICamera.Notify(null, "OnPress", true);
                UICamera.Notify(null, "OnPress", false);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.Screen.LoginScreen") != null, 900), "the login window did not open");
                Assert.Equal(2, PlayerPrefs.GetInt("xml/opening_viewed"));
            });
        }

        // One guided step of the opening battle: its line shown (the battle paused), closed by a tap; the arrow at the
        // fighter's skill, the battle still paused; the tap on that skill (the fighter's row of Skills) lets it go on.
        static void Guide(string line, int fighter)
        {
            Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Story.StoryTalkView") != null && GameBoot.Text("Information", GameBoot.Open("App.Story.StoryTalkView")).EndsWith(line), 900), "no line: " + line);
            Ui.BaseWindow talk = GameBoot.Open("App.Story.StoryTalkView");
            UICamera.Notify(GameBoot.Find("Next/Btn", talk), "OnClick", null);
            Assert.True(GameBoot.RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(x.NGUI.MonoBehavior.GuideArrow)).Length > 0, 120), "no arrow");
            // Paused: no skill hits while the arrow waits; the tap lets them come again.
            int hits = 0;
            App.Events.EventSubscription subscription = App.Events.EventBus.Subscribe(Messages.MessageKeys.BattleHit);
            subscription.Handler = e => hits++;
            GameBoot.Frames(150);
            Assert.Equal(0, hits);
            Ui.BaseWindow battle = GameBoot.Open("BattleUi.BattleRoundPanel");
            int row = ((System.Collections.IEnumerable)((BattleUi.BattleRoundViewModel)battle.DataContext).GetValue(BattleUi.BattleRoundViewModel.SkillsProperty))
                .Cast<BattleViews.BattleActorView>().ToList().FindIndex(v => v.Actor.Id == fighter);
            GameObject button = GameBoot.Find("Skills", battle).GetComponentsInChildren<Transform>().Where(t => t.name == "Button").ElementAt(row).gameObject;
            UICamera.Notify(button.transform.Find("Btn").gameObject, "OnClick", null);
            Assert.True(GameBoot.RunUntil(() => hits > 0, 120), "the battle did not go on");
            subscription.Unsubscribe();
            Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(x.NGUI.MonoBehavior.GuideArrow)));
        }

        // The opening's overlay (MuteSkipScreen): Mute silences the sound (the listener's volume) and unmutes it again;
        // Skip (before the battle) ends the cutscene and fades out to the login window, its story talk closed; a Skip as
        // soon as the overlay shows keeps the first cutscene from starting after it.
        [Fact]
        public void MuteAndSkipTheOpening()
        {
            FirstBoot(() =>
            {
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Story.StoryTalkView") != null, 600), "no story talk");
                Ui.BaseWindow overlay = GameBoot.Open("Cutscene.Skip.MuteSkipScreen");
                UICamera.Notify(GameBoot.Find("Mute/ToggleBtn", overlay), "OnClick", null);
                Assert.Equal(0f, AudioListener.volume);
                UICamera.Notify(GameBoot.Find("Mute/ToggleBtn", overlay), "OnClick", null);
                Assert.Equal(1f, AudioListener.volume);
                UICamera.Notify(GameBoot.Find("Skip/Btn", overlay), "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.Screen.LoginScreen") != null, 900), "the login window did not open");
                Assert.Null(GameBoot.Open("Cutscene.Skip.MuteSkipScreen"));
                Assert.Null(GameBoot.Open("App.Story.StoryTalkView"));
                Assert.Equal(2, PlayerPrefs.GetInt("xml/opening_viewed"));
            });
            FirstBoot(() =>
            {
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Cutscene.Skip.MuteSkipScreen") != null, 600), "no overlay");
                UICamera.Notify(GameBoot.Find("Skip/Btn", GameBoot.Open("Cutscene.Skip.MuteSkipScreen")), "OnClick", null);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Login.Screen.LoginScreen") != null, 900), "the login window did not open");
                GameBoot.Frames(30);
                Assert.Null(GameBoot.Open("App.Story.StoryTalkView"));
            });
        }

        // A first boot as GameBoot's, but with no opening_viewed (GameBoot always sets it) and no server: the "urls" setting
        // is data/urls.yaml's file address, as the player writes it.
        static void FirstBoot(Action run)
        {
            string data = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(GameBoot).Assembly.Location), "../../../../../data"));
            string persistent = Path.Combine(Path.GetTempPath(), "opening-" + Guid.NewGuid().ToString("N"));
            PlayerLoop.ClearScene();
            PlayerLoop.Configure(data, persistent, 960, 640);
            DataPack.Pack(PlayerLoop.DataFolder, persistent);
            using (AndroidJavaClass agent = new AndroidJavaClass("com.soltatra.platform.PlatformAgent"))
            {
                PlayerPrefs.SetInt("xml/LocalBundlesOk", 1);
                PlayerPrefs.SetString("xml/LocalBundlesVersion", agent.CallStatic<string>("getMetadata", "X_BUNDLE_VERSION"));
            }
            File.WriteAllText(Path.Combine(persistent, "urls"), new Uri(Path.Combine(data, "urls.yaml")).AbsoluteUri);
            new GameObject("Main Camera", typeof(Camera), typeof(GUILayer), typeof(AudioListener)).tag = "MainCamera";
            new GameObject("bootstrap").AddComponent(GameBoot.Game.GetType("x.Game.Bootstrap", true));
            try { run(); }
            finally
            {
                PlayerLoop.ClearScene();
                try { Directory.Delete(persistent, true); } catch (IOException) { }
            }
        }

        // Two quests ready in one update (#32): the Elder's (1001) plays cutscene 1, and the letter's (200101, cutscene 2)
        // comes while cutscene 1 is held, so it neither starts nor is sent as seen (IdRequestB); listed ready again after
        // cutscene 1 ended, it plays and is sent then.
        [Fact]
        public void ACutsceneAskedForWhileAnotherIsHeldPlaysLater()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                boot.Receive(32, "{depth: 5, items: [{id: 1001, state: 1}, {id: 200101, state: 1}]}");
                Assert.Equal(new[] { "IdRequestB id=1" }, boot.Sent().FindAll(line => line.StartsWith("IdRequestB")));
                App.Cutscenes.Cutscene2 first = GameBoot.Globals.GetCutsceneManager().CurrentCutscene();
                Ui.BaseWindow talk = null;
                for (int line = 0; line < 2; line++)
                {
                    Ui.BaseWindow shown = talk;
                    Assert.True(GameBoot.RunUntil(() => (talk = GameBoot.Open("App.Story.StoryTalkView")) != null && talk != shown, 60), "no story talk");
                    boot.Click("Next/Btn", talk);
                }
                Assert.True(GameBoot.RunUntil(() => first.IsFinished, 120), "cutscene 1 did not end");
                boot.ClearSent();
                boot.Receive(32, "{depth: 6, items: [{id: 200101, state: 1}]}");
                Assert.Contains("IdRequestB id=2", boot.Sent());
                Assert.NotSame(first, GameBoot.Globals.GetCutsceneManager().CurrentCutscene());
            }
        }
    }
}
