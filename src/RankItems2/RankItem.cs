/*
 * Holds one row of a ranking list as bindable display text. The constructor takes a server entry,
 * a mail message and a rank. From them it fills the name, level, profession title, a number from
 * the message flags, an icon and a rank badge, and each text is prefixed with the default colour.
 * The row's button is enabled only when the message's Time is zero and the row is not the main
 * player's own. The self marker is hidden on the main player's row. When the entry is null nothing
 * is set and the registered defaults stay.
 */
using App.Bindings2;
using global::App.Bindings.Sources;
using ItemWrappers;
using GameData.Levels;
using GameData;
using App;
using App.Localization;
using App.Text2;
using Visibility = App2.GuiCore.Visibility;


namespace RankItems2
{
    class RankItem : global::Dependency.ViewModelBase
    {
        public static BindableProperty ItemRankdi;
        public static BindableProperty ItemRankNum;
        public static BindableProperty ItemIcon;
        public static BindableProperty ItemName;
        public static BindableProperty ItemLv;
        public static BindableProperty ItemJob;
        public static BindableProperty ItemBattleNum;
        public static BindableProperty BtnEnabled;
        public static BindableProperty BSelf;
        
        public int RecordUid;
        public string DisplayText;
        public string PlayerName;
        
        /// <summary>
        /// mail is read only inside the entry check. A null entry therefore leaves every property
        /// at its default whatever mail is, while a non-null entry expects a non-null mail.
        /// </summary>
        public RankItem(App.Endpoints.EndpointSet.ServerEntry entry, App.Messages.Mail.MailMessage mail, int rank)
        {
            
            if (entry != null)
            {
                // The entry's Port is kept as PlayerName, while its Host is what the name column
                // shows.
                this.PlayerName = entry.Port;
                this.RecordUid = mail.Uid;
                this.SetValue(ItemIcon, entry.Label);
                this.SetValue(ItemRankdi, GameGlobals.GetInstance().SocialAndWhisper.GetRankBadgePath(rank));
                this.SetValue(ItemRankNum, rank.ToString());
                this.SetValue(ItemName, "" + ColorPalette.DefaultColor + entry.Host);
                this.SetValue(ItemLv, "" + ColorPalette.DefaultColor + "LV" + mail.Level);
                int senderId = mail.GetSenderId();
                // The sender id taken from the message picks the profession table entry whose
                // title is displayed.
                this.SetValue(ItemJob, "" + ColorPalette.DefaultColor + GameGlobals.GetInstance().GetDataManager().Profession().GetItem(senderId).Value.GetTitle());
                this.SetValue(ItemBattleNum, "" + ColorPalette.DefaultColor + mail.GetFlags());
                if (0 == mail.Time)
                {
                    this.SetValue(BtnEnabled, true);
                }
                else
                {
                    this.SetValue(BtnEnabled, false);
                }
                // This check runs after the Time check. The main player's own row therefore always
                // ends with the button disabled, whatever Time holds.
                if (this.RecordUid == GameGlobals.GetMainPlayer().GetActorInfo().Uid)
                {
                    this.SetValue(BSelf, Visibility.Hidden);
                    this.SetValue(BtnEnabled, false);
                }
                else
                {
                    this.SetValue(BSelf, Visibility.Visible);
                }
            }
        }

        static RankItem()
        {
            ItemRankdi = BindableProperty.Register("ItemRankdi", typeof(string), typeof(RankItem), new PropertyMetadata("", null));
            ItemRankNum = BindableProperty.Register("ItemRankNum", typeof(string), typeof(RankItem), new PropertyMetadata("", null));
            ItemIcon = BindableProperty.Register("ItemIcon", typeof(string), typeof(RankItem), new PropertyMetadata("", null));
            ItemName = BindableProperty.Register("ItemName", typeof(string), typeof(RankItem), new PropertyMetadata("", null));
            ItemLv = BindableProperty.Register("ItemLv", typeof(string), typeof(RankItem), new PropertyMetadata("", null));
            ItemJob = BindableProperty.Register("ItemJob", typeof(string), typeof(RankItem), new PropertyMetadata("", null));
            ItemBattleNum = BindableProperty.Register("ItemBattleNum", typeof(string), typeof(RankItem), new PropertyMetadata("", null));
            BtnEnabled = BindableProperty.Register("BtnEnabled", typeof(bool), typeof(RankItem), new PropertyMetadata(true));
            // The registered name "bSelf" differs from the field name, and view bindings resolve
            // against the registered name.
            BSelf = BindableProperty.Register("bSelf", typeof(Visibility), typeof(RankItem), new PropertyMetadata(Visibility.Visible));
        }
    }
}
