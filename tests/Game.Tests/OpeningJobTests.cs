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
        // number; its two NpcTalk steps show the story talk, each closed by a tap, and the cutscene ends.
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
            }
        }
    }
}
