using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs that open windows from GUI markup (character creator, message box with buttons), driven on the booted program.</summary>
    [Collection("engine")]
    public class WindowJobTests
    {
        // Rule of "Create a character" (the job itself: LoginJobTests): the creator's name field drops a character the
        // name check refuses as it is typed, and Create sends the name as the field shows it.
        [Fact]
        public void CreatorNameFieldDropsARefusedCharacterAsItIsTyped()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Receive(2, "{versionMajor: " + GameConstants.GameConstants2.CreatePlayerTask + "}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Talisman.CreatePlayer.CreatePlayerPanel") != null, 120), "UICreatePlayer did not open");
                Ui.BaseWindow creator = GameBoot.Open("Talisman.CreatePlayer.CreatePlayerPanel");
                boot.ClearSent();
                boot.Type("CharacterName", "a#b", creator);
                Assert.Equal("ab", GameBoot.Find("CharacterName", creator).GetComponentInChildren<UIInput>().value);
                boot.Click("Create/Btn", creator);
                Assert.Matches("^JobTypeRequest .*text=ab$", Assert.Single(boot.Sent()));
            }
        }

        // Job "Recharge refund": a refund notice (S2C #13) opens an OK/Cancel message box whose OK sends the refund request.
        [Fact]
        public void RefundNoticeAsksAndOkSendsTheRefundRequest()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Receive(13, "{minor: 60}");
                Ui.BaseWindow box = GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                boot.ClearSent();
                boot.Click("StackPanel/StackPanel/OK/Btn", box);
                Assert.Equal("NoArgRequestAH", Assert.Single(boot.Sent()));
            }
        }
    }
}
