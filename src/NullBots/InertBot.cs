namespace NullBots
{
    using zw;

    /// <summary>
    /// State that does nothing: no movement and no switch to following, whatever the player's
    /// distance.
    /// </summary>
    public class InertBot : IBotState
    {
        private BotControl.BotController controller;

        public InertBot(BotControl.BotController controller)
        {
            this.controller = controller;
        }

        public void Enter(x.Game.BotStateType state)
        {
        }

        public void Exit(x.Game.BotStateType state)
        {
        }

        public void CheckPlayerDistance()
        {
        }
    }
}
