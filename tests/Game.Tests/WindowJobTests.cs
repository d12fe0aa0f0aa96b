using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs that open windows from GUI markup (character creator, message box with buttons), driven on the booted program.</summary>
    [Collection("engine")]
    public class WindowJobTests
    {
        // Job "Create a character": NetLoginReturn (S2C #2) with the create-player task fades to UICreatePlayer, whose
        // name field refuses a '#' as it is typed; Create sends the name typed.
        [Fact]
        public void CreatePlayerTaskOpensTheCreatorThatSendsTheTypedName()
        {
            using (GameBoot boot = new GameBoot())
            {
                boot.Receive(2, "{versionMajor: " + GameConstants.GameConstants2.CreatePlayerTask + "}");
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Talisman.CreatePlayer.CreatePlayerPanel") != null, 120), "UICreatePlayer did not open");
                Ui.BaseWindow creator = GameBoot.Open("Talisman.CreatePlayer.CreatePlayerPanel");
                boot.ClearSent();
                // The validator drops the '#' as it is typed.
                boot.Type("StackPanel/Input", "a#b", creator);
                Assert.Equal("ab", GameBoot.Find("StackPanel/Input/Input", creator).GetComponent<UIInput>().value);
                boot.Click("StackPanel/Create/Btn", creator);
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
                boot.Click("StackPanel/StackPanel/Button/Btn", box);
                Assert.Equal("NoArgRequestAH", Assert.Single(boot.Sent()));
            }
        }
    }
}
