using App;
using App.Bindings2;
using App.Contacts;
using App.Text2;
using global::App.Bindings.Sources;
using Config;
using global::Dependency;


namespace PlayerUi
{
    class PlayerEntry : ViewModelBase
    {
        public static BindableProperty Icon = BindableProperty.Register("Icon", typeof(string), typeof(PlayerEntry), new PropertyMetadata(""));
        public static BindableProperty PlayerName = BindableProperty.Register("PlayerName", typeof(string), typeof(PlayerEntry), new PropertyMetadata(""));
        public static BindableProperty PlayerLv = BindableProperty.Register("PlayerLv", typeof(string), typeof(PlayerEntry), new PropertyMetadata(""));
        public static BindableProperty PlayerStatus = BindableProperty.Register("PlayerStatus", typeof(string), typeof(PlayerEntry), new PropertyMetadata(""));
        public static BindableProperty HaveChat = BindableProperty.Register("HaveChat", typeof(GuiCore.Visibility), typeof(PlayerEntry), new PropertyMetadata(GuiCore.Visibility.Hidden));
        public static BindableProperty ChatCountText = BindableProperty.Register("ChatCount", typeof(string), typeof(PlayerEntry), new PropertyMetadata(""));
        public FriendEntry Info;
        // Callers name Info Entry as well.
        public FriendEntry Entry { get { return Info; } }
        public int ChatCount = 0;
        public bool HasRead = false;

        public PlayerEntry(FriendEntry info)
        {
            Info = info;
            RefreshView();
        }

        public void SetChatCount(int count)
        {
            ChatCount = count;

            SetValue(HaveChat, GuiCore.Visibility.Visible);
            SetValue(ChatCountText, ColorPalette.OrangeColor + ChatCount.ToString());
        }

        public void MarkRead()
        {
            SetValue(HaveChat, GuiCore.Visibility.Hidden);
            HasRead = true;
        }

        public void RefreshView()
        {
            SetValue(PlayerName, ColorPalette.DefaultColor + Info.DisplayName);
            SetValue(PlayerLv, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-level") + Info.Level.ToString());

            if (Info.IsOnline)
            {
                SetValue(PlayerStatus, ColorPalette.GreenColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("shejiao-zaixian", false));
            }
            else
            {
                SetValue(PlayerStatus, ColorPalette.RedColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("shejiao-lixian", false));
            }

            SetValue(Icon, GameConstants2.AddSixtySuffix(GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().GetWeaponTable().GetItem(Info.CharacterId).Value.icon, Info.Profession)));
        }
    }
}
