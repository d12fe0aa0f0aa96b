using App;
using Battle;

namespace xr
{
    /// <summary>
    /// The data behind the battle round window (UIBattleRound): the battle being played, its
    /// speed as the player chose it, and its auto mode.
    /// </summary>
    public class BattleRoundViewModel : global::Dependency.ViewModelBase
    {
        private BattleController context;

        public BattleRoundViewModel(BattleController context)
        {
            this.context = context;
            RefreshSpeed();
        }

        public BattleController Context
        {
            get { return context; }
        }

        /// <summary>Plays the battle at the speed stored under option 2001 (1 when none is stored).</summary>
        public void RefreshSpeed()
        {
            int speed;
            if (!GameGlobals.Instance().GetLocalPlayerState().TryGetCommValue(2001, out speed) || speed <= 0)
            {
                speed = 1;
            }
            GameGlobals.Instance().GetBattleManager().BattleSpeed = speed;
        }

        /// <summary>Lets the battle choose the player's actions (or gives them back).</summary>
        public void Auto(bool on)
        {
            if (context != null && context.GetContext() != null)
            {
                context.GetContext().Auto = on;
            }
        }

        /// <summary>Called when the window is laid out; nothing in the code says what it checks, and the window needs nothing back.</summary>
        public void CheckNextWaveTimes()
        {
        }

        /// <summary>Called when the window is shown; nothing in the code says what it checks, and the window needs nothing back.</summary>
        public void CheckRoundEvt()
        {
        }
    }
}
