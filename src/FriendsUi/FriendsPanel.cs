using System;
using System.Collections;
using System.Collections.Generic;
using global::Dependency;
using global::App.Bindings.Sources;
using App;
using App.Bindings2;
using App.Collections;
using App.Contacts;
using App.Endpoints;
using App.Events;
using App.Events.Groups;
using App.Events3;
using App.Localization;
using App.Messages.Player;
using App.Social;
using App.Social.Friends;
using App.Social.Records;
using App.Text2;
using App.Yaml.Mappings;
using ArmyEvents;
using ChatUi;
using Config;
using Game.Client;
using Game.MessageBox;
using Localization;
using Messages;
using Models.Range;
using PlayerUi;
using Protocol.Profile;
using RankItems2;
using Wire.Profile;

namespace FriendsUi
{
    class FriendsPanel : ViewModelBase, IDisposable
    {
        const int ItemLimit = 12;
        public Action PendingAction;
        public static BindableProperty Message = BindableProperty.Register("Message", typeof(string), typeof(FriendsPanel), new PropertyMetadata(""));
        public static BindableProperty PlayerItems = BindableProperty.Register("PlayerItems", typeof(ObservableList<PlayerEntry>), typeof(FriendsPanel), new PropertyMetadata(null));
        public static BindableProperty ChatItems = BindableProperty.Register("ChatItems", typeof(ObservableList<ChatEntry>), typeof(FriendsPanel), new PropertyMetadata(null));
        public static BindableProperty SelectPlayer = BindableProperty.Register("SelectPlayer", typeof(PlayerEntry), typeof(FriendsPanel), new PropertyMetadata(null));
        public static BindableProperty PlayerIcon = BindableProperty.Register("PlayerIcon", typeof(string), typeof(FriendsPanel), new PropertyMetadata(""));
        public static BindableProperty PlayerName = BindableProperty.Register("PlayerName", typeof(string), typeof(FriendsPanel), new PropertyMetadata(""));
        public static BindableProperty PlayerLv = BindableProperty.Register("PlayerLv", typeof(string), typeof(FriendsPanel), new PropertyMetadata(""));
        public static BindableProperty ShowForbidden = BindableProperty.Register("ShowForbidden", typeof(GuiCore.Visibility), typeof(FriendsPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
        public static BindableProperty HideForbidden = BindableProperty.Register("HideForbidden", typeof(GuiCore.Visibility), typeof(FriendsPanel), new PropertyMetadata(GuiCore.Visibility.Collapsed));
        public static BindableProperty AddBox = BindableProperty.Register("AddBox", typeof(GuiCore.Visibility), typeof(FriendsPanel), new PropertyMetadata(GuiCore.Visibility.Hidden));
        public static BindableProperty HasNoPlayerList = BindableProperty.Register("HasNoPlayerList", typeof(GuiCore.Visibility), typeof(FriendsPanel), new PropertyMetadata(GuiCore.Visibility.Hidden));
        public static BindableProperty CanNotSendChat = BindableProperty.Register("CanNotSendChat", typeof(GuiCore.Visibility), typeof(FriendsPanel), new PropertyMetadata(GuiCore.Visibility.Hidden));
        public static BindableProperty RecommendTab = BindableProperty.Register("RecommendTab", typeof(GuiCore.Visibility), typeof(FriendsPanel), new PropertyMetadata(GuiCore.Visibility.Hidden));
        public static BindableProperty OtherTab = BindableProperty.Register("OtherTab", typeof(GuiCore.Visibility), typeof(FriendsPanel), new PropertyMetadata(GuiCore.Visibility.Visible));
        public static BindableProperty ListPosition = BindableProperty.Register("ListPosition", typeof(float), typeof(FriendsPanel), new PropertyMetadata(0.0f));
        public static BindableProperty FriendCount = BindableProperty.Register("FriendCount", typeof(string), typeof(FriendsPanel), new PropertyMetadata(""));
        public static BindableProperty RecommendItems = BindableProperty.Register("RecommendItems", typeof(ObservableList<PlayerEntry>), typeof(FriendsPanel), new PropertyMetadata(null));
        public static BindableProperty SelectedRecommendItem = BindableProperty.Register("SelecteRecommendItem", typeof(PlayerEntry), typeof(FriendsPanel), new PropertyMetadata(null));
        public static BindableProperty RankItems = BindableProperty.Register("RankItems", typeof(ObservableList<RankItem>), typeof(FriendsPanel), new PropertyMetadata(null));
        public static readonly BindableProperty SelectedItem = BindableProperty.Register("SelecteItem", typeof(RankItem), typeof(FriendsPanel), new PropertyMetadata(null));
        public static BindableProperty CloseFriendTab = BindableProperty.Register("CloseFriendTab", typeof(GuiCore.Visibility), typeof(FriendsPanel), new PropertyMetadata(GuiCore.Visibility.Hidden));
        public static BindableProperty VitalityTime = BindableProperty.Register("GetVilityTime", typeof(string), typeof(FriendsPanel), new PropertyMetadata(""));
        public static BindableProperty ButtonEnabled = BindableProperty.Register("BtnEnabled1", typeof(bool), typeof(FriendsPanel), new PropertyMetadata(true));
        public static int SelectedUid = -1;
        private ObservableList<PlayerEntry> playerItems;
        private ObservableList<PlayerEntry> recommendItems;
        private ObservableList<ChatEntry> chatItems;
        private ObservableList<RankItem> rankItems;
        private SocialPanel socialPanel;
        private ProfileRecord lastMessage;
        public string messageText;
        public PlayerEntry selectedPlayer;
        public PlayerEntry recommendPlayer;
        public FriendManager.FriendType CurrentFriendType;
        
        public bool suppressRefresh;
        public static bool HasUnreadPlayers = true;

        private SubscriptionGroup friendsRefreshGroup;
        private SubscriptionGroup whisperGroup;
        private SubscriptionGroup recommendGroup;
        private SubscriptionGroup shareGroup;
        private SubscriptionGroup friendInfoGroup;

        private List<string> friendIds = new List<string>();

        public bool HasNewMessage;
        public EndpointSet friendsData;
        private static Comparison<PlayerProfile2> honorComparison;

        public FriendsPanel(SocialPanel root)
        {
            playerItems = new ObservableList<PlayerEntry>();
            recommendItems = new ObservableList<PlayerEntry>();
            chatItems = new ObservableList<ChatEntry>();
            rankItems = new ObservableList<RankItem>();
            lastMessage = new ProfileRecord();
            friendsRefreshGroup = new SubscriptionGroup();
            whisperGroup = new SubscriptionGroup();
            recommendGroup = new SubscriptionGroup();
            shareGroup = new SubscriptionGroup();
            friendInfoGroup = new SubscriptionGroup();

            socialPanel = root;
            object data = GameGlobals.GetInstance().GetUiManager().GetData("friends:info");

            friendsData = data as EndpointSet;
            GameGlobals.GetInstance().SocialAndWhisper.PlayerData = friendsData;

            if (friendsData.Fallbacks != null)
            {
                for (int i = 0; i < friendsData.Fallbacks.Count; i++)
                {
                    if (String.Equals(friendsData.Primary.Port, friendsData.Fallbacks[i].Port))
                    {
                        if (!friendIds.Contains(friendsData.Primary.Port))
                        {
                            friendIds.Add(friendsData.Fallbacks[i].Port);
                        }
                    }
                    else
                    {
                        friendIds.Add(friendsData.Fallbacks[i].Port);
                    }
                }

                GameGlobals.GetInstance().TaskManager.StartTask(WaitForFriendsInfo(), 0u);
            }
            else
            {
                ShowDefaultTab(null);
            }

            friendsRefreshGroup.SubscribeDefault(MessageKeys.FriendsRefresh, OnFriendsRefresh);
            whisperGroup.SubscribeDefault(MessageKeys.WhisperReceived, OnWhisperReceived);
            recommendGroup.SubscribeDefault(MessageKeys.RecommendRefresh, OnRecommendRefresh);
            shareGroup.SubscribeDefault(MessageKeys.ShareRequest, HandleShareRequest);

            SetValue(PlayerItems, playerItems);

            SetValue(RecommendItems, recommendItems);
            SetValue(ChatItems, chatItems);
            friendInfoGroup.SubscribeDefault(MessageKeys.SendFriendInfo, ShowDefaultTab);

            if (SelectedUid != -1)
            {
                ApplySelectedUid();
            }

            if ((playerItems == null) || (playerItems.Count == 0))
            {
                SetValue(HasNoPlayerList, GuiCore.Visibility.Hidden);
                SetValue(CanNotSendChat, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(HasNoPlayerList, GuiCore.Visibility.Visible);
                SetValue(CanNotSendChat, GuiCore.Visibility.Hidden);
            }

            //未读消息
            foreach (PlayerEntry item in playerItems)
            {
                if (GameGlobals.GetInstance().SocialAndWhisper.UnreadCounts.ContainsKey(item.Info.Uid))
                {
                    if (GameGlobals.GetInstance().SocialAndWhisper.UnreadCounts[item.Info.Uid] > 0)
                    {
                        item.SetChatCount(GameGlobals.GetInstance().SocialAndWhisper.UnreadCounts[item.Info.Uid]);
                    }
                }
            }

            chatItems.CollectionChanged += OnChatItemsChanged;
        }

        private IEnumerator WaitForFriendsInfo()
        {
            if (friendIds.Count > 0)
            {
                RequestSender.GetInstance().SendFriendsRequest(friendIds);
                List<App.Messages.Mail.MailMessage> sortedFriends = GameGlobals.GetInstance().SocialAndWhisper.SortedFriends;

                // At most 30 s (chosen, as ServerMessageHandler.RefreshFriends waits): a reply with no entries, or none, ends it too.
                float waitTime = 30f;
                while (sortedFriends.Count <= 0 && waitTime > 0)
                {
                    waitTime -= UnityEngine.Time.deltaTime;
                    yield return null;
                }
            }
        }

        public bool IsSelf(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                return false;
            }

            return uid == this.friendsData.Primary.Port;
        }

        public void OnChatItemsChanged(object sender, CollectionChangedArgs e)
        {
            this.HasNewMessage = true;
        }

        public void OnRecommendRefresh(ArmyEvent e)
        {
            RefreshRecommendList();
        }

        public void ShowDefaultTab(ArmyEvent e)
        {
            if (SelectedUid == -1)
            {
                SetFriendType(FriendManager.FriendType.CloseFriends);

                socialPanel.blackListTab.Checked = false;
                socialPanel.strangerTab.Checked = false;
                socialPanel.closeFriendTab.Checked = true;
                socialPanel.friendTab.Checked = false;
            }
        }

        public void HandleShareRequest(ArmyEvent e)
        {
            RangeRecord record = e as RangeRecord;
            if ((record.Min == 0) && (record.Max == 137))		//赠送体力
            {
                TextLocalizer localizer = GameGlobals.GetInstance().GetCurrentUserData();
                string haoyouTilizengsong_0 = localizer.Localize("shejiao-tili");
                GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(haoyouTilizengsong_0, MessageBox2.ButtonType.kNoWithYes, () =>
                    {
                        YamlMapping mapping = new YamlMapping();
                        mapping.AddScalar("target", socialPanel.heartTargetId);
                        mapping.AddScalar("title", localizer.Translate("shejiao-title", false));
                        mapping.AddScalar("content", localizer.Translate("shejiao-tilifasongwenzi", false));
                        mapping.AddScalar("targetUrl", "http://gamecenter.example/detail.html?appid=APP_ID_PLACEHOLDER");
                        mapping.AddScalar("imageUrl", "http://cdn.example/app_icon.png");
                        GameGlobals.GetInstance().GetPlatformManager().InvokeSdkBridge("SendTo", mapping);
                    }, () => { }, null);

                this.RefreshRankList();
            }
        }

        public void ShowRecommendTab()
        {
            SetValue(OtherTab, GuiCore.Visibility.Hidden);
            SetValue(RecommendTab, GuiCore.Visibility.Visible);
            SetValue(CloseFriendTab, GuiCore.Visibility.Hidden);

            RequestSender.GetInstance().SendNoArgRequestY();
        }

        /// <summary>
        /// 亲密
        /// </summary>
        public void ShowCloseFriendTab()
        {
            SetValue(VitalityTime, (GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("shejiao-shengyucishu", new Object[]{ "num", 10 - GameGlobals.GetInstance().SocialAndWhisper.MyScore, "maxnum" , "10" })));

            SetValue(RecommendTab, GuiCore.Visibility.Hidden);
            SetValue(OtherTab, GuiCore.Visibility.Hidden);
            SetValue(CloseFriendTab, GuiCore.Visibility.Visible);
        }

        /// <summary>
        /// 其他好友
        /// </summary>
        public void RefreshRecommendList()
        {
            recommendItems.Clear();
            foreach (PlayerMessage rankExm in GameGlobals.GetInstance().SocialAndWhisper.BlackList2)
            {
                bool isFriend = false;
                foreach (PlayerProfile2 friendlist in GameGlobals.GetInstance().SocialAndWhisper.FriendList)
                {
                    if (friendlist.GetGems() != 3 && friendlist.GetGems() != 0 && friendlist.uid == rankExm.Uid)
                    {
                        isFriend = true;
                        break;
                    }
                }

                if(!isFriend)
                {
                    FriendEntry entry = new FriendEntry(rankExm);
                    PlayerEntry item = new PlayerEntry(entry);
                    recommendItems.Add(item);
                }
            }

            if ((recommendItems != null) && (recommendItems.Count > 0))
            {
                SetValue(SelectedRecommendItem, recommendItems[0]);
            }
            else
            {
                SetValue(ButtonEnabled, false);
            }
        }

        public void ApplySelectedUid()
        {
            bool found = false;

            foreach (PlayerProfile2 item in GameGlobals.GetInstance().SocialAndWhisper.FriendList)
            {
                if (item.uid == SelectedUid && item.GetGems() != 0)
                {
                    found = true;
                    SetFriendType((FriendManager.FriendType)item.GetGems());
                }
            }

            if (!found)							//不是好友
            {
                List<int> uids = new List<int>();
                uids.Add(SelectedUid);

                this.CurrentFriendType = FriendManager.FriendType.Stranger;
                this.socialPanel.blackListTab.Checked = false;
                this.socialPanel.friendTab.Checked = false;
                this.socialPanel.closeFriendTab.Checked = false;
                this.socialPanel.strangerTab.Checked = true;

                //好友搜索
                RequestSender.GetInstance().SendUidListRequest(uids);
            }
        }

        /// <summary>
        /// 添加聊天内容
        /// </summary>
        public void SendChatMessage()
        {
            ChatEntry chatEntry = new ChatEntry(ColorPalette.GreenColor + GameGlobals.GetInstance().GetActorManager().MainPlayer.GetProfile().Name,
                                            messageText,
                                            GameGlobals.GetInstance().GetActorManager().MainPlayer.GetProfile().Uid,
                                            GameGlobals.GetInstance().GetLocalLogic().GetServerTime (),
                                            true);
            chatItems.Add(chatEntry);
            ChatRecord record = new ChatRecord(1, GameGlobals.GetInstance().GetActorManager().MainPlayer.GetProfile().Uid, selectedPlayer.Info.Uid, chatEntry.SenderName, chatEntry.Text, chatEntry.TimeStamp);
            GameGlobals.GetInstance().SocialAndWhisper.ChatRecords.Add(record);
            SetValue (Message, "");
        }

        public void OnWhisperReceived(ArmyEvent e)
        {
            lastMessage = GameGlobals.GetInstance().SocialAndWhisper.ChatMessage;

            bool inList = false;
            foreach (PlayerProfile2 item in GameGlobals.GetInstance().SocialAndWhisper.FriendList)
            {
                if (item.uid == lastMessage.GetRank ())
                {
                    inList = true;
                }
            }

            if (!inList)							//不在玩家列表中
            {
                List<int> deadPlayer = new List<int>();
                deadPlayer.Add(lastMessage.GetRank());

                //请求详细信息
                RequestSender.GetInstance().SendUidListRequest(deadPlayer);
            }

            if ((selectedPlayer != null) && (lastMessage.GetRank() == selectedPlayer.Info.Uid))				//聊天内容
            {
                ChatEntry chatEntry = new ChatEntry(ColorPalette.YellowColor + lastMessage.Name,
                                                lastMessage.GetTitle (),
                                                lastMessage.GetRank(),
                                                GameGlobals.GetInstance().GetLocalLogic().GetServerTime(),
                                                true);
                chatItems.Add(chatEntry);
            }
            else															//未读消息
            {
                foreach (PlayerEntry item in playerItems)
                {
                    if (item.Info.Uid == lastMessage.GetRank())
                    {
                        item.SetChatCount(item.ChatCount + 1);
                        break;
                    }
                }
            }
        }

        public void SetFriendType(FriendManager.FriendType a)
        {
            CurrentFriendType = a;

            SetValue(CloseFriendTab, GuiCore.Visibility.Hidden);
            SetValue(RecommendTab, GuiCore.Visibility.Hidden);
            SetValue(OtherTab, GuiCore.Visibility.Visible);

            switch (a)
            {
                case FriendManager.FriendType.Friends:
                    SetValue(HideForbidden, GuiCore.Visibility.Collapsed);
                    SetValue(ShowForbidden, GuiCore.Visibility.Visible);
                    LoadPlayerList(1);
                    break;
                case FriendManager.FriendType.Stranger:
                    SetValue(HideForbidden, GuiCore.Visibility.Collapsed);
                    SetValue(ShowForbidden, GuiCore.Visibility.Visible);
                    LoadPlayerList(3);
                    break;
                case FriendManager.FriendType.BlackList:
                    selectedPlayer = null;
                    LoadPlayerList(2);

                    if (selectedPlayer != null)
                    {
                        if (selectedPlayer.Info.ContactStatus == FriendEntry.Status.Blacklist)
                        {
                            SetValue(HideForbidden, GuiCore.Visibility.Visible);
                            SetValue(ShowForbidden, GuiCore.Visibility.Collapsed);
                        }
                    }

                    break;
                case FriendManager.FriendType.CloseFriends:
                    ShowCloseFriendTab();
                    RefreshRankList();
                    break;
            }
        }

        public void RefreshRankList()									 //亲密排行榜   排行榜自己
        {
            rankItems.Clear();
            List<App.Messages.Mail.MailMessage> sorted = GameGlobals.GetInstance().SocialAndWhisper.SortedFriends;

            for (int i = 0; friendsData.Fallbacks != null && i < sorted.Count; i++)
            {
                for (int j = 0; j < friendsData.Fallbacks.Count; j++)
                {
                    if (String.Equals(sorted[i].GetTitle(), friendsData.Fallbacks[j].Port))
                    {
                        RankItem rankItem = new RankItem(friendsData.Fallbacks[j], sorted[i], i + 1);
                        rankItems.Add(rankItem);
                        break;
                    }
                }
            }
            SetValue(RankItems, rankItems);
        }

        public void OnFriendsRefresh(ArmyEvent e)
        {
            if (!suppressRefresh)
            {
                SetFriendType(CurrentFriendType);

                if ((playerItems == null) || (playerItems.Count == 0))
                {
                    SetValue(HasNoPlayerList, GuiCore.Visibility.Hidden);
                    SetValue(CanNotSendChat, GuiCore.Visibility.Visible);
                    chatItems.Clear();
                }
                else
                {
                    SetValue(HasNoPlayerList, GuiCore.Visibility.Visible);
                    SetValue(CanNotSendChat, GuiCore.Visibility.Hidden);
                }
            }
            else
            {
                LoadPlayerList(1);
                RefreshRecommendList();
            }
        }

        public void UpdateSelectedPlayerView()
        {
            SetValue(PlayerName, selectedPlayer.Info.DisplayName);
            SetValue(PlayerLv, GameGlobals.GetInstance().GetCurrentUserData().Localize("zuoqi-level") + selectedPlayer.Info.Level.ToString());
            SetValue(PlayerIcon, GameConstants2.AddSixtySuffix(GameConstants2.ApplySex(GameGlobals.GetInstance().GetDataManager().GetWeaponTable().GetItem(selectedPlayer.Info.CharacterId).Value.icon, selectedPlayer.Info.Profession)));
            SetValue(HasNoPlayerList, GuiCore.Visibility.Visible);
            SetValue(CanNotSendChat, GuiCore.Visibility.Hidden);

            for (int i = 0; i < playerItems.Count; i++)
            {
                if (!playerItems[i].HasRead && playerItems[i].ChatCount > 0)
                {
                    HasUnreadPlayers = true;
                    break;
                }
                HasUnreadPlayers = false;
            }

            if (!HasUnreadPlayers)
            {
                lastMessage = null;
            }

            //clear time
            EventBus.BroadcastEmpty(MessageKeys.ClearTime);
        }

        public void UpdateChatCounts()
        {
            foreach (PlayerEntry item in playerItems)
            {
                int count = 0;
                foreach (Protocol.Mail.MailMessage rcht in GameGlobals.GetInstance().SocialAndWhisper.RecommendList)
                {
                    if (rcht.uid == item.Info.Uid)
                    {
                        count++;
                    }
                }

                if (count != 0 && !item.HasRead)
                {
                    item.SetChatCount(count);
                }
            }
        }

        public void LoadChatHistory(int a)
        {
            chatItems.Clear();

            //收聊天
            foreach (Protocol.Mail.MailMessage item in GameGlobals.GetInstance().SocialAndWhisper.RecommendList)
            {
                if (item.uid == a)
                {
                    ChatEntry receivedEntry = new ChatEntry(ColorPalette.YellowColor + item.name,
                                                       item.GetBody (),
                                                       item.uid,
                                                       item.time,
                                                       true);
                    chatItems.Add(receivedEntry);
                }
            }

            //请求
            foreach (ChatRecord item in GameGlobals.GetInstance().SocialAndWhisper.ChatRecords)
            {
                if (item.SenderId == a || (item.SenderId == GameGlobals.GetInstance().GetActorManager().MainPlayer.GetProfile().Uid && item.Level == a))
                {
                    if (item.MessageType == 1)
                    {
                        if (item.SenderId == a)
                        {
                            ChatEntry otherEntry = new ChatEntry(ColorPalette.YellowColor + item.SenderName,
                                                               item.Content,
                                                               item.SenderId,
                                                               item.Timestamp,
                                                               true);
                            chatItems.Add(otherEntry);
                        }
                        else
                        {
                            ChatEntry ownEntry = new ChatEntry(ColorPalette.GreenColor + item.SenderName,
                                                               item.Content,
                                                               item.SenderId,
                                                               item.Timestamp,
                                                               true);
                            chatItems.Add(ownEntry);
                        }
                    }
                }
            }
        }

        public void LoadPlayerList(int a)
        {
            playerItems.Clear();
            int count = 0;

            List<PlayerProfile2> profiles = new List<PlayerProfile2>(GameGlobals.GetInstance().SocialAndWhisper.FriendList);

            honorComparison = ((PlayerProfile2 first, PlayerProfile2 second) => { return second.GetHonor() - first.GetHonor();});
            profiles.Sort(honorComparison);

            foreach (PlayerProfile2 item in profiles)
            {
                if (item.GetGems() == a)
                {
                    FriendEntry entry = new FriendEntry(item);
                    PlayerEntry playerEntry = new PlayerEntry(entry);
                    playerItems.Add(playerEntry);

                    if (item.GetGems() == (int)FriendManager.FriendType.Friends)
                    {
                        count++;
                    }
                }
            }

            if(a == 1)
            {
                SetValue(FriendCount, LocaleHelper.FormatPlaceholders(GameGlobals.GetInstance().GetCurrentUserData().Localize("shejiao-haoyoushuliang"), new string[]{ "Num1", count.ToString(), "Num2", 100.ToString() }));
            }

            UpdateChatCounts();
            if ((playerItems != null) && (playerItems.Count > 0))
            {
                if (SelectedUid == -1)
                {
                    SetValue(SelectPlayer, playerItems[0]);
                    selectedPlayer = playerItems[0];
                }
                else
                {
                    foreach (PlayerEntry item in playerItems)
                    {
                        if (item.Info.Uid == SelectedUid)
                        {
                            SetValue(SelectPlayer, item);
                            selectedPlayer = item;
                        }
                    }

                    if(!playerItems.Contains(selectedPlayer))
                    {
                        SetValue(SelectPlayer, playerItems[0]);
                    }
                }
            }
            else
            {
                SetValue(HasNoPlayerList, GuiCore.Visibility.Hidden);
                chatItems.Clear();
            }
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (property == Message)
            {
                messageText = (newValue as string);
            }

            //选择朋友
            if (property == SelectPlayer)
            {
                if (newValue != null)
                {
                    selectedPlayer = (newValue as PlayerEntry);

                    if (GameGlobals.GetInstance().SocialAndWhisper.UnreadCounts.ContainsKey(selectedPlayer.Info.Uid))
                    {
                        if (GameGlobals.GetInstance().SocialAndWhisper.UnreadCounts[selectedPlayer.Info.Uid] > 0)
                        {
                            GameGlobals.GetInstance().SocialAndWhisper.UnreadCounts[selectedPlayer.Info.Uid] = 0;
                        }
                    }

                    selectedPlayer.MarkRead();
                    LoadChatHistory(selectedPlayer.Info.Uid);
                    UpdateSelectedPlayerView();
                }
            }

            if (property == SelectedRecommendItem && newValue != null)
            {
                if (PendingAction != null)
                {
                    PendingAction();
                    PendingAction = null;
                }

                recommendPlayer = (newValue as PlayerEntry);
                SetValue(ButtonEnabled, true);
            }
        }

        public void Dispose()
        {
            friendsRefreshGroup.UnsubscribeAll();
            whisperGroup.UnsubscribeAll();
            recommendGroup.UnsubscribeAll();
            friendInfoGroup.UnsubscribeAll();
            shareGroup.UnsubscribeAll();
        }
    }
}
