/*
 * Keeps the soul window's bindable texts and vitality bar in step with the local player. The
 * constructor subscribes one handler to two message keys and calls it once, so the bar is filled
 * before any event arrives. It then loads four localized labels. Dispose removes the
 * subscriptions, so updates keep arriving until the owner calls it.
 */
namespace SoulModels
{
    using App;
    using App.Events.Groups;
    using App.Localization;
    using App.Text2;
    using global::App.Bindings.Sources;
    using App.Bindings2;
    using ArmyEvents;
    using global::Dependency;
    using Messages;
    using System;

    public class SoulModel : ViewModelBase, IDisposable
    {
        public static BindableProperty Soul;
        public static BindableProperty Lianhun;
        public static BindableProperty Laoyi;
        public static BindableProperty Hudong;
        public static BindableProperty ZhengjiuHaoyou;
        public static BindableProperty Tili;
        public static BindableProperty Curtili;
        private SubscriptionGroup subscriptions;

        public SoulModel()
        {
            this.subscriptions = new SubscriptionGroup();
            // Both the network time tick and the main player's vitality change are routed to the
            // same handler, so either one redraws the bar and its text.
            this.subscriptions.SubscribeDefault(MessageKeys.NetTimeIndex, new Action<ArmyEvent>(this.OnVitalityChanged));
            this.subscriptions.SubscribeDefault(MessageKeys.MainPlayerVitChanged, new Action<ArmyEvent>(this.OnVitalityChanged));
            // The handler never reads its argument, so passing null here gives the initial fill.
            this.OnVitalityChanged(null);
            this.LoadSoulTexts();
        }

        public void Dispose()
        {
            if (this.subscriptions != null)
            {
                this.subscriptions.UnsubscribeAll();
            }
        }

        public void LoadSoulTexts()
        {
            this.SetValue(Lianhun, ColorPalette.WhiteColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-lianhun", false));
            this.SetValue(Laoyi, ColorPalette.WhiteColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-laoyi", false));
            this.SetValue(Hudong, ColorPalette.WhiteColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-hudong", false));
            this.SetValue(ZhengjiuHaoyou, ColorPalette.WhiteColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("lianhun-zhengjiuhaoyou", false));
        }

        private void OnVitalityChanged(ArmyEvent e)
        {
            // The value from SyncVersion is divided by a fixed 120 for the bar fraction and
            // truncated for the text. For example, 60.7 gives a fraction of about 0.506 and the
            // text "60/120". Nothing clamps it, so a value above 120 gives a fraction above 1.
            float num = GameGlobals.GetInstance().GetLocalPlayerState().SyncVersion();
            this.SetValue(Curtili, num / 120f);
            this.SetValue(Tili, ((int)num) + "/" + 120);
        }

        public void Reserved()
        {
        }

        static SoulModel()
        {
            Soul = BindableProperty.Register("Soul", typeof(bool), typeof(SoulModel), new PropertyMetadata(true));
            Lianhun = BindableProperty.Register("lianhun", typeof(string), typeof(SoulModel), new PropertyMetadata(""));
            Laoyi = BindableProperty.Register("laoyi", typeof(string), typeof(SoulModel), new PropertyMetadata(""));
            Hudong = BindableProperty.Register("hudong", typeof(string), typeof(SoulModel), new PropertyMetadata(""));
            ZhengjiuHaoyou = BindableProperty.Register("zhengjiuhaoyou", typeof(string), typeof(SoulModel), new PropertyMetadata(""));
            Tili = BindableProperty.Register("tili", typeof(string), typeof(SoulModel), new PropertyMetadata(null));
            Curtili = BindableProperty.Register("Curtili", typeof(float), typeof(SoulModel), new PropertyMetadata(0f));
        }
    }
}
