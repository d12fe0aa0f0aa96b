/*
 * Keeps the client's quest book in step with server quest lists and turns it into NPC markers,
 * pathing targets and hint text. Initialize must run first: it creates the book and subscribes
 * ApplyQuestList to quest-list events and SpawnNpcMarkers to scene loads. ApplyQuestList removes
 * and upserts entries and ranks each one with AssignPriority. RefreshMarkers then picks one quest
 * per NPC into displayQuestDic, which SpawnNpcMarkers reads when it creates scene NPCs. The book
 * list is shared and re-sorted in place: GetCurrentQuest orders it by priority and RefreshMarkers
 * by state, so the list order depends on which of them ran last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using x.Game;
using ArmyEvents;
using ItemWrappers;
using Actor;
using Spawning;
using SceneManagement;
using Gameplay.LocalPlayer;
using GameDefinitions;
using Messages;
using App.Events;
using App.Events2;
using App.Quests.Book;
using App.Quests.Entries;
using App.Quests.Requirements;
using App.Quests.Messages;
using App.Messages.Layers2;
using App.Missions;
using App.Data.Npc;
using App.Scenes;
using Client.Utilities;

namespace App.Quests.Manager
{
    public class QuestManager : AbstractModels.ModelBase 
    {
        /// <summary>
        /// 黄色任务临界Id（低于这个Id时显示黄色）
        /// </summary>
        public int YellowQuestLimit = 200000;

        /// <summary>
        /// 蓝色任务临界Id（大于黄色临界，小于这个Id时显示蓝色）
        /// </summary>
        public int BlueQuestLimit = 300000;

        /// <summary>
        /// 任务优先级分段临界Id
        /// </summary>
        public int CrayQuestLimit = 350000;
        /// <summary>
        /// Subscription for scene-loaded events; Initialize sets its handler to SpawnNpcMarkers.
        /// </summary>
        private App.Events.EventSubscription buyWorldQuestProto;
        /// <summary>
        /// Subscription for quest-list events, handled by ApplyQuestList.
        /// </summary>
        private App.Events.EventSubscription questResponseNode;
        /// <summary>
        /// Null until Initialize runs, so the methods that read Quests need Initialize called
        /// first.
        /// </summary>
        public QuestBook QuestBook;
        /// <summary>
        /// Maps an NPC id (a quest's ActiveTargetId) to the quest that decides that NPC's marker.
        /// RefreshMarkers rebuilds it and SpawnNpcMarkers reads it.
        /// </summary>
        private Dictionary<int, QuestEntry> displayQuestDic;
        public List<QuestEntry> PendingQuests;
        /// <summary>
        /// Set by GetCurrentQuestIconName to the high-level fallback quest. ShowCurrentQuest uses
        /// it when the current quest is missing or above the player's level.
        /// </summary>
        public QuestEntry PinnedQuest;

        /// <summary>
        /// Must be called before any quest event arrives, because ApplyQuestList and every lookup
        /// use the QuestBook created here.
        /// </summary>
        public void Initialize()
        {
            QuestBook = new QuestBook();
            buyWorldQuestProto = EventBus.Subscribe(MessageKeys.SceneLoaded);
            buyWorldQuestProto.Handler = this.SpawnNpcMarkers;
            questResponseNode = EventBus.Subscribe(MessageKeys.QuestList);
            questResponseNode.Handler = this.ApplyQuestList;
        }

        /// <summary>
        /// Applies one server quest delta. Ids in GetIndices are removed first; then each item is
        /// created or updated, ranked, and may trigger a cutscene. Markers are refreshed only when
        /// an item list is present, but UpdateQuestList is broadcast in every case.
        /// </summary>
        public void ApplyQuestList(ArmyEvent a)
        {
            QuestUpdateMessage requestNode = a as QuestUpdateMessage;
            LayerList responseData = requestNode.QuestData;
            // The list's depth is kept as the book version.
            QuestBook.Version = responseData.GetDepth();
            for (int i = 0; i < responseData.GetIndices().Count; i++)
            {
                this.RemoveQuest(responseData.GetIndices()[i]);
            }

            if (responseData.GetItems() != null)
            {
                for (int i = 0; i < responseData.GetItems().Count; i++)
                {
                    QuestEntry oneChatrQuestData = null;
                    // Items are matched to existing entries by quest id, so a repeated id in one
                    // list updates the entry created earlier in the same loop.
                    oneChatrQuestData = this.FindQuest(responseData.GetItems()[i].GetId());
                    if (oneChatrQuestData == null)
                    {
                        oneChatrQuestData = new QuestEntry();
                        oneChatrQuestData.QuestId = responseData.GetItems()[i].GetId();
                        // With YellowQuestLimit at 200000, id 200000 and above are high-level and
                        // 199999 is not.
                        oneChatrQuestData.IsHighLevel = oneChatrQuestData.QuestId >= YellowQuestLimit;
                        oneChatrQuestData.State = ToQuestState(responseData.GetItems()[i].state);                        //任务显示状态
                        // The mission record is read only when an entry is created. Later updates
                        // change the state and steps but never the targets or type.
                        oneChatrQuestData.Config = GameGlobals.GetInstance().GetDataManager().Mission().GetItem(responseData.GetItems()[i].GetId());                          //任务道具相关
                        oneChatrQuestData.AcceptTargetId = oneChatrQuestData.Config.Value.GetPower();
                        oneChatrQuestData.CompleteTargetId = oneChatrQuestData.Config.Value.GetCost();
                        // ToQuestType throws ArgumentOutOfRangeException for a kind it does not
                        // map, which stops the rest of this update.
                        oneChatrQuestData.Type = this.ToQuestType(oneChatrQuestData.Config.Value.GetKind());
                        if (responseData.GetItems()[i].GetPositions() != null)
                        {
                            // Each position becomes one step, with X as the item id and Y as the
                            // count.
                            for (int j = 0; j < responseData.GetItems()[i].GetPositions().Count; j++)
                            {
                                QuestRequirement oneRecord = new QuestRequirement();
                                oneRecord.RequiredItemId = responseData.GetItems()[i].GetPositions()[j].GetX();
                                oneRecord.RequiredItemCount = responseData.GetItems()[i].GetPositions()[j].GetY();
                                oneChatrQuestData.Steps.Add(oneRecord);
                            }
                        }
                        QuestBook.Quests.Add(oneChatrQuestData);
                    }
                    else
                    {
                        oneChatrQuestData.State = ToQuestState(responseData.GetItems()[i].state);
                        // Existing steps are overwritten by index; a step beyond them is added.
                        if (responseData.GetItems()[i].GetPositions() != null)
                        {
                            for (int j = 0; j < responseData.GetItems()[i].GetPositions().Count; j++)
                            {
                                // Because j grows by one each pass, j equals Count exactly when
                                // the server sends more steps than the entry holds. Old steps past
                                // the server's count are kept.
                                if (j == oneChatrQuestData.Steps.Count)
                                {
                                    oneChatrQuestData.Steps.Add(new QuestRequirement());
                                }
                                oneChatrQuestData.Steps[j].RequiredItemId = responseData.GetItems()[i].GetPositions()[j].GetX();
                                oneChatrQuestData.Steps[j].RequiredItemCount = responseData.GetItems()[i].GetPositions()[j].GetY();
                            }
                        }
                    }

                    // Priority is recomputed after every state change, so GetCurrentQuest sorts on
                    // the new state.
                    AssignPriority(oneChatrQuestData);

                    // The cutscene request is issued every time an item arrives in CAN_COMPLETE,
                    // for new and existing entries alike.
                    if (oneChatrQuestData.State == QuestStateEnum.CAN_COMPLETE)
                    {
                        GameGlobals.GetInstance().GetCutsceneManager().PlayQuestCutscene(oneChatrQuestData.QuestId);
                    }

                }

                //更新npc优先级数据
                this.RefreshMarkers();
            }

            EventBus.BroadcastEmpty(MessageKeys.UpdateQuestList);
        }

        /// <summary>
        /// 按任务状态与任务Id区段评定优先级，数值越小越优先
        /// </summary>
        /// <param name="a"></param>
        public void AssignPriority(QuestEntry a)
        {
            // Resulting order: completable quests first, then the yellow band (id below
            // YellowQuestLimit), then ids between YellowQuestLimit and CrayQuestLimit, then ids
            // above CrayQuestLimit. In the yellow band ACCEPT ranks after CAN_ACCEPT; in the other
            // bands it ranks before.
            if (a.State == QuestStateEnum.CAN_COMPLETE)
            {
                a.Priority = 1;
                return;
            }

            if (a.State == QuestStateEnum.CAN_ACCEPT && a.QuestId < YellowQuestLimit)
            {
                a.Priority = 2;
                return;
            }

            if (a.State == QuestStateEnum.ACCEPT && a.QuestId < YellowQuestLimit)
            {
                a.Priority = 3;
                return;
            }

            // The band bounds are strict, so an id exactly equal to YellowQuestLimit or
            // CrayQuestLimit matches no band and gets 8. Example: ACCEPT with id 250000 gives 4,
            // while ACCEPT with id 200000 gives 8.
            if (a.State == QuestStateEnum.ACCEPT && a.QuestId > YellowQuestLimit && a.QuestId < CrayQuestLimit)
            {
                a.Priority = 4;
                return;
            }

            if (a.State == QuestStateEnum.CAN_ACCEPT && a.QuestId > YellowQuestLimit && a.QuestId < CrayQuestLimit)
            {
                a.Priority = 5;
                return;
            }

            if (a.State == QuestStateEnum.ACCEPT && a.QuestId > CrayQuestLimit)
            {
                a.Priority = 6;
                return;
            }

            if (a.State == QuestStateEnum.CAN_ACCEPT && a.QuestId > CrayQuestLimit)
            {
                a.Priority = 7;
                return;
            }

            // A done quest (or any other) ranks last, so no earlier priority stays with it.
            a.Priority = 8;
        }

        /// <summary>
        /// A quest already in the book is locked unless its state is CAN_ACCEPT. An id not in the
        /// book is checked against the yellow band instead, and an empty book gives false.
        /// </summary>
        public bool IsQuestLocked(int questID)
        {
            QuestEntry info = this.FindQuest(questID);

            if (info != null)
            {
                if (info.State != x.Game.QuestStateEnum.CAN_ACCEPT)
                {
                    return true;
                }
            }
            else
            {
                //首先判断是否已经接取，如果没接取的话，就判断中间一条线还有没有可接的，黄色任务除外
                for (int i = 0; i < QuestBook.Quests.Count; i++)
                {
                    info = QuestBook.Quests[i];
                    // Example: with 100050 in the book, querying 100020 gives true, while querying
                    // 100080 gives false unless some larger yellow id is present.
                    if (info.QuestId < YellowQuestLimit && questID < info.QuestId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true at the first quest in CAN_COMPLETE or ACCEPT, so a book holding only
        /// CAN_ACCEPT or DONE quests gives false.
        /// </summary>
        public bool HasActionableQuest()
        {
            for (int i = 0; i < QuestBook.Quests.Count; i++)
            {
                QuestEntry info = QuestBook.Quests[i];
                if (info.State == x.Game.QuestStateEnum.CAN_COMPLETE || info.State == x.Game.QuestStateEnum.ACCEPT)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// GetCurrentQuest sorts the book by priority first. So when the top quest is missing or
        /// its mission score exceeds the player's Level, the fallback takes the first high-level
        /// quest in priority order.
        /// </summary>
        public bool IsCurrentQuestReady()
        {
            QuestEntry tempInfo = GetCurrentQuest();
            if (tempInfo == null || GameGlobals.GetInstance().GetDataManager().Mission().GetItem(tempInfo.QuestId).Value.GetScore() > GameGlobals.GetMainPlayer().GetActorInfo().Level)
            {
                for (int i = 0; i < QuestBook.Quests.Count; i++)
                {
                    if (QuestBook.Quests[i].IsHighLevel == true)
                    {
                        tempInfo = QuestBook.Quests[i];
                        break;
                    }
                }
            }

            // If no high-level quest exists, tempInfo stays the over-level top quest (or null) and
            // is judged below.
            if (tempInfo == null)
            {
                return false;
            }


            // Accepted quests of the path, item and scene types count as ready whatever the level.
            if (tempInfo.State == QuestStateEnum.ACCEPT)
            {
                if (tempInfo.Type == QuestType.POCKETPATH || tempInfo.Type == QuestType.GETITEM || tempInfo.Type == QuestType.SCENE)
                {
                    return true;
                }
            }

            // Otherwise readiness is score <= Level: score 30 with Level 30 is ready, with Level
            // 29 it is not.
            MissionRecord tempQuestTable = GameGlobals.GetInstance().GetDataManager().Mission().GetItem(tempInfo.QuestId).Value;
            if (tempQuestTable.GetScore() > GameGlobals.GetMainPlayer().GetActorInfo().Level)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds NPC markers and tells listeners the quest list changed, without applying new
        /// data.
        /// </summary>
        public void Refresh()
        {
            this.RefreshMarkers();
            EventBus.BroadcastEmpty(MessageKeys.UpdateQuestList);
        }

        /// <summary>
        /// Sorting by CompareByState first means that, when two quests share an NPC, the one that
        /// sorts earlier claims it and decides the marker. Each claiming quest sets effects on its
        /// accept and complete NPCs when those actors exist.
        /// </summary>
        public void RefreshMarkers()
        {
            displayQuestDic.Clear();
            QuestBook.Quests.Sort(this.CompareByState);
            for (int i = 0; i < QuestBook.Quests.Count; i++)
            {
                QuestEntry oneQuest = QuestBook.Quests[i];
                if (!displayQuestDic.ContainsKey(oneQuest.ActiveTargetId()))
                {
                    // Both NPCs are looked up even though only one shows a marker, so the other
                    // one can be cleared.
                    ActorController acceptNpc = GameGlobals.GetInstance().GetActorManager().FindActor(oneQuest.AcceptTargetId);
                    ActorController deliverNpc = GameGlobals.GetInstance().GetActorManager().FindActor(oneQuest.CompleteTargetId);

                    switch (oneQuest.State)
                    {
                        case QuestStateEnum.CAN_COMPLETE:
                            {
                                if (deliverNpc != null)
                                {
                                    // With the default limits, ids below 200000 get yellow and ids
                                    // strictly between 200000 and 300000 get blue. Everything
                                    // else, including exactly 200000, uses the Cray style.
                                    if (oneQuest.QuestId < YellowQuestLimit)
                                    {
                                        deliverNpc.SetEffect("Comm_YellowReTask");
                                    }
                                    else if (oneQuest.QuestId > YellowQuestLimit && oneQuest.QuestId < BlueQuestLimit)
                                    {
                                        deliverNpc.SetEffect("Comm_BlueReTask");
                                    }
                                    else
                                    {
                                        deliverNpc.SetEffect("Comm_CrayReTask");
                                    }
                                }

                                // The other NPC is cleared only when it is a different actor, so
                                // an NPC that both gives and takes the quest keeps the marker just
                                // set.
                                if (acceptNpc != null && acceptNpc != deliverNpc)
                                {
                                    acceptNpc.SetEffect("");
                                }
                            }
                            break;

                        case QuestStateEnum.CAN_ACCEPT:
                            {
                                if (acceptNpc != null)
                                {
                                    if (oneQuest.QuestId < YellowQuestLimit)
                                    {
                                        // A yellow can-accept quest whose score is above the
                                        // player's level shows the Cray style instead.
                                        if (oneQuest.Config.Value.GetScore() <= GameGlobals.GetMainPlayer().GetActorInfo().Level)
                                        {
                                            acceptNpc.SetEffect("Comm_YellowTask");
                                        }
                                        else
                                        {
                                            acceptNpc.SetEffect("Comm_CrayTask");
                                        }
                                    }
                                    else if (oneQuest.QuestId > YellowQuestLimit && oneQuest.QuestId < BlueQuestLimit)
                                    {
                                        acceptNpc.SetEffect("Comm_BlueTask");
                                    }
                                    else
                                    {
                                        acceptNpc.SetEffect("Comm_CrayTask");
                                    }
                                }

                                if (deliverNpc != null && deliverNpc != acceptNpc)
                                {
                                    deliverNpc.SetEffect("");
                                }
                            }
                            break;

                        // An accepted quest marks its accept NPC. DONE and other states have no
                        // case and set no effect, but they still claim the NPC in displayQuestDic.
                        case QuestStateEnum.ACCEPT:
                            {
                                if (acceptNpc != null)
                                {
                                    acceptNpc.SetEffect("Comm_CrayReTask");
                                }

                                if (deliverNpc != null && deliverNpc != acceptNpc)
                                {
                                    deliverNpc.SetEffect("");
                                }
                            }
                            break;
                    }

                    displayQuestDic.Add(oneQuest.ActiveTargetId(), oneQuest);
                }
            }
        }

        /// <summary>
        /// Broadcasts FindPath with the quest to head for. When the top quest is over the player's
        /// level, PinnedQuest is sent instead if it has been set.
        /// </summary>
        public void ShowCurrentQuest()
        {
            if (QuestBook.Quests.Count == 0)
            {
                return;
            }

            // The book is non-empty here, so GetCurrentQuest returns an entry.
            QuestEntry tempQuest = GetCurrentQuest();
            if (tempQuest == null || GameGlobals.GetInstance().GetDataManager().Mission().GetItem(tempQuest.QuestId).Value.GetScore() > GameGlobals.GetMainPlayer().GetActorInfo().Level)
            {
                if (PinnedQuest != null)
                {
                    tempQuest = PinnedQuest;
                }
            }

            ActionMessage tempData = new ActionMessage();
            tempData.Entry = tempQuest;
            EventBus.Broadcast(MessageKeys.FindPath, tempData);
        }

        /// <summary>
        /// 获取进行中任务或者可接中，优先级最高的那个
        /// </summary>
        /// <returns></returns>
        public QuestEntry GetCurrentQuest()
        {
            if (QuestBook.Quests.Count == 0)
            {
                return null;
            }

            // The sort is in place, so after this call the whole book follows CompareByPriority.
            // An empty book returns null before any sort.
            this.QuestBook.Quests.Sort(this.CompareByPriority);
            return QuestBook.Quests[0];
        }

        /// <summary>
        /// Same result as GetCurrentQuest, including its re-sort of the book.
        /// </summary>
        public QuestEntry GetCurrentStartQuestNode()
        {
            return GetCurrentQuest();
        }

        /// <summary>
        /// Returns a fixed icon name when the chosen quest is over level, the NPC dialogue for
        /// NPC-bound quests, or the scene hint text for path, item and scene quests. An empty book
        /// gives an empty string.
        /// </summary>
        public string GetCurrentQuestIconName()
        {
            QuestEntry tQuestState = GetCurrentQuest();
            String bubbleRes = "";
            int npcId = 0;
            bool isDistanceAccept = true;

            if (tQuestState == null || GameGlobals.GetInstance().GetDataManager().Mission().GetItem(tQuestState.QuestId).Value.GetScore() > GameGlobals.GetMainPlayer().GetActorInfo().Level)
            {
                for (int i = 0; i < QuestBook.Quests.Count; i++)
                {
                    if (QuestBook.Quests[i].IsHighLevel == true)
                    {
                        tQuestState = QuestBook.Quests[i];
                        // Remembers the fallback so ShowCurrentQuest paths to the same quest.
                        PinnedQuest = tQuestState;
                        break;
                    }
                }
            }

            if (tQuestState == null)
            {
                return bubbleRes;
            }

            if (tQuestState.State == QuestStateEnum.CAN_COMPLETE || tQuestState.State == QuestStateEnum.CAN_ACCEPT)
            {
                // CAN_ACCEPT resolves to the accept NPC and CAN_COMPLETE to the complete NPC.
                npcId = tQuestState.ActiveTargetId();
            }
            else if (tQuestState.State == QuestStateEnum.ACCEPT)
            {
                if (tQuestState.Type == QuestType.POCKETPATH || tQuestState.Type == QuestType.GETITEM || tQuestState.Type == QuestType.SCENE)
                {
                    isDistanceAccept = false;
                    // For these types the mission's sceneId is used and looked up in the instance
                    // scene table instead of NPC data.
                    npcId = tQuestState.Config.Value.sceneId;
                }
                else if (tQuestState.Type == QuestType.LESSON)
                {
                    npcId = tQuestState.CompleteTargetId; //课业类任务的按照完成NPC来处理
                }
            }

            // DONE quests and accepted KILL or TALK quests keep npcId 0 and still go through the
            // NPC lookup.
            if (isDistanceAccept)
            {
                MissionRecord tempQuestTable = GameGlobals.GetInstance().GetDataManager().Mission().GetItem(tQuestState.QuestId).Value;
                // The level check applies only on the NPC path; scene-type quests skip it.
                if (tempQuestTable.GetScore() > GameGlobals.GetMainPlayer().GetActorInfo().Level)
                {
                    return "heibaitouxiang";
                }

                ItemRef<NpcData> tNpcInfo = GameGlobals.GetInstance().GetDataManager().NpcTalk().GetItem(npcId);
                bubbleRes = tNpcInfo.Value.GetDialogue();
            }
            else
            {
                ItemRef<SceneEntry> extNpcInfo = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetItem(npcId);
                bubbleRes = extNpcInfo.Value.GetHintText();
            }

            return bubbleRes;
        }

        /// <summary>
        /// Coroutine that waits about one second of frame time, yielding one frame per loop. It
        /// then walks the local player toward pendingNpcId if that id is non-zero and the actor
        /// exists. At 0.02 s per frame it yields about 50 times.
        /// </summary>
        private System.Collections.IEnumerator KeepSelectTouch()
        {
            float waitTime = 1f;
            while (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
                yield return null;
            }

            LocalPlayerController showDialog = GameGlobals.GetInstance().GetLocalPlayerController();
            if (showDialog.pendingNpcId != 0)
            {
                ActorController npcCell = GameGlobals.GetInstance().GetActorManager().FindActor(showDialog.pendingNpcId);
                if (npcCell != null)
                {
                    showDialog.MoveTo(npcCell.GetTransform().transform.position, null);
                }
            }
        }

        /// <summary>
        /// Linear scan that returns the first entry with the id, or null. The callers treat null as
        /// an unknown quest.
        /// </summary>
        public QuestEntry FindQuest(System.Int32 questId)
        {
            for (int i = 0; i < QuestBook.Quests.Count; i++)
            {
                if (QuestBook.Quests[i].QuestId == questId)
                {
                    return QuestBook.Quests[i];
                }
            }
            return null;
        }

        /// <summary>
        /// True while the book holds the quest in the DONE state; a quest the server has removed
        /// from the book, or never sent, is not known to be done.
        /// </summary>
        public bool IsCompleted(System.Int32 questId)
        {
            QuestEntry quest = FindQuest(questId);
            return quest != null && quest.State == QuestStateEnum.DONE;
        }

        /// <summary>
        /// False both for unknown ids and for any state other than CAN_COMPLETE.
        /// </summary>
        public bool IsQuestCompletable(System.Int32 questId)
        {
            QuestEntry tempQuest = FindQuest(questId);
            if (tempQuest != null && tempQuest.State == QuestStateEnum.CAN_COMPLETE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the marker on the NPC the quest currently points at, then drops the entry. An
        /// unknown id changes nothing. displayQuestDic is not touched here; RefreshMarkers rebuilds
        /// it.
        /// </summary>
        public void RemoveQuest(System.Int32 questId)
        {
            ActorController oldPanelNpcInfo = null;
            for (int i = 0; i < QuestBook.Quests.Count; i++)
            {
                if (QuestBook.Quests[i].QuestId == questId)
                {
                    oldPanelNpcInfo = GameGlobals.GetInstance().GetActorManager().FindActor(QuestBook.Quests[i].ActiveTargetId());
                    if (oldPanelNpcInfo != null)
                    {
                        oldPanelNpcInfo.SetEffect("");
                    }
                    QuestBook.Quests.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Orders by Priority ascending, then QuestId ascending, then mission score descending.
        /// Example: priorities 1 and 3 give -1, and equal priorities with ids 100 and 200 also give
        /// -1.
        /// </summary>
        public int CompareByPriority(QuestEntry left, QuestEntry right)
        {
            if (left.Priority < right.Priority)
            {
                return -1;
            }
            else if (left.Priority > right.Priority)
            {
                return 1;
            }

            if (left.QuestId < right.QuestId)
            {
                return -1;
            }
            else if (left.QuestId > right.QuestId)
            {
                return 1;
            }

            if (left.Config.Value.GetScore() > right.Config.Value.GetScore())
            {
                return -1;
            }
            else if (left.Config.Value.GetScore() < right.Config.Value.GetScore())
            {
                return 1;
            }

            // Reached only when the scores are equal, so it returns 0.
            return left.Config.Value.GetScore() - right.Config.Value.GetScore();
        }

        /// <summary>
        /// Orders by the State enum value descending, then QuestId ascending, then score
        /// descending. RefreshMarkers uses it to decide which quest claims an NPC first.
        /// </summary>
        public int CompareByState(QuestEntry left, QuestEntry right)
        {
            if (left.State > right.State)
            {
                return -1;
            }
            else if (left.State < right.State)
            {
                return 1;
            }

            if (left.QuestId < right.QuestId)
            {
                return -1;
            }
            else if (left.QuestId > right.QuestId)
            {
                return 1;
            }

            if (left.Config.Value.GetScore() > right.Config.Value.GetScore())
            {
                return -1;
            }
            else if (left.Config.Value.GetScore() < right.Config.Value.GetScore())
            {
                return 1;
            }

            return left.Config.Value.GetScore() - right.Config.Value.GetScore();
        }

        /// <summary>
        /// Server status codes map as -1 can accept, 0 accepted, 1 can complete and 2 done. Any
        /// other code is also treated as done, which AssignPriority then ranks 8.
        /// </summary>
        public static QuestStateEnum ToQuestState(System.Int32 serverStatus)
        {
            switch (serverStatus)
            {
                case -1: return QuestStateEnum.CAN_ACCEPT;
                case 0: return QuestStateEnum.ACCEPT;
                case 1: return QuestStateEnum.CAN_COMPLETE;
                case 2: return QuestStateEnum.DONE;
            }
            return QuestStateEnum.DONE;
        }

        /// <summary>
        /// Maps the mission table kind to the client quest type; any kind outside the five listed
        /// throws.
        /// </summary>
        public QuestType ToQuestType(GameConstants2.MissionType code)
        {
            switch (code)
            {
                case GameConstants2.MissionType.Kill: return QuestType.KILL;
                case GameConstants2.MissionType.Scene: return QuestType.SCENE;
                case GameConstants2.MissionType.Talk: return QuestType.TALK;
                case GameConstants2.MissionType.GetItem: return QuestType.GETITEM;
                case GameConstants2.MissionType.Lesson: return QuestType.LESSON;
                default: throw new ArgumentOutOfRangeException("code");
            }
        }

        /// <summary>
        /// Scene-load handler that creates an idle actor for each NPC the NPC table lists for the
        /// current scene, placed at its spawner slot. Each actor gets a function icon and the quest
        /// marker held in displayQuestDic for its id. It does nothing when SpawnerController
        /// reports initialized, when the scene id is 0, or when the table has no list for the
        /// scene.
        /// </summary>
        public void SpawnNpcMarkers(ArmyEvent a)
        {
            if (SpawnerController.IsInitialized())
            {
                return;
            }

            var tIntro = GameGlobals.GetInstance().GetGameFlow();
            x.Game.Spawner tSpawner = tIntro.GetMainSpawner();

            int curSceneId = tIntro.GetCurrentSceneId();
            var map = GameGlobals.GetInstance().GetDataManager().NpcTalk().GetByTown(curSceneId);
            ActorController tempNpcCell;
            Vector2 tmpPos = Vector2.zero; //新加Npc节点的位置
            float tmpYaw = 0;
            if (map != null && curSceneId != 0)
            {
                for (int i = 0; i < map.Count; ++i)
                {
                    ItemRef<NpcData> clientNpcInfo = map[i];
                    // The slot gives a 2D position and a yaw. X and y map to world x and z at
                    // height 0, and the yaw becomes a rotation about the Y axis.
                    tSpawner.GetSlotTransform(clientNpcInfo.Value.Slot, out tmpPos, out tmpYaw);
                    Quaternion tmpRotation = Quaternion.Euler(0, tmpYaw, 0);

                    tempNpcCell = GameGlobals.GetInstance().GetActorManager().CreateIdleNpc(clientNpcInfo.ID, clientNpcInfo.Value.GetTitle());
                    tempNpcCell.GetActorInfo().Name = clientNpcInfo.Value.Name;
                    Vector3 tmpPosition = new Vector3(tmpPos.x, 0, tmpPos.y);
                    tempNpcCell.SetPosition(tmpPosition);
                    tempNpcCell.SetRotation(tmpRotation);
                    // An empty icon name leaves the secondary effect unset.
                    String npcIconRes = GameHelpers.GetShopIconName(clientNpcInfo.Value.GetFunctionType());
                    if (!string.IsNullOrEmpty(npcIconRes))
                    {
                        tempNpcCell.SetSecondaryEffect(npcIconRes);
                    }

                    QuestEntry taskInfo = null;
                    // Markers appear only if RefreshMarkers filled displayQuestDic before this
                    // scene load. The colour rules are the same as in RefreshMarkers.
                    if(displayQuestDic.TryGetValue(clientNpcInfo.ID , out taskInfo) &&  taskInfo != null)
                    {                        
						switch (taskInfo.State)
                        {
                            case QuestStateEnum.CAN_COMPLETE:
                                {
                                    if (taskInfo.QuestId < YellowQuestLimit)
                                    {
                                        tempNpcCell.SetEffect("Comm_YellowReTask");
                                    }
                                    else if (taskInfo.QuestId > YellowQuestLimit && taskInfo.QuestId < BlueQuestLimit)
                                    {
                                        tempNpcCell.SetEffect("Comm_BlueReTask");
                                    }
                                    else
                                    {
                                        tempNpcCell.SetEffect("Comm_CrayReTask");
                                    }
                                }
                                break;

                            case QuestStateEnum.CAN_ACCEPT:
                                {
                                    if (taskInfo.QuestId < YellowQuestLimit)
                                    {
                                        if (taskInfo.Config.Value.GetScore() <= GameGlobals.GetMainPlayer().GetActorInfo().Level)
                                        {
                                            tempNpcCell.SetEffect("Comm_YellowTask");
                                        }
                                        else
                                        {
                                            tempNpcCell.SetEffect("Comm_CrayTask");
                                        }
                                    }
                                    else if (taskInfo.QuestId > YellowQuestLimit && taskInfo.QuestId < BlueQuestLimit)
                                    {
                                        tempNpcCell.SetEffect("Comm_BlueTask");
                                    }
                                    else
                                    {
                                        tempNpcCell.SetEffect("Comm_CrayTask");
                                    }
                                }
                                break;

                            case QuestStateEnum.ACCEPT:
                                {
                                    tempNpcCell.SetEffect("Comm_CrayReTask");
                                }
                                break;
                        }
                    }                    
                }
            }
        }

        public void OnLoaded()
        {
        }

        /// <summary>
        /// Creates the marker map and PendingQuests. The book comes from Initialize, so
        /// construction alone leaves QuestBook null.
        /// </summary>
        public QuestManager()
        {
            displayQuestDic = new Dictionary<int, QuestEntry>();
            PendingQuests = new List<QuestEntry>();
        }
    }
}
