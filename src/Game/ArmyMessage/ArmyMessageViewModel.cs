namespace Game.ArmyMessage
{
    using App;
    using App.Bindings2;
    using App.Collections;
    using App.Events.Groups;
    using global::App.Bindings.Sources;
    using ArmyEvents;
    using global::Dependency;
    using Game.Client;
    using global::Messages;
    using System;

    /// <summary>
    /// The army's events for the message page: asked for on creation (ArmyInfoRequest ARMY_EVENT), listed when S2C #220
    /// (ArmyEventsInfo) brings them, one row an event, in the order sent.
    /// </summary>
    public class ArmyMessageViewModel : ViewModelBase, IDisposable
    {
        public static BindableProperty Events;
        private ObservableList<ArmyMessageItem> items;
        private SubscriptionGroup subscriptions;

        static ArmyMessageViewModel()
        {
            Events = BindableProperty.Register("Events", typeof(ObservableList<ArmyMessageItem>), typeof(ArmyMessageViewModel), new PropertyMetadata(null));
        }

        public ArmyMessageViewModel()
        {
            this.items = new ObservableList<ArmyMessageItem>();
            this.SetValue(Events, this.items);
            this.subscriptions = new SubscriptionGroup();
            this.subscriptions.SubscribeDefault(MessageKeys.ArmyEventsInfo, new Action<ArmyEvent>(this.OnEventsReceived));
            // The first page of events, as the applicant list asks for its first page.
            RequestSender.GetInstance().SendArmyInfoRequest(GameGlobals.GetInstance().GetLocalPlayerState().Energy.GetCapacityInfo().GetKind(), App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType.ARMY_EVENT, 1);
        }

        private void OnEventsReceived(ArmyEvent e)
        {
            global::Models.Chat.ChatRecord record = e as global::Models.Chat.ChatRecord;
            this.items.Clear();
            foreach (App.Messages.Notice2.NoticeMessage part in record.Parts.GetParts())
            {
                this.items.Add(new ArmyMessageItem(part.GetText()));
            }
        }

        public void Dispose()
        {
            this.subscriptions.UnsubscribeAll();
        }
    }

    /// <summary>One event row: its text.</summary>
    public class ArmyMessageItem : ViewModelBase
    {
        public static BindableProperty Text;

        static ArmyMessageItem()
        {
            Text = BindableProperty.Register("Text", typeof(string), typeof(ArmyMessageItem), new PropertyMetadata(""));
        }

        public ArmyMessageItem(string text)
        {
            this.SetValue(Text, text);
        }
    }
}
