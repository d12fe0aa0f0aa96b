using App;
using App.Bindings2;
using App.Bindings.Sources;
using App.Collections;
using App.Events.Groups;
using Battle;
using BattleViews;

namespace BattleUi
{
    /// <summary>
    /// The data behind the battle round window (UIBattleRound): the battle being played, its
    /// speed as the player chose it, and its auto mode; the round being played and the player's
    /// side (side 1 fighters in their slots; its monsters as NPCs), whose skill buttons the window lists.
    /// </summary>
    public class BattleRoundViewModel : global::Dependency.ViewModelBase
    {
        public static readonly BindableProperty RoundProperty = BindableProperty.Register("Round", typeof(string), typeof(BattleRoundViewModel), new PropertyMetadata("1"));
        public static readonly BindableProperty SkillsProperty = BindableProperty.Register("Skills", typeof(ObservableList<BattleActorView>), typeof(BattleRoundViewModel), new PropertyMetadata(null));

        private BattleController context;
        private SubscriptionGroup subscriptions = new SubscriptionGroup();

        public BattleRoundViewModel(BattleController context)
        {
            this.context = context;
            RefreshSpeed();
            ObservableList<BattleActorView> skills = new ObservableList<BattleActorView>();
            if (context != null && context.GetContext() != null && context.GetContext().Units != null)
            {
                foreach (BattleCore.BattleUnitConfig unit in context.GetContext().Units)
                {
                    // Monsters on the player's side are shown as NPCs, not played by the player.
                    if (unit.side == x.Game.BattleField.Side.Attacker && unit.pos_type == x.Game.PositionType.POTY_JOIN && unit.role != Messages2.Actor2.Role.ANIMAL && unit.role != Messages2.Actor2.Role.IMMORTAL)
                    {
                        skills.Add(new BattleActorView(unit, subscriptions, unit.role == Messages2.Actor2.Role.PLAYER || unit.role == Messages2.Actor2.Role.PARTNER, skills.Count, context.GetContext().Type));
                    }
                }
            }
            SetValue(SkillsProperty, skills);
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

        /// <summary>Called when the window is shown: from then on the round shown follows the battle's (BattleRoundChanged),
        /// and this view model's window pops its round labels on each new round.</summary>
        public void CheckRoundEvt()
        {
            subscriptions.SubscribeDefault(Messages.MessageKeys.BattleRoundChanged, evt =>
            {
                SetValue(RoundProperty, ((RoundMessage)evt).round.ToString());
                BattleUi.BattleRoundPanel panel = GameGlobals.Instance().GetGuiManager().GetPopup<BattleUi.BattleRoundPanel>();
                if (panel != null && panel.DataContext == this)
                {
                    panel.PlayRoundTextAnimation();
                }
            });
        }
    }
}
