/*
 * Backs a mute toggle and a skip button. It hides the skip button when a battle starts and shows
 * it again when the battle ends, through two handlers held in one subscription group. It pushes
 * each change of its Mute property to the interaction manager's Mute flag. Dispose removes both
 * handlers; it is an explicit interface implementation, so it runs only through an IDisposable
 * reference.
 */
using App;
using App.Bindings2;
using App.Events.Groups;
using ArmyEvents;
using Messages;
using global::App.Bindings.Sources;
using global::Dependency;

namespace Audio.Mute
{
    internal class MuteSkipViewModel : ViewModelBase, System.IDisposable
    {
        public static readonly BindableProperty Mute;
        public static readonly BindableProperty SkipBtnVisibility;

        SubscriptionGroup _handlerManager;

        public MuteSkipViewModel()
        {
            _handlerManager = new SubscriptionGroup();

            // Neither handler reads its event argument; only the message key decides the
            // visibility.
            _handlerManager.SubscribeDefault(MessageKeys.BattleStart, new System.Action<ArmyEvent>(delegate(ArmyEvent reason)
            {
                SetValue(SkipBtnVisibility, GuiCore.Visibility.Hidden);
            }));

            _handlerManager.SubscribeDefault(MessageKeys.BattleEnd, new System.Action<ArmyEvent>(delegate(ArmyEvent reason)
            {
                SetValue(SkipBtnVisibility, GuiCore.Visibility.Visible);
            }));
        }

        protected override void OnPropertyChanged(BindableProperty prop, object oldValue, object newValue)
        {
            base.OnPropertyChanged(prop, oldValue, newValue);
            if (prop == Mute)
            {
                // Mute is registered as bool, so newValue is unboxed directly.
                GameGlobals.GetInstance().GetInteractionManager().Mute = (bool)newValue;
            }
        }

        void System.IDisposable.Dispose()
        {
            _handlerManager.UnsubscribeAll();
        }

        static MuteSkipViewModel()
        {
            Mute = BindableProperty.Register("Mute", typeof(bool), typeof(MuteSkipViewModel), new PropertyMetadata(false));
            SkipBtnVisibility = BindableProperty.Register("SkipBtnVisibility", typeof(GuiCore.Visibility), typeof(MuteSkipViewModel), new PropertyMetadata(GuiCore.Visibility.Visible));
        }
    }
}
