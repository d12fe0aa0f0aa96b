/*
 * Holds the army name typed into the create window and shows the cost text. The name is mirrored
 * into armyName whenever the bound ArmyName property changes. The cost text is built from two
 * fields of a single army table row. The view model listens for the army player message and
 * releases the owning window when the local state reports capacity as used; Dispose ends that
 * subscription.
 */
namespace App.Army.CreateForm
{
    using App.Army.Create;
    using App.Bindings2;
    using App.Events.Groups;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using global::Dependency;
    using global::Messages;
    using System;

    public class ArmyCreateViewModel : ViewModelBase, IDisposable
    {
        public static BindableProperty xiaohao;
        public static BindableProperty ArmyName;
        // Starts as the bound ArmyName's default, so Create reads "" (not null) before anything is typed.
        public string armyName = "";
        private SubscriptionGroup subscriptions;
        /// <summary>
        /// The window to close on success, set once in the constructor.
        /// </summary>
        private ArmyCreateTab owner;

        static ArmyCreateViewModel()
        {
            xiaohao = BindableProperty.Register("xiaohao", typeof(string), typeof(ArmyCreateViewModel), new PropertyMetadata(null));
            ArmyName = BindableProperty.Register("ArmyName", typeof(string), typeof(ArmyCreateViewModel), new PropertyMetadata(""));
        }

        public ArmyCreateViewModel(ArmyCreateTab a)
        {
            this.owner = a;
            this.subscriptions = new SubscriptionGroup();
            this.subscriptions.SubscribeDefault(MessageKeys.ArmyplayerInfo, new Action<ArmyEvent>(this.OnArmyCreated));
            // The cost shows as two lines, separated by a blank line. Each line is a localized
            // label, an "x" and a value from the same army table row.
            string str = GameGlobals.GetInstance().GetCurrentUserData().Localize("money") + "x" + GameGlobals.GetInstance().GetDataManager().Army().GetItem(0xf).Value.GetField2() + "\n\n" + GameGlobals.GetInstance().GetCurrentUserData().Localize("rmb") + "x" + GameGlobals.GetInstance().GetDataManager().Army().GetItem(0xf).Value.GetField4();
            this.SetValue(xiaohao, str);
        }

        public void Dispose()
        {
            if (this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        protected override void OnPropertyChanged(BindableProperty a, object b, object c)
        {
            base.OnPropertyChanged(a, b, c);
            if (ReferenceEquals(a, ArmyName))
            {
                // c is the new value. A value that is not a string would be stored as null.
                this.armyName = c as string;
            }
        }

        private void OnArmyCreated(ArmyEvent event_type)
        {
            // Closes only when the local state shows capacity used; otherwise the window stays
            // open.
            if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.HasCapacityUsed())
            {
                this.owner.Release();
            }
        }
    }
}
