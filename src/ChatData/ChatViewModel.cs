/*
 * Holds the chat room's list of ChatEntry rows, along with the state behind the input box and
 * channel selector. The constructor fills the owning ChatPanel's dropDownOptions, subscribes to
 * new-chat notifications, selects the All tab and binds the list. RebuildChatItems refills the
 * list from the stored chat records whenever the tab changes, and OnNewChatMessage appends one row
 * per notification. Both skip private chat and filter by the current tab. Every list change sets
 * needsScrollUpdate, which ChatPanel reads and clears during layout, and Dispose drops the
 * subscription.
 */
using System;
using System.Collections.Generic;
using App;
using App.Bindings2;
using App.Collections;
using App.Events.Groups;
using App.Events3;
using App.Social.Records;
using App.Text2;
using global::App.Bindings.Sources;
using ArmyEvents;
using Chat3;
using ChatUi;
using global::Dependency;
using Messages;
using Wire.Profile;

namespace ChatData
{
    class ChatViewModel : ViewModelBase, IDisposable
    {
        public static BindableProperty MessageProperty = BindableProperty.Register("Message", typeof(string), typeof(ChatViewModel), new PropertyMetadata(""));
        public static BindableProperty SelectedTextProperty = BindableProperty.Register("SelectedText", typeof(string), typeof(ChatViewModel), new PropertyMetadata(""));
        public static BindableProperty ChatItemsProperty = BindableProperty.Register("ChatItems", typeof(ObservableList<ChatEntry>), typeof(ChatViewModel), new PropertyMetadata(null));
        public static BindableProperty HasArmyProperty = BindableProperty.Register("HasArmy", typeof(GuiCore.Visibility), typeof(ChatViewModel), new PropertyMetadata(GuiCore.Visibility.Visible));

        /// <summary>
        /// This one collection is bound in the constructor and then only cleared and refilled, so
        /// the view stays attached to the same object.
        /// </summary>
        private ObservableList<ChatEntry> chatItems;

        ChatPanel mBaseUI = null;

        ChatPanel.TabType type = ChatPanel.TabType.All;

        SubscriptionGroup mManager;

        ProfileRecord mSync = null;

        /// <summary>
        /// Set to 1 for legion and 2 for world in the shown code. ChatPanel sends it plus one.
        /// </summary>
        public int channelIndex;

        /// <summary>
        /// Mirrors MessageProperty through OnPropertyChanged, so ChatPanel can read the input as a
        /// plain string.
        /// </summary>
        public string message;

        public bool needsScrollUpdate;

        public ChatViewModel(ChatPanel mBaseUI)
        {
            chatItems = new ObservableList<ChatEntry>();
            mManager = new SubscriptionGroup();
            this.mBaseUI = mBaseUI;
            // The handler is attached before SelectTab fills the list, so the very first fill also
            // requests a scroll update.
            chatItems.CollectionChanged += OnChatItemsChanged;
            var m = GameGlobals.GetInstance().GetCurrentUserData();

            // The order matters. Index 0 is legion, 1 is world, 2 is empty and 3 is the
            // announcement; SelectTab reads indexes 0 and 1, and RebuildChatItems picks labels by
            // MessageType − 2.
            mBaseUI.dropDownOptions = new List<string> { m.Translate(@"shejiao-juntuan", false), m.Translate(@"shejiao-shijie", false), "", m.Localize(@"shejiao-gonggao") };

            mManager.SubscribeDefault(MessageKeys.ChatNew, new Action<ArmyEvent>(OnNewChatMessage));
            SetValue(SelectedTextProperty, GameGlobals.GetInstance().GetCurrentUserData().Translate(@"shejiao-shijie", false));
            channelIndex = 2;
            type = ChatPanel.TabType.All;
            // Selecting All rebuilds the list but leaves the selector text and channel as set just
            // above.
            SelectTab(type);
            SetValue(ChatItemsProperty, chatItems);
            if (GameGlobals.GetInstance().GetLocalPlayerState().Energy.HasArmy())
            {
                SetValue(HasArmyProperty, GuiCore.Visibility.Visible);
            }
            else
            {
                SetValue(HasArmyProperty, GuiCore.Visibility.Hidden);
            }
        }

        public void OnChatItemsChanged(object sender, CollectionChangedArgs e)
        {
            needsScrollUpdate = true;
        }

        public void SelectTab(ChatPanel.TabType type)
        {
            this.type = type;
            RebuildChatItems();
            // Only the World and Legion tabs also switch the send channel and selector text; All
            // leaves them unchanged.
            if (type == ChatPanel.TabType.World)
            {
                SetSelectedText(mBaseUI.dropDownOptions[1]);
                channelIndex = 2;
                return;
            }
            if (type == ChatPanel.TabType.Legion)
            {
                SetSelectedText(mBaseUI.dropDownOptions[0]);
                channelIndex = 1;
            }
        }

        public void ClearMessage()
        {
            SetValue(MessageProperty, "");
        }

        //根据频道 订阅消息
        public void RebuildChatItems()
        {
            chatItems.Clear();
            ChatEntry item;
            string title;
            foreach (ChatRecord socialData in GameGlobals.GetInstance().SocialAndWhisper.ChatRecords)
            {
                if (socialData.MessageType != (int)App.Social.Friends.FriendManager.ChatType.Chat_Private)
                {
                    // A record passes the filter when MessageType − 1 equals the tab value. For
                    // example, World (2) keeps MessageType 3 and Legion (1) keeps MessageType 2.
                    if (type == ChatPanel.TabType.All || socialData.MessageType - 1 == (int)type)
                    {
                        title = socialData.Content;
                        if (socialData.MessageType == (int)App.Social.Friends.FriendManager.ChatType.Chat_Legion)
                        {
                            title = ColorPalette.PurpleColor + socialData.Content;
                        }
                        // Your own messages get a yellow and cyan name with no underline; others
                        // get a green entry and an underlined purple name.
                        if (socialData.SenderId == GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid)
                        {
                            item = new ChatEntry(ColorPalette.YellowColor + socialData.SenderName, title, socialData.SenderId, socialData.Timestamp, true);
                            item.SetPlayerName(ColorPalette.CyanColor + socialData.SenderName + " : ");
                        }
                        else
                        {
                            item = new ChatEntry(ColorPalette.GreenColor + socialData.SenderName, title, socialData.SenderId, socialData.Timestamp, true);
                            item.SetPlayerName(ColorPalette.PurpleColor + "[u]" + socialData.SenderName + "[/u]" + " : ");
                        }
                        if (socialData.MessageType == (int)App.Social.Friends.FriendManager.ChatType.Chat_System)
                        {
                            item.SetPlayerName("");
                            item.SetChatType(ColorPalette.RedColor + "【" + GameGlobals.GetInstance().GetCurrentUserData().Translate(@"xitong-1", false) + "】");
                        }
                        else if (socialData.MessageType == (int)App.Social.Friends.FriendManager.ChatType.Chat_Announce)
                        {
                            item.SetPlayerName("");
                            item.SetChatType(ColorPalette.YellowColor + "【" + GameGlobals.GetInstance().GetCurrentUserData().Translate(@"shejiao-gonggao", false) + "】");
                        }
                        else
                        {
                            // Other types take their label from dropDownOptions[MessageType − 2],
                            // so MessageType must be 2 to 5 here. For example, 2 maps to index 0
                            // and 3 to index 1.
                            item.SetChatType(ColorPalette.YellowColor + "【" + mBaseUI.dropDownOptions[socialData.MessageType - 2] + "】");
                        }
                        chatItems.Add(item);
                    }
                }
            }
        }

        public void OnNewChatMessage(ArmyEvent notification)
        {
            // Reads the latest message from SocialAndWhisper.ChatMessage rather than from the
            // event argument. GetCode is compared as the chat type, GetRank is used as the sender
            // id, and the timestamp is local elapsed seconds.
            mSync = GameGlobals.GetInstance().SocialAndWhisper.ChatMessage;
            if (mSync.GetCode() != (int)App.Social.Friends.FriendManager.ChatType.Chat_Private)
            {
                if (type == ChatPanel.TabType.All || mSync.GetCode() - 1 == (int)type)
                {
                    var title = mSync.GetTitle();
                    if (mSync.GetCode() == (int)App.Social.Friends.FriendManager.ChatType.Chat_Legion)
                    {
                        title = ColorPalette.PurpleColor + mSync.GetTitle();
                    }
                    ChatEntry item = new ChatEntry(ColorPalette.YellowColor + mSync.Name, title, mSync.GetRank(), GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds(), true);
                    if (mSync.GetRank() == GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid)
                    {
                        item = new ChatEntry(ColorPalette.YellowColor + mSync.Name, title, mSync.GetRank(), GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds(), true);
                        item.SetPlayerName(ColorPalette.CyanColor + mSync.Name + " : ");
                    }
                    else
                    {
                        item = new ChatEntry(ColorPalette.GreenColor + mSync.Name, title, mSync.GetRank(), GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds(), true);
                        item.SetPlayerName(ColorPalette.PurpleColor + "[u]" + mSync.Name + "[/u]" + " : ");
                    }
                    // Unlike RebuildChatItems, only announcements get a label and a cleared name
                    // here.
                    if (mSync.GetCode() == (int)App.Social.Friends.FriendManager.ChatType.Chat_Announce)
                    {
                        item.SetPlayerName("");
                        item.SetChatType(ColorPalette.YellowColor + "【" + GameGlobals.GetInstance().GetCurrentUserData().Translate(@"shejiao-gonggao", false) + "】");
                    }
                    chatItems.Add(item);
                }
            }
        }

        //conversation type
        public void SetSelectedText(string text)
        {
            SetValue(SelectedTextProperty, ColorPalette.DefaultColor + text);
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);
            if (property == MessageProperty)
            {
                // Keeps the plain message field in step with the bound input text.
                this.message = newValue.ToString();
            }
        }

        public void Dispose()
        {
            // Unsubscribes everything mManager registered in the constructor.
            mManager.UnsubscribeAll();
        }

    }
}
