/*
 * Tracks the friend list, ranking, recommendations, blacklist and chat history from server events,
 * and broadcasts a refresh key after each change. The constructor creates every collection and
 * subscription group, and RegisterListeners then binds each group to one message key and handler.
 * So RegisterListeners must run after construction. Ranking goes through OnFriendsSync: friends
 * are upserted by title, copied into SortedFriends and sorted by flags, and the local player's
 * position is compared with a stored value. PlayerData must be set before the ranking methods run,
 * since they match its Primary.Port against friend titles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ArmyEvents;
using Messages;
using App.Events;
using App.Events.Groups;
using App.Social.Contacts;
using App.Social.Chat;
using App.Social.Recommend;
using App.Social.Blacklist;
using App.Social.Sync;
using App.Social.Records;
using FriendsUi;
using Client.Utilities;

namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase 
    {       
        /// <summary>
        /// Pairings: GamList to OnFriendList, OfflineChatNew to OnRecommendList, ChatInfo to
        /// OnChatSend, RecommendFriend to OnBlacklist, FriendInfo to OnFriendsSync.
        /// </summary>
        public void RegisterListeners()
        {
            this.chatNode.SubscribeDefault(MessageKeys.GamList, this.OnFriendList);
            this.chatPoolNode.SubscribeDefault(MessageKeys.OfflineChatNew, this.OnRecommendList);
            this.greetWorldChatRespond.SubscribeDefault(MessageKeys.ChatInfo, this.OnChatSend);
            this.pushWorldChatRespond.SubscribeDefault(MessageKeys.RecommendFriend, this.OnBlacklist);
            this.hornChatRespond.SubscribeDefault(MessageKeys.FriendInfo, this.OnFriendsSync);
        }

        public void OnFriendsSync(ArmyEvent a)
        {
            FriendsSyncMessage tempNode = a as FriendsSyncMessage;
            var friendsListResponse = tempNode.SyncData.friends;

            for (int i = 0; i < friendsListResponse.Count; i++)
            {
                // Upsert by title: a later entry with the same title replaces the earlier one, and
                // friends missing from this sync stay in the map.
                if (FriendsByName.ContainsKey(friendsListResponse[i].GetTitle()))
                {
                    FriendsByName[friendsListResponse[i].GetTitle()] = friendsListResponse[i];
                }
                else
                {
                    FriendsByName.Add(friendsListResponse[i].GetTitle(), friendsListResponse[i]);
                }
            }

            this.MyScore = tempNode.SyncData.GetRank();

            //重新排序
            SortedFriends.Clear();
            // SortedFriends is rebuilt from the whole map each time, so it holds every friend from
            // all syncs so far.
            foreach(var key in FriendsByName.Keys)
			{
				SortedFriends.Add(FriendsByName[key]);
			}
            SortedFriends.Sort(this.SortFUnction);

            //对比自己的排名：
            for (int i = 0; i < SortedFriends.Count; i++)
            {
                // Ranking is the 1-based position in SortedFriends. Example: stored 5 and new 7
                // stores 7. Stored 5 and new 3 opens the rank-up UI but leaves 5 stored. When
                // nothing is stored yet, the new position is stored.
                if (string.Equals(PlayerData.Primary.Port, SortedFriends[i].GetTitle()))
                {
                    int ranking = -1;
                    bool ret = GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(11111, out ranking);
                    if (!ret)
                    {
                        GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(11111, (i+1), true);
                    }
                    else
                    {
                        if ((i+1) > ranking)
                        {
                            GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(11111, (i + 1), true);
                        }
                        else if ((i + 1) < ranking)
                        {
                            GameGlobals.GetInstance().GetGuiManager().OpenRankUp();
                        }
                    }
                  
                    break;
                }
            }

            EventBus.BroadcastEmpty(MessageKeys.SendFriendInfo);
        }


        /// <summary>
        /// Sorts by flags descending; equal flags are ordered by the difference of the two objects'
        /// hash codes.
        /// </summary>
        private int SortFUnction(App.Messages.Mail.MailMessage a, App.Messages.Mail.MailMessage b)
        {
            if (a.GetFlags() > b.GetFlags())
            {
                return -1;
            }
            else if (a.GetFlags() < b.GetFlags())
            {
                return 1;
            }
            else
            {
                return a.GetHashCode() - b.GetHashCode();
            }
        }

        /// <summary>
        /// Replaces BlackList2 with the incoming items and signals RefreshRecommendFriend.
        /// </summary>
        public void OnBlacklist(ArmyEvent a)
        {
            BlacklistMessage requestNode = a as BlacklistMessage;
            BlackList2 = requestNode.BlacklistData.GetItems();
            EventBus.BroadcastEmpty(MessageKeys.RefreshRecommendFriend);
        }

        /// <summary>
        /// Stores the latest message with tokens in its title replaced, logs it in ChatRecords and
        /// raises chat notifications. The FriendsPanel unread flag is set for every chat type.
        /// </summary>
        public void OnChatSend(ArmyEvent a)
        {
            FriendsPanel.HasUnreadPlayers = true;
            ChatMessageEvent requestNode = a as ChatMessageEvent;
            this.ChatMessage = requestNode.ChatData;
            this.ChatMessage.SetTitle(GameHelpers.ReplaceTextTokens(this.ChatMessage.GetTitle()));
            
            // For private chat, the sender id (GetRank) becomes the selected uid and its unread
            // count goes up by one. The record's third slot holds the main player's Uid here,
            // while other types store -1 there.
            if (ChatMessage.GetCode() == (int)ChatType.Chat_Private)
            {
                FriendsPanel.SelectedUid = ChatMessage.GetRank();
                ChatRecord info = new ChatRecord(ChatMessage.GetCode(),ChatMessage.GetRank(), GameGlobals.GetInstance().GetActorManager().MainPlayer.GetActorInfo().Uid, ChatMessage.Name, ChatMessage.GetTitle(),GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds());
                if (this.UnreadCounts.ContainsKey(ChatMessage.GetRank()))
                {
                    this.UnreadCounts[ChatMessage.GetRank()] += 1;
                }
                else
                {
                    this.UnreadCounts.Add(ChatMessage.GetRank(), 1);
                }
                
                ChatRecords.Add(info);
            }
            else
            {
                 ChatRecord info = new ChatRecord(ChatMessage.GetCode(), ChatMessage.GetRank(), -1, ChatMessage.Name, ChatMessage.GetTitle(),GameGlobals.GetInstance().GetLocalLogic().GetElapsedSeconds());
                ChatRecords.Add(info);
            }
            
            // Keeps only the newest 100 records, so at 101 the oldest one is removed.
            if (ChatRecords.Count > 100)
            {
                ChatRecords.RemoveRange(0, ChatRecords.Count - 100);
            }

            EventBus.BroadcastEmpty(MessageKeys.ChatNew);
            EventBus.BroadcastEmpty(MessageKeys.ChatTipInfo);

            // Announcements also show a notice with the message title, after the general chat
            // events.
            if (ChatMessage.GetCode() == (int)ChatType.Chat_Announce)
            {
                GameGlobals.GetInstance().GetGuiManager().ShowMailNotice(this.ChatMessage.GetTitle());
            }
        }

        /// <summary>
        /// Replaces RecommendList with the event's member list.
        /// </summary>
        public void OnRecommendList(ArmyEvent a)
        {
            RecommendListMessage tempNode = a as RecommendListMessage;

            RecommendList = new List<global::Protocol.Mail.MailMessage>();
            RecommendList = tempNode.RecommendData.GetMembers();
        }

        /// <summary>
        /// A flags value of 1 means full replacement. Otherwise an empty local list is replaced,
        /// and a non-empty one is merged by uid: each matching entry is overwritten and unmatched
        /// items are appended.
        /// </summary>
        public void OnFriendList(ArmyEvent a)
        {
            FriendListMessage requestNode = a as FriendListMessage;

            if (requestNode.ListData.GetFlags() == 1)
            {
                this.FriendList = requestNode.ListData.GetItems();
            }
            else
            {
                if (this.FriendList == null || this.FriendList.Count == 0)
                {
                    this.FriendList = requestNode.ListData.GetItems();
                }
                else
                {
                    bool isRecord = false;
                    foreach (var info in requestNode.ListData.GetItems())
                    {
                        isRecord = false;
                        for (int i = 0; i < this.FriendList.Count; i++)
                        {
                            if (info.uid == this.FriendList[i].uid)
                            {
                                this.FriendList[i] = info;
                                isRecord = true;
                            }
                        }

                        if (!isRecord)
                        {
                            this.FriendList.Add(info);
                        }
                    }
                }
            }

            //发个消息给界面，让界面知道....
            EventBus.BroadcastEmpty(MessageKeys.GamListChange);
        }

        /// <summary>
        /// Ranks 1 to 3 get their own badge; any other value, including 0 or a negative one, gets
        /// the shared badge.
        /// </summary>
        public String GetRankBadgePath(int rank)
        {
            switch (rank)
            {
                case 1:
                    return "pingtaihaoyouguanxilian-diyiming-di";
                case 2:
                    return "pingtaihaoyouguanxilian-dierming-di";
                case 3:
                    return "pingtaihaoyouguanxilian-disanming-di";
                default:
                    return "pingtaihaoyouguanxilian-qitapaiming-di";
            }
        }


        /// <summary>
        /// Returns without change when serverRanking is at most the local player's flags value, or
        /// when the local player is not in SortedFriends. Otherwise it re-sorts SortedFriends with
        /// SortFUnction.
        /// </summary>
        public void TryPromoteRank(int serverRanking)
        {
            for (int i = 0; i < SortedFriends.Count; i++)
            {
                if (string.Equals(PlayerData.Primary.Port, SortedFriends[i].GetTitle()))
                {
                    if (serverRanking <= SortedFriends[i].GetFlags())
                    {
                        return;
                    }
                    else
                    {
                        SortedFriends.Sort(this.SortFUnction);
                        for (int j = 0; j < SortedFriends.Count; j++)
                        {
                            if (string.Equals(PlayerData.Primary.Port, SortedFriends[j].GetTitle()))
                            {
                                int ranking = -1;
                                bool ret = GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(11111, out ranking);
                                if (ret)
                                {
                                    break;
                                }
                            }
                        }
                        return;
                    }
                }
            }
        }


        public void OnInitialized()
        {
            
        }

        /// <summary>
        /// Every list, map and subscription group starts empty here, so RegisterListeners and the
        /// handlers can use them directly.
        /// </summary>
        public FriendManager()
        {
            FriendList = new List<global::Protocol.Profile.PlayerProfile2>();
            FriendIds = new List<int>();
            RecommendList = new List<global::Protocol.Mail.MailMessage>();
            ChatRecords = new List<ChatRecord>();
            ChatMessage = new global::Wire.Profile.ProfileRecord();
            BlackList2 = new List<global::App.Messages.Player.PlayerMessage>();
            greetWorldChatRespond = new SubscriptionGroup();
            chatNode = new SubscriptionGroup();
            chatPoolNode = new SubscriptionGroup();
            pushWorldChatRespond = new SubscriptionGroup();
            hornChatRespond = new SubscriptionGroup();
            UnreadCounts = new Dictionary<int, int>();
            SortedFriends = new List<global::App.Messages.Mail.MailMessage>();
            FriendsByName = new Dictionary<String, global::App.Messages.Mail.MailMessage>();
        }

        /// <summary>
        /// Codes compared with a chat message's GetCode(): 1 takes the private branch of
        /// OnChatSend, and 5 also shows a notice.
        /// </summary>
        public enum ChatType : int
        {
            Chat_Private = 1,
            Chat_Legion = 2,
            Chat_World = 3,
            Chat_System = 4,
            Chat_Announce = 5,
        }

        public enum FriendType : int
        {
            None = 0,
            Friends = 1,
            BlackList = 2,
            Stranger = 3,
            CloseFriends = 4,
        }
    }
}
