namespace NullBots
{
    using BotStates;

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

        // The state interface's names: entering and leaving are Enter and Exit, and the
        // per-frame update checks the distance to the player.
        public void OnEnter(x.Game.BotStateType oldState)
        {
            this.Enter(oldState);
        }

        public void OnExit(x.Game.BotStateType newState)
        {
            this.Exit(newState);
        }

        public void Update()
        {
            this.CheckPlayerDistance();
        }

        public void CheckPlayerDistance()
        {
        }
    }
}
