using System.Reflection;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs that open windows from GUI markup (character creator, message box with buttons), driven on the booted program.</summary>
    [Collection("engine")]
    public class WindowJobTests
    {
        // Not connected, NetManager keeps what it sends in its socket's outgoing queue.
        static age.SocketClient Socket()
        {
            return (age.SocketClient)typeof(App.Net.NetManager)
                .GetField("socket", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameBoot.Globals.GetNetManager());
        }

        // Job "Create a character": NetLoginReturn (S2C #2) with the create-player task fades to UICreatePlayer, whose Create refuses a bad name and sends a good one.
        [Fact]
        public void CreatePlayerTaskOpensTheCreatorThatRefusesABadName()
        {
            using (new GameBoot())
            {
                App.Protocol.Versions.ClientVersion reply = new App.Protocol.Versions.ClientVersion();
                reply.SetVersionMajor(GameConstants.GameConstants2.CreatePlayerTask);
                GameBoot.Receive(2, reply);
                Assert.True(GameBoot.RunUntil(() => GameBoot.Open("Talisman.CreatePlayer.CreatePlayerPanel") != null, 120), "UICreatePlayer did not open");
                Ui.BaseWindow creator = (Ui.BaseWindow)GameBoot.Open("Talisman.CreatePlayer.CreatePlayerPanel");
                // A name with '#' stops at the name check, with the naming message box; a good one passes the word filter and is sent.
                creator.DataContext.GetType().GetField("CharacterName").SetValue(creator.DataContext, "a#b");
                Socket().OutgoingPackets.Clear();
                GameBoot.Click(creator, "Create");
                Assert.Empty(Socket().OutgoingPackets);
                Assert.NotNull(GameBoot.Open("Game.MessageBox.MessageBox2"));
                creator.DataContext.GetType().GetField("CharacterName").SetValue(creator.DataContext, "abc");
                GameBoot.Click(creator, "Create");
                Assert.Equal((int)agd.GameMessage.PacketTypeC2S.JobTypeRequest, Assert.Single(Socket().OutgoingPackets).xku);
            }
        }

        // Job "Recharge refund": a refund notice (S2C #13) opens an OK/Cancel message box whose OK sends the refund request.
        [Fact]
        public void RefundNoticeAsksAndOkSendsTheRefundRequest()
        {
            using (new GameBoot())
            {
                App.Messages.Sizes.SizeInfo refund = new App.Messages.Sizes.SizeInfo();
                refund.Minor = 60;
                GameBoot.Receive(13, refund);
                Ui.BaseWindow box = (Ui.BaseWindow)GameBoot.Open("Game.MessageBox.MessageBox2");
                Assert.NotNull(box);
                Socket().OutgoingPackets.Clear();
                GameBoot.Click(box, "OK");
                Assert.Equal((int)agd.GameMessage.PacketTypeC2S.NoArgRequestAH, Assert.Single(Socket().OutgoingPackets).xku);
            }
        }
    }
}
