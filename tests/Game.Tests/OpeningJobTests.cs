using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs of the opening story (section "Battles") and of cutscenes and story dialogue (section K).</summary>
    [Collection("engine")]
    public class OpeningJobTests
    {
        // Job "Cutscenes and story dialogue": a quest ready to hand in (S2C #32 state 1, as the server answers the accept of
        // 1001) plays its cutscene (config.yaml: cutscene 1), which sends IdRequestB with its number; its two NpcTalk steps
        // show the story talk, each closed by a tap, and the cutscene ends.
        [Fact]
        public void QuestCutscenePlaysItsStoryTalkToItsEnd()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                boot.Receive(32, "{depth: 5, items: [{id: 1001, state: 1}]}");
                Assert.Contains("IdRequestB id=1", boot.Sent());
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
