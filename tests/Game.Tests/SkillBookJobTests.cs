using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Area "items", a skill book: learned by a partner from the bag through the skill window, against the server stand-in.</summary>
    [Collection("engine")]
    public class SkillBookJobTests
    {
        static List<string> Labels(GameObject go)
        {
            List<string> texts = new List<string>();
            foreach (UILabel label in go.GetComponentsInChildren<UILabel>()) texts.Add(label.text);
            return texts;
        }

        // Job "Skills: a skill book from the bag": the hero (world.yaml's login: partners 101 and 102) gets a skill book (#25,
        // ItemConfig 30001: stat27 the passive skill 2001); the bag's Cost tab shows it and Learn (Btn1) opens UISkill on
        // its UnActivity tab for the first partner, whose first empty slot shows the study panel with the book; Learn sends
        // TripleRequestC (code, the book, the partner) and the server's #35 puts the skill in the partner's list; then Forget.
        [Fact]
        public void APartnerLearnsASkillFromABookInTheBag()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Login("hero");
                boot.Receive(25, "{flags: 1, level: 12, frames: [{memberId: 1, value: 5000}, {memberId: 3, value: 300}, {memberId: 4, value: 400}, {memberId: 5, value: 50}],"
                    + " nodes: [{itemId: 30001, count: 1}]}");
                GameBoot.OpenDock();
                boot.Click("StackPanel/Dock/Bag/StackPanel/Button/Btn", GameBoot.Open("MainUi.MainUiPanel"));
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Bag.Views.BagWindow") != null, 30));
                Ui.BaseWindow bag = GameBoot.Open("Bag.Views.BagWindow");
                GameBoot.Frames(2);
                boot.Click("BagPanel/StackPanel/Cost/ToggleBtn", bag);
                boot.Click("BagPanel/Grid/Items/StackPanel", bag);
                GameBoot.Frames(1);
                boot.Click("BagPanel/Details/Btn1/Btn", bag);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("SkillPanels.SkillPanel2") != null, 30));
                Ui.BaseWindow skill = GameBoot.Open("SkillPanels.SkillPanel2");
                GameBoot.Frames(2);
                Assert.NotNull(GameBoot.Find("SkillPanel/Study/Learn/Btn", skill, false));
                Assert.DoesNotContain("坚韧", Labels(GameBoot.Find("SkillPanel/SkillScrollViewer/Skills", skill)));

                boot.ClearSent();
                boot.Click("SkillPanel/Study/Learn/Btn", skill);
                GameBoot.RunUntil(() => boot.Sent().Count > 0, 60);
                Assert.Equal("TripleRequestC first=0 second=30001 third=101", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => Labels(GameBoot.Find("SkillPanel/SkillScrollViewer/Skills", skill)).Contains("坚韧"), 60));

                // The learned skill, selected, offers Forget: asked first, OK sends TripleRequestD (code, the partner, the skill)
                // and the server's #21 takes it out of the list.
                boot.ClearSent();
                boot.Click("SkillPanel/Details/Forget/Btn", skill);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Game.MessageBox.MessageBox2") != null, 30));
                boot.Click("StackPanel/StackPanel/OK/Btn", GameBoot.Open("Game.MessageBox.MessageBox2"));
                GameBoot.RunUntil(() => boot.Sent().Count > 0, 60);
                Assert.Equal("TripleRequestD first=0 second=101 third=2001", Assert.Single(boot.Sent()));
                Assert.True(GameBoot.RunUntil(() => !Labels(GameBoot.Find("SkillPanel/SkillScrollViewer/Skills", skill)).Contains("坚韧"), 60));
            }
        }
    }
}
