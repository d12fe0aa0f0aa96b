/*
 * Drives a social window covering friends, strangers, close friends, the blacklist,
 * recommendations and private chat. OnDisplay creates a FriendsPanel as the data context and keeps
 * a typed reference to it, which the handlers use for the selected player, message text and
 * current list type. Most handlers either open a confirmation box whose OK delegate sends a
 * request through RequestSender, or clear suppressRefresh and switch the list type. Named child
 * elements are looked up by the nested ChildrenIterator once base generation finishes.
 * ArrangeOverride scrolls the chat to the bottom when new messages overflow it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using App;
using App.Attributes;
using App.Contacts;
using App.Items2;
using App.Localization;
using App.Social.Friends;
using App.Ui.Inputs;
using App.Widgets.Radio;
using App.Yaml.Mappings;
using global::Client.Platform;
using global::Controls;
using App.Layout;
using Gui;
using ArmyViewModels;
using FriendsUi;
using Game.Client;
using Game.MessageBox;
using Messages.Activity;
using Partner.Preview;
using RankItems2;
using Ui;
using Ui.Scrolling;
using UiMarkup;
using Widgets;

namespace App.Social
{
    [Name("UISocialAndWhisper")]
    public class SocialPanel : BaseWindow
    {
        /// <summary>
        /// One-shot hook. Its handler runs it and then sets it to null, so later clicks do not
        /// repeat it. The next three hooks work the same way.
        /// </summary>
        public Action recommendCallback;

        public Action refreshCallback;

        public Action addRecommendCallback;

        public Action closeCallback;

        /// <summary>
        /// The same object as DataContext, assigned in OnDisplay. Handlers use it without a null
        /// check, so they must not run before OnDisplay.
        /// </summary>
        private FriendsPanel friendsPanel;

        /// <summary>
        /// This field and the other named controls below are assigned by ChildrenIterator when
        /// generation ends, and stay null until then.
        /// </summary>
        public RadioButton friendTab;

        public RadioButton strangerTab;

        public RadioButton blackListTab;

        public RadioButton closeFriendTab;

        public ScrollViewer scrollViewer;

        public ScrollViewer chatScroll;

        public GuiElement chatList;

        /// <summary>
        /// Holds the player name most recently sent a heart by ClickGiveUp.
        /// </summary>
        public string heartTargetId;

        public override void OnDisplay()
        {
            base.OnDisplay();
            // Each display creates a fresh FriendsPanel instead of reusing the previous one.
            DataContext = new FriendsPanel(this);
            friendsPanel = (DataContext as FriendsPanel);
        }

        /// <summary>
        /// Releases the window first, then runs the one-shot close hook.
        /// </summary>
        private void Close(StateButton btn)
        {
            this.Release();
            if (this.closeCallback != null)
            {
                this.closeCallback();
                this.closeCallback = null;
            }
            // A pending army route opens the army view if the player has an army and the army
            // window otherwise, then clears the route to 0.
            if (ArmyViewModel.PendingRoute > 0)
            {
                if (GameGlobals.GetInstance().GetLocalPlayerState().Army.HasArmy())
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenArmy();
                }
                else
                {
                    GameGlobals.GetInstance().GetGuiManager().OpenArmyWindow();
                }
                ArmyViewModel.PendingRoute = 0;
            }
            // Resets the static selection to -1 so the next opening starts with no selected
            // friend.
            FriendsPanel.SelectedUid = -1;
        }

        /// <summary>
        /// Wraps base generation in ChildrenIterator so that child lookups run only after the base
        /// enumerator is exhausted.
        /// </summary>
        public override System.Collections.IEnumerator DoGenerateGameObjects()
        {
            return new ChildrenIterator(0) { owner = this };
        }

        public override void ArrangeOverride(ArrangeRect finalSize)
        {
            base.ArrangeOverride(finalSize);
            base.ArrangeOverride(finalSize);
            // Measures the chat only when the panel reports a new message.
            if (this.friendsPanel != null && this.friendsPanel.HasNewMessage)
            {
                int friendsHeight = 0;
                // Sums the text and message heights of every chat line. chatList is cast to
                // ItemsControl here, so the element it holds must be one.
                foreach (object item in (this.chatList as ItemsControl).GetChildren())
                {
                    var lineObj = item as GuiElement;
                    friendsHeight += lineObj.FindChildElement("ItemText").ActualHeight + lineObj.FindChildElement("ItemMessage").ActualHeight;
                }
                // Scrolls only when the content is taller than the viewport. For example, lines
                // totalling 500 in a 300-high view trigger the scroll.
                if (this.chatScroll != null && friendsHeight > this.chatScroll.ActualHeight)
                {
                    // Setting 0.1 before 1 means the final assignment to 1 is always a change from
                    // the previous value.
                    this.chatScroll.ScrollPosition = 0.1f;
                    this.chatScroll.ScrollPosition = 1f;
                }
            }
        }

        private void ClickLookFriend(StateButton btn)
        {
            // Stores the selected friend's uid in the static preview index before the other-player
            // window is opened.
            PartnerPreviewPanel.DefaultIndex = this.friendsPanel.selectedPlayer.Entry.Uid;
            GameGlobals.GetInstance().GetGuiManager().OpenOtherPlayer();
        }

        private void AddFriend(StateButton btn)
        {
            this.friendsPanel.suppressRefresh = false;
            // On the friends tab, or when no player is selected, the add-by-input box opens
            // instead of a confirmation for a specific player.
            if (this.friendsPanel.CurrentFriendType == FriendManager.FriendType.Friends || this.friendsPanel.selectedPlayer == null)
            {
                GameGlobals.GetInstance().GetGuiManager().OpenAddFriendBox();
                return;
            }
            TextLocalizer gameClient = GameGlobals.GetInstance().GetCurrentUserData();
            string text = gameClient.Localize("shejiao-tianjiaqueren");
            // Blacklist rows use a different confirmation text key.
            if (this.friendsPanel.CurrentFriendType == FriendManager.FriendType.BlackList)
            {
                text = gameClient.Localize("shejiao-tianjiaheimingdan");
            }
            GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(text, MessageBox2.ButtonType.OKCancel, delegate
            {
                // The selected player is read when OK is pressed rather than at click time, and
                // nothing is sent on cancel.
                RequestSender.GetInstance().SendStateIdStringRequest(this.friendsPanel.selectedPlayer.Entry.Uid, this.friendsPanel.selectedPlayer.Entry.DisplayName);
            }, null, null);
        }

        private void ClickLook(StateButton btn)
        {
            // The button's DataContext must be a RankItem; the row's record uid becomes the
            // preview index.
            var item = (btn.DataContext as RankItem);
            PartnerPreviewPanel.DefaultIndex = item.RecordUid;
            GameGlobals.GetInstance().GetGuiManager().OpenOtherPlayer();
        }

        private void ClickAdd(StateButton btn)
        {
            TextLocalizer gameClient = GameGlobals.GetInstance().GetCurrentUserData();
            string text = gameClient.Localize("shejiao-tianjiaqueren");
            RankItem data = btn.DataContext as RankItem;
            GuiManager apl = GameGlobals.GetInstance().GetGuiManager();

            apl.OpenMessageBox(text, MessageBox2.ButtonType.OKCancel, delegate
            {
                // Adds by uid with an empty display name, whereas AddFriend passes the player's
                // name.
                RequestSender.GetInstance().SendStateIdStringRequest(data.RecordUid, "");
            }, null, null);
        }

        private void RemoveGam(StateButton btn)
        {
            TextLocalizer gameClient = GameGlobals.GetInstance().GetCurrentUserData();
            string text = gameClient.Localize("shejiao-shanchuqueren");
            GuiManager apl = GameGlobals.GetInstance().GetGuiManager();
            apl.OpenMessageBox(text, MessageBox2.ButtonType.OKCancel, delegate
            {
                this.friendsPanel.suppressRefresh = false;

                // Friend and blacklist entries are removed by two different request types, and
                // both return without touching the local list.
                if (this.friendsPanel.selectedPlayer.Entry.ContactStatus == FriendEntry.Status.Friends)
                {
                    RequestSender.GetInstance().SendRequestType194(this.friendsPanel.selectedPlayer.Entry.Uid);
                    return;
                }
                else if (this.friendsPanel.selectedPlayer.Entry.ContactStatus == FriendEntry.Status.Blacklist)
                {
                    RequestSender.GetInstance().SendRequestType196(this.friendsPanel.selectedPlayer.Entry.Uid);
                    return;
                }
                // Any other status is removed only from the local FriendList. The first entry with
                // a matching uid is dropped, and the break stops the loop right after the list
                // changes.
                for (int i = 0; i < GameGlobals.GetInstance().SocialAndWhisper.FriendList.Count; i++)
                {
                    if (this.friendsPanel.selectedPlayer.Entry.Uid == GameGlobals.GetInstance().SocialAndWhisper.FriendList[i].uid)
                    {
                        GameGlobals.GetInstance().SocialAndWhisper.FriendList.Remove(GameGlobals.GetInstance().SocialAndWhisper.FriendList[i]);
                        break;
                    }
                }
                // Re-applies the current type to rebuild the displayed list after the local
                // removal.
                this.friendsPanel.SetFriendType(this.friendsPanel.CurrentFriendType);
            }, null, null);
        }

        private void ForbiddenFriend(StateButton btn)
        {
            TextLocalizer gameClient = GameGlobals.GetInstance().GetCurrentUserData();
            string text = gameClient.Localize("shejiao-pingbiqueren");
            GuiManager apl = GameGlobals.GetInstance().GetGuiManager();
            apl.OpenMessageBox(text, MessageBox2.ButtonType.OKCancel, delegate
            {
                this.friendsPanel.suppressRefresh = false;
                // Sends only after confirmation, using the selected player's uid and display name.
                RequestSender.GetInstance().SendStateIdStringRequestB(this.friendsPanel.selectedPlayer.Entry.Uid, this.friendsPanel.selectedPlayer.Entry.DisplayName);
            }, null, null);
        }

        private void ClickSendChat(StateButton btn)
        {
            // Empty text sends nothing. The request is sent before SendChatMessage updates the
            // panel.
            if (this.friendsPanel.messageText != "")
            {
                RequestSender.GetInstance().SendStateIdNameRequest(this.friendsPanel.selectedPlayer.Entry.Uid, this.friendsPanel.messageText, 1);
                this.friendsPanel.SendChatMessage();
            }
        }

        private void ClickFriendsTab(RadioButton btn)
        {
            // Every tab switch clears suppressRefresh; ClickAddRecommend is the only place that
            // sets it to true.
            this.friendsPanel.suppressRefresh = false;
            this.friendsPanel.SetFriendType(FriendManager.FriendType.Friends);
        }

        private void ClickStangerTab(RadioButton btn)
        {
            this.friendsPanel.suppressRefresh = false;
            this.friendsPanel.SetFriendType(FriendManager.FriendType.Stranger);
        }

        private void ClickBlackListTab(RadioButton btn)
        {
            this.friendsPanel.suppressRefresh = false;
            this.friendsPanel.SetFriendType(FriendManager.FriendType.BlackList);
        }

        private void ClickRecommendTab(RadioButton btn)
        {
            // The recommend tab runs its one-shot hook and then shows recommendations. Unlike the
            // other tabs, it leaves suppressRefresh unchanged.
            if (this.recommendCallback != null)
            {
                this.recommendCallback();
                this.recommendCallback = null;
            }
            this.friendsPanel.ShowRecommendTab();
        }

        private void ClickCloseFriendsTab(RadioButton btn)
        {
            this.friendsPanel.suppressRefresh = false;
            this.friendsPanel.SetFriendType(FriendManager.FriendType.CloseFriends);
        }

        private void ClickRefreshRecommend(StateButton btn)
        {
            if (this.refreshCallback != null)
            {
                this.refreshCallback();
                this.refreshCallback = null;
            }
            // The refresh request goes out on every click, while the hook runs only on the first.
            RequestSender.GetInstance().SendNoArgRequestY();
        }

        private void ClickAddRecommend(StateButton btn)
        {
            if (this.addRecommendCallback != null)
            {
                this.addRecommendCallback();
                this.addRecommendCallback = null;
            }
            TextLocalizer gameClient = GameGlobals.GetInstance().GetCurrentUserData();
            string text = gameClient.Localize("shejiao-tianjiaqueren");
            GuiManager apl = GameGlobals.GetInstance().GetGuiManager();
            apl.OpenMessageBox(text, MessageBox2.ButtonType.OKCancel, delegate
            {
                RequestSender.GetInstance().SendStateIdStringRequest(this.friendsPanel.recommendPlayer.Entry.Uid, this.friendsPanel.recommendPlayer.Entry.DisplayName);
                // Set inside the OK delegate after the request, so cancelling leaves the flag as
                // it was.
                this.friendsPanel.suppressRefresh = true;
            }, null, null);
        }

        public bool IsInviteAvailable()
        {
            // True only for two specific SDK version values. Together with the android check in
            // ClickInvitation, it selects the remote icon.
            return GameGlobals.GetInstance().GetPlatformManager().SdkVersion == 17 || GameGlobals.GetInstance().GetPlatformManager().SdkVersion == 19;
        }

        private void ClickInvitation(StateButton btn)
        {
            string title;
            string text;
            TextLocalizer gameClient = GameGlobals.GetInstance().GetCurrentUserData();
            // The mapping's keys title, content, url, imageUrl and scene are what the "Invite"
            // bridge call receives.
            YamlMapping content = new YamlMapping();
            title = gameClient.Translate("shejiao-title", false);
            text = gameClient.Translate("shejiao-yaoqingfasongwenzi", false);

            content.AddScalar("title", title);
            content.AddScalar("content", text);
            content.AddScalar("url", "http://gamecenter.qq.com/cdn/android/index/detail.html?ver=1122411&tt=1&uin=0&appid=YOUR_APP_ID&PVSRC=home.gamelistWithout&_wv=1&indexShow=1&ADTAG=home.gamelistWithout");
            if (PlatformInfo.PlatformIdentifier == "android" && IsInviteAvailable())
            {
                content.AddScalar("imageUrl", "http://cdn.appstore.example/game-apk/xml/app_icon.png");
            }
            else
            {
                // Otherwise the icon resource is loaded as a TextAsset, its bytes are written to a
                // file under persistentDataPath, and that local path is passed instead.
                // WriteAllBytes overwrites any earlier copy.
                TextAsset textAsset = UnityEngine.Resources.Load<TextAsset>("app_icon.png");
                string iconpath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "app_icon");
                File.WriteAllBytes(iconpath, textAsset.bytes);
                content.AddScalar("imageUrl", iconpath);
            }
            content.AddScalar("scene", "2");
            GameGlobals.GetInstance().GetPlatformManager().InvokeSdkBridge("Invite", content);
            // Reported right after the bridge call returns.
            RequestSender.GetInstance().SendSnsRequest(1, SnsActivityMessage.SnsType.SNSTYPE_INVITE);
        }

        private void ClickShowOff(StateButton btn)
        {
            GameGlobals.GetInstance().GetGuiManager().OpenShowOff();
        }

        private void ClickGiveUp(StateButton btn)
        {
            RankItem list = btn.DataContext as RankItem;
            // Remembers the target by player name, which is also the only argument the request
            // takes.
            heartTargetId = list.PlayerName;
            RequestSender.GetInstance().SendStringRequestD(list.PlayerName);
            RequestSender.GetInstance().SendSnsRequest(1, SnsActivityMessage.SnsType.SNSTYPE_SENDHEART);
        }
        /// <summary>
        /// Inserts the typed character at its index and rejects it by returning '\0' if the result
        /// would exceed 100 characters. For example, 100 existing characters plus one gives 101, so
        /// the character is dropped.
        /// </summary>
        private char OnValidateMessage(TextInput btn, string text, int index, char addedChar)
        {
            text = text.Insert(index, addedChar.ToString());
            bool flag = text.Length > 100;
            char result;
            if (flag)
            {
                result = '\0';
            }
            else
            {
                result = addedChar;
            }
            return result;
        }

        /// <summary>
        /// Lets the nested iterator reach the base implementation, which it cannot call through
        /// owner.
        /// </summary>
        private System.Collections.IEnumerator BaseDoGenerateGameObjects()
        {
            return base.DoGenerateGameObjects();
        }

        /// <summary>
        /// A hand-written iterator with three states: 0 starts base generation, 1 resumes it, and
        /// -1 means running or finished. Each inner step yields the result of
        /// MarkupLoader.AddWork(1). When the inner enumerator ends, the named children are looked
        /// up and MoveNext returns false.
        /// </summary>
        private sealed class ChildrenIterator : System.Collections.Generic.IEnumerator<object>, System.Collections.IEnumerator, IDisposable
        {
            private object current;

            private int state;

            public SocialPanel owner;

            public System.Collections.IEnumerator innerEnumerator;

            public ChildrenIterator(int state)
            {
                this.state = state;
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                switch (this.state)
                {
                    case 0:
                        // Marks the iterator as running before the inner work, so a finished
                        // iterator falls to the default branch and keeps returning false.
                        this.state = -1;
                        this.innerEnumerator = this.owner.BaseDoGenerateGameObjects();
                        break;
                    case 1:
                        this.state = -1;
                        break;
                    default:
                        return false;
                }
                if (this.innerEnumerator.MoveNext())
                {
                    // Current becomes the AddWork result, not the inner enumerator's own current
                    // value.
                    this.current = MarkupLoader.AddWork(1);
                    this.state = 1;
                    return true;
                }
                // The as casts leave a field null when the element is missing or has another type.
                this.owner.friendTab = (this.owner.FindChildElement("FriendTab") as RadioButton);
                this.owner.strangerTab = (this.owner.FindChildElement("StrangerTab") as RadioButton);
                this.owner.closeFriendTab = (this.owner.FindChildElement("CloseFriendTab") as RadioButton);
                this.owner.blackListTab = (this.owner.FindChildElement("BlackListTab") as RadioButton);
                this.owner.scrollViewer = (this.owner.FindChildElement("ScrollViewer") as ScrollViewer);
                this.owner.chatScroll = (this.owner.FindChildElement("ChatScroll") as ScrollViewer);
                this.owner.chatList = (this.owner.FindChildElement("Chat") as ItemsControl);
                return false;
            }

            object System.Collections.Generic.IEnumerator<object>.Current
            {
                get
                {
                    return this.current;
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return this.current;
                }
            }

            void System.Collections.IEnumerator.Reset()
            {
                // Restarting is not supported; callers need a new instance from
                // DoGenerateGameObjects.
                throw new NotSupportedException();
            }

            void IDisposable.Dispose()
            {
            }
        }
    }
}
