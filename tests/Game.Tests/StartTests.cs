using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class StartTests
    {
        // The start as the player runs it reaches the login window, and its notice request went to the "urls"
        // setting's address (the server stand-in on this machine), not to the address written in the code.
        [Fact]
        public void StartOpensTheLoginWindowAskingThisMachine()
        {
            using (GameBoot boot = new GameBoot())
            {
                Assert.NotNull(GameBoot.Open("Login.Screen.LoginScreen"));
                Assert.Contains(boot.Server.Log, line => line.StartsWith("web GET /urls"));
            }
        }
    }
}
