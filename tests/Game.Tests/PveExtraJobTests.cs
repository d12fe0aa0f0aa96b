using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 6-8 of section D (world boss, mysterious exploration, gold island), driven on the booted program.</summary>
    [Collection("engine")]
    public class PveExtraJobTests
    {
        // Job "Mysterious exploration": exciting activity 1002 (acuk) asks for the exploration (NoArgRequestX); its reply
        // (S2C #63 the activity's hours, #183 the round's scenes, #184 the choice so far) opens UIMisteriosoExplore with the
        // three scenes (ExploreConfig) and their rewards; the second scene's button, none chosen yet, sends it free
        // (IdRequestAE), and the reply (#184) marks it chosen and greys the others.
        [Fact]
        public void ExplorationShowsTheScenesAndAChoiceMarksOne()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.ClearSent();
                GameBoot.Globals.GetGuiManager().acuk();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Explore.ExploreEntryView") != null, 120), "the exploration did not open");
                Ui.BaseWindow explore = GameBoot.Open("App.Explore.ExploreEntryView");
                Assert.Equal("NoArgRequestX", Assert.Single(boot.Sent()));
                Assert.Equal(new[] { "幽林", "古洞", "荒漠" }, new[] { "IconName1", "IconName2", "IconName3" }.Select(n => GameBoot.Text(n, explore).Substring(GameBoot.Text(n, explore).IndexOf(']') + 1)).ToArray());
                Assert.EndsWith("精铁", GameBoot.Text("SmallRewardName2", explore));
                boot.ClearSent();
                boot.Click("EnterExplore2/Btn", explore);
                Assert.Equal("IdRequestAE id=2", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Icon2Click", explore, false) != null, 60), "the chosen scene was not marked");
                Assert.NotNull(GameBoot.Find("DisGray1", explore, false));
                Assert.Null(GameBoot.Find("DisGray2", explore, false));
            }
        }

        // Rules of the exploration's scene buttons: the chosen scene again is free; another scene asks for the fee
        // (200000 money) first: Cancel sends nothing, OK with too little money (the hero has 5000) tells the shortfall
        // and sends nothing.
        [Fact]
        public void ExplorationChargesForAnotherSceneAndRefusesWithoutTheMoney()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                GameBoot.Globals.GetGuiManager().acuk();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Explore.ExploreEntryView") != null, 120), "the exploration did not open");
                Ui.BaseWindow explore = GameBoot.Open("App.Explore.ExploreEntryView");
                boot.Click("EnterExplore2/Btn", explore);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Find("Icon2Click", explore, false) != null, 60), "the chosen scene was not marked");
                boot.ClearSent();
                boot.Click("EnterExplore2/Btn", explore);
                Assert.Equal("IdRequestAE id=2", Assert.Single(boot.Sent()));
                Assert.Null(GameBoot.Open("Game.MessageBox.MessageBox2"));
                boot.ClearSent();

                boot.Click("EnterExplore3/Btn", explore);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10), "no fee was asked");
                boot.Click("StackPanel/StackPanel/Cancel/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") == null, 10), "the fee box stayed");
                Assert.Empty(boot.Sent());

                boot.Click("EnterExplore3/Btn", explore);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 10), "no fee was asked");
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2")?.GameObject.GetComponentInChildren<UILabel>().text.Contains("yuanbaohaicha") == true, 10), "the shortfall was not told");
                Assert.Empty(boot.Sent());
            }
        }

        // The exploration's quiz: past the round's first half hour (account explorer: the login's server time is 00:40)
        // the window shows the quiz (question 1 of MisteriosoExploreQuestionConfig, odd: "more people") in place of the
        // choice, with the scenes greyed while none is explored.
        [Fact]
        public void ExplorationAsksItsQuizInTheRoundsSecondHalfHour()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("explorer");
                GameBoot.Globals.GetGuiManager().acuk();
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("App.Explore.ExploreEntryView") != null, 120), "the exploration did not open");
                Ui.BaseWindow explore = GameBoot.Open("App.Explore.ExploreEntryView");
                GameBoot.Frames(2);
                Assert.EndsWith("哪个秘境的人更多?", GameBoot.Text("QuestionDescription", explore));
                Assert.Equal("jia", GameBoot.Find("PeopleMoreLess", explore).GetComponent<UISprite>().spriteName);
                Assert.Null(GameBoot.Find("Kapai1", explore, false));
                Assert.NotNull(GameBoot.Find("DisGray1", explore, false));
                Assert.NotNull(GameBoot.Find("DisGray3", explore, false));
            }
        }
    }
}
