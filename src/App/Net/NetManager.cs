/*
 * Keeps one game-server connection alive and moves its traffic, driven by Update being called each
 * frame. Connect starts a coroutine that opens the socket. On success it creates send and receive
 * enumerators, which Update advances one step per frame while the state is Connected. Each
 * received packet reaches OnReceive, which either queues it in pendingPackets while a scene load,
 * battle or cutscene is running, or dispatches it by type to ServerMessageHandler and then sends
 * back the message GameMessage.xle builds from the packet's sequence. Update also checks receive
 * and send timestamps and socket exceptions, and calls OnDisconnect when one trips. OnDisconnect
 * installs ReconnectLoop, which Update then advances; it makes up to three attempts and holds
 * outgoing packets until the server accepts the session. Init must run before Connect or Update,
 * because it creates the socket.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Net
{
    using PacketT = App.Net.GameMessage.PacketTypeS2C;

    /// <summary>
    /// Owns at most one SocketClient at a time; Init creates it and Reset swaps it for a new one.
    /// </summary>
    public class NetManager
    {
        /// <summary>
        /// Null between construction and Init; Update and Close test for null before using it.
        /// </summary>
        private App.Net.SocketClient socket;
        /// <summary>
        /// Enumerator from SocketClient.SendLoop that Update advances once per frame while
        /// Connected. ConnectSocket or a successful ReconnectLoop sets it, and Reset clears it.
        /// </summary>
        private IEnumerator sendRoutine;
        /// <summary>
        /// Receive counterpart of sendRoutine, with the same owners. Update advances it before the
        /// send step.
        /// </summary>
        private IEnumerator recvRoutine;
        /// <summary>
        /// Set by OnDisconnect and advanced by Update only while the state is not Connected; it is
        /// set back to null only after a successful reconnect.
        /// </summary>
        private IEnumerator reconnectRoutine;
        /// <summary>
        /// Holds the last integer copied from one of several payloads (UnlockedIds, LoginReturn,
        /// DungeonInfo, SceneChange, StageUpdate, QuestList, ItemAcquired); whichever of those
        /// arrived most recently wins. Init sets it to 0.
        /// </summary>
        private int resultCode;
        /// <summary>
        /// Packets that ShouldDelay held back. ProcessPendingPackets replays them in arrival order,
        /// one per frame.
        /// </summary>
        private Queue<App.Net.GameMessage> pendingPackets;
        /// <summary>
        /// Non-null only from the start of a reconnect until it succeeds. It holds the socket's old
        /// outgoing queue plus anything SendPacket received meanwhile, and goes back to the socket
        /// after the server accepts the reconnect.
        /// </summary>
        private Queue<App.Net.GameMessage> reconnectSendQueue;
        /// <summary>
        /// Saved by Connect so that ReconnectSocket can dial the same endpoint again later.
        /// </summary>
        private string host;
        private int port;
        /// <summary>
        /// Text from the last ReconnectToken packet; ReconnectLoop puts it into the reconnect
        /// request. It stays null until the server sends one.
        /// </summary>
        private string reconnectToken;
        /// <summary>
        /// realtimeSinceStartup of the last received packet or connect attempt. Update treats a gap
        /// above 200 seconds as a lost connection.
        /// </summary>
        private float lastRecvTime;
        /// <summary>
        /// Time of the first send still waiting for any reply; null while nothing is outstanding.
        /// OnReceive clears it, and Update disconnects once it is more than 30 seconds old.
        /// </summary>
        private float? lastSendTime;
        /// <summary>
        /// Subscription to SystemReset, whose handler calls Reset.
        /// </summary>
        private App.Events.EventSubscription resetSubscription;
        private NetManager.ConnectionState state;
        /// <summary>
        /// Static, so one delegate is built on the first Init and shared by every instance. Init
        /// hands it to the static SocketClient.OnLog.
        /// </summary>
        private static System.Action<string> logCallback;

        /// <summary>
        /// True while a scene is loading, a battle is active or a cutscene is playing, except for
        /// WorldBossDamage, which is never delayed. ProcessPendingPackets uses the same three
        /// checks to decide when replay may start.
        /// </summary>
        private bool ShouldDelay(App.Net.GameMessage packet)
        {
            return (App.GameGlobals.GetInstance().GetGameFlow().IsSceneLoading || App.GameGlobals.GetInstance().GetBattleManager().IsBattleActive || App.GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() != null)
                && packet.PacketType != (int)PacketT.WorldBossDamage;
        }

        /// <summary>
        /// Tears down the live session and arms automatic reconnection. Setting NotConnect first
        /// makes Update stop pumping the old enumerators and lets Reconnect start later, since
        /// Reconnect acts only from NotConnect.
        /// </summary>
        private void OnDisconnect()
        {
            Logging.DebugLog.LogInfo("ondisconnect");
            this.state = NetManager.ConnectionState.NotConnect;
            this.socket.Disconnect();
            App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.NetDisconnect);
            // Creating the iterator runs none of its body. The first step happens on the next
            // Update that finds the state is not Connected.
            this.reconnectRoutine = this.ReconnectLoop();
        }

        /// <summary>
        /// Runs the reconnect attempts. Each attempt opens a socket through Reconnect, sends the
        /// reconnect request, and pumps a fresh send and receive pair right here, not in Update,
        /// until ReconnectCheck sees the first reply. On acceptance it gives those enumerators to
        /// Update and sets the state to Connected. A refusal (checkOk false) stops all retries. Any
        /// other failure waits 3 seconds and tries again, up to three attempts. If reconnection
        /// fails, NetRealDisconnect is broadcast.
        /// </summary>
        private IEnumerator ReconnectLoop()
        {
            // With auto sync off there is no retry: NetRealDisconnect goes out at once, and
            // reconnectSendQueue stays null, so later SendPacket calls keep writing to the socket
            // directly.
            if (!App.GameGlobals.GetInstance().GetLocalPlayerState().AutoSyncEnabled)
            {
                App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.NetRealDisconnect);
                yield break;
            }
            // Sets aside what the socket had queued, so the reconnect request is the first packet
            // written on the new connection. The held packets follow it only after acceptance.
            this.reconnectSendQueue = this.socket.OutgoingPackets;
            this.socket.OutgoingPackets = new Queue<App.Net.GameMessage>();
            int attempt = 0;
            GameObject loading = new GameObject();
            loading.AddComponent<global::x.Game.MonoBehavior.ReconnectLoading>();
            // Three connect failures in a row give attempts 0, 1 and 2, each followed by a
            // 3-second wait, so about 9 seconds plus connect time pass before giving up.
            while (this.state != NetManager.ConnectionState.Reconnected && attempt < 3)
            {
                Logging.DebugLog.LogInfo(string.Concat(new object[] { "reconnecting... host: ", this.host, ", port: ", this.port }));
                // Starts ReconnectSocket as a separate task. That task sets the state to
                // Reconnected when the socket opens, or to NotConnect after failure or 10 seconds.
                this.Reconnect();
                // Polls once per frame until ReconnectSocket leaves Reconnecting.
                while (this.state == NetManager.ConnectionState.Reconnecting)
                {
                    yield return null;
                }
                if (this.state == NetManager.ConnectionState.Reconnected)
                {
                    NetManager.ReconnectCheck check = new NetManager.ReconnectCheck();
                    // The platform session string is compressed with CompressToBase64. It then
                    // goes to GameMessage.xmg together with reconnectToken and the main player's
                    // uid.
                    string session = App.GameGlobals.GetInstance().GetPlatformManager().Session.session;
                    string token = global::Client.Platform.PlatformInfo.CompressToBase64(session);
                    App.Net.GameMessage reconnectPacket = App.Net.GameMessage.xmg(this.reconnectToken, token, App.GameGlobals.GetMainPlayer().GetActorInfo().Uid);
                    // Goes straight into the socket's new outgoing queue. SendPacket would divert
                    // it into reconnectSendQueue here, because the state is Reconnected rather
                    // than Connected.
                    this.socket.SendPacket(reconnectPacket);
                    check.reconnectOk = false;
                    check.wait = true;
                    // A new send and receive pair for the new socket. This coroutine pumps them
                    // itself, because Update pumps routines only while Connected.
                    IEnumerator writeLoop = this.socket.SendLoop();
                    IEnumerator readLoop = this.socket.ReceiveLoop();
                    check.checkOk = true;
                    // Until acceptance, every received packet goes to the check instead of
                    // OnReceive. The first one clears wait.
                    this.socket.OnPacket = check.HandleReconnectPacket;
                    // Each frame takes one send step and then one receive step. An exception ends
                    // the wait with reconnectOk still false and checkOk still true, so it counts
                    // as a retryable failure.
                    while (check.wait)
                    {
                        try
                        {
                            writeLoop.MoveNext();
                            readLoop.MoveNext();
                        }
                        catch (System.Exception e)
                        {
                            Logging.DebugLog.LogError(e);
                            break;
                        }
                        yield return null;
                    }
                    // On acceptance the held packets go back to the socket, behind the reconnect
                    // request. The enumerators pass to Update, and normal dispatch through
                    // OnReceive resumes.
                    if (check.reconnectOk)
                    {
                        this.socket.OutgoingPackets = this.reconnectSendQueue;
                        this.reconnectSendQueue = null;
                        this.recvRoutine = readLoop;
                        this.sendRoutine = writeLoop;
                        this.socket.OnPacket = this.OnReceive;
                        this.state = NetManager.ConnectionState.Reconnected;
                        break;
                    }
                    // Closes the rejected socket and returns to NotConnect, so the next Reconnect
                    // call can start a new attempt.
                    this.socket.Disconnect();
                    this.state = NetManager.ConnectionState.NotConnect;
                    // A failed check means the reply was not a Dimensions3 with height 0. That is
                    // final, so the loop ends without retrying and falls through to
                    // NetRealDisconnect.
                    if (!check.checkOk)
                    {
                        break;
                    }
                }
                // Uses unscaled delta time, so a changed Time.timeScale does not stretch or shrink
                // the 3-second wait between attempts.
                float waitTimer = 3f;
                while (waitTimer > 0f)
                {
                    waitTimer -= Time.unscaledDeltaTime;
                    yield return null;
                }
                attempt++;
            }

            // Only the acceptance path leaves the state at Reconnected. Every other exit leaves
            // NotConnect.
            if (this.state == NetManager.ConnectionState.Reconnected)
            {
                Logging.DebugLog.LogInfo("reconnect ok!");
                this.reconnectRoutine = null;
                this.state = NetManager.ConnectionState.Connected;
            }
            else
            {
                App.Events.EventBus.BroadcastEmpty(global::Messages.MessageKeys.NetRealDisconnect);
            }
            UnityEngine.Object.Destroy(loading);
            yield break;

        }
        /// <summary>
        /// Entry point for every dispatched packet, both live ones and those replayed from
        /// pendingPackets. Any arrival refreshes lastRecvTime and clears lastSendTime, which counts
        /// as the reply to outstanding sends. Exceptions from casts or handlers are logged and stop
        /// here. In that case the packet gets no response message.
        /// </summary>
        private void OnReceive(App.Net.GameMessage packet)
        {
            this.lastRecvTime = Time.realtimeSinceStartup;
            this.lastSendTime = null;
            try
            {
                // A delayed packet returns before any response is sent; the response goes out when
                // ProcessPendingPackets replays it.
                if (this.ShouldDelay(packet))
                {
                    this.pendingPackets.Enqueue(packet);
                    return;
                }

                // Profiling scope named after the packet type, disposed once the dispatch
                // finishes.
                using (Scopes.ScopeGuard scope = new Scopes.ScopeGuard(((PacketT)packet.PacketType).ToString()))
                {
                    switch (packet.PacketType)
                    {
                        // Payloads are cast with as. A payload of another type arrives as null,
                        // and reading from it throws into the catch below.
                        case (int)PacketT.UnlockedIds:
                            {
                                App.Messages.IntLists.IntList intList = packet.xkx as App.Messages.IntLists.IntList;
                                // Several cases copy one integer from the payload into resultCode
                                // before handing it on, so GetResultCode reflects the latest such
                                // packet.
                                this.resultCode = intList.GetVersion();
                                Handlers.ServerMessageHandler.Instance.HandleUnlockedIds(intList);
                                break;
                            }
                        case (int)PacketT.LoginReturn:
                            {
                                App.Protocol.Versions.ClientVersion clientVersion = packet.xkx as App.Protocol.Versions.ClientVersion;
                                this.resultCode = clientVersion.GetVersionMinor();
                                Handlers.ServerMessageHandler.Instance.HandleLoginReturn(clientVersion);
                                break;
                            }
                        case (int)PacketT.PlayerInfo:
                            {
                                App.Items8.ItemRecord itemRecord = packet.xkx as App.Items8.ItemRecord;
                                Handlers.ServerMessageHandler.Instance.HandlePlayerInfo(itemRecord);
                                break;
                            }
                        case (int)PacketT.LoadComplete:
                            {
                                App.Tallies.Tally2 tally = packet.xkx as App.Tallies.Tally2;
                                Handlers.ServerMessageHandler.Instance.HandleLoadComplete(tally);
                                break;
                            }
                        case (int)PacketT.BattleResult:
                            {
                                App.Bindings3.Binding binding = packet.xkx as App.Bindings3.Binding;
                                Handlers.ServerMessageHandler.Instance.HandleBattleResult(binding);
                                break;
                            }
                        case (int)PacketT.DungeonInfo:
                            {
                                App.Progress2.Progress3 progress = packet.xkx as App.Progress2.Progress3;
                                this.resultCode = progress.GetTotal();
                                Handlers.ServerMessageHandler.Instance.HandleDungeonInfo(progress);
                                break;
                            }
                        case (int)PacketT.SceneChange:
                            {
                                global::Protocol.Terrain.TerrainInfo terrain = packet.xkx as global::Protocol.Terrain.TerrainInfo;
                                this.resultCode = terrain.GetTerrainKind();
                                Handlers.ServerMessageHandler.Instance.HandleSceneChange(terrain);
                                break;
                            }
                        case (int)PacketT.StageUpdate:
                            {
                                App.Scores.Score4 score = packet.xkx as App.Scores.Score4;
                                this.resultCode = score.GetIdentifier();
                                Handlers.ServerMessageHandler.Instance.HandleStageUpdate(score);
                                break;
                            }
                        case (int)PacketT.QuestList:
                            {
                                App.Messages.Shapes.ShapeInfo shape = packet.xkx as App.Messages.Shapes.ShapeInfo;
                                this.resultCode = shape.GetCode();
                                Handlers.ServerMessageHandler.Instance.HandleQuestList(shape);
                                break;
                            }
                        case (int)PacketT.ItemAcquired:
                            {
                                App.Messages.Layers2.LayerList layers = packet.xkx as App.Messages.Layers2.LayerList;
                                this.resultCode = layers.GetKind();
                                Handlers.ServerMessageHandler.Instance.HandleItemAcquired(layers);
                                break;
                            }
                        // Some handlers also receive the packet's UserData integer alongside the
                        // payload.
                        case (int)PacketT.ResourceInfo:
                            Handlers.ServerMessageHandler.Instance.HandleResourceInfo(packet.xkx as App.Messages.Scenes.SceneGraph, packet.UserData);
                            break;
                        case (int)PacketT.PartnerList:
                            Handlers.ServerMessageHandler.Instance.HandlePartnerList(packet.xkx as App.Messages.Tracks.TrackList);
                            break;
                        case (int)PacketT.SkillList:
                            Handlers.ServerMessageHandler.Instance.HandleSkillList(packet.xkx as App.Inventory.Inventory3, packet.UserData);
                            break;
                        case (int)PacketT.SkillSlots:
                            Handlers.ServerMessageHandler.Instance.HandleSkillSlots(packet.xkx as App.Ledger.Ledger3);
                            break;
                        case (int)PacketT.SkillRemove:
                            Handlers.ServerMessageHandler.Instance.HandleSkillRemove(packet.xkx as App.Roster.Roster3);
                            break;
                        case (int)PacketT.EquipList:
                            Handlers.ServerMessageHandler.Instance.HandleEquipList(packet.xkx as App.Batch.Batch2);
                            break;
                        case (int)PacketT.EquipmentUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleEquipmentUpdate(packet.xkx as App.Bundle.Bundle2);
                            break;
                        case (int)PacketT.EnhanceUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleEnhanceUpdate(packet.xkx as Sales.Orders.OrderMessage);
                            break;
                        case (int)PacketT.EquipCollectionUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleEquipCollectionUpdate(packet.xkx as Sales.Shipments.ShipmentMessage);
                            break;
                        case (int)PacketT.PartnerInfo:
                            Handlers.ServerMessageHandler.Instance.HandlePartnerInfo(packet.xkx as App.Catalog2.Catalog3);
                            break;
                        case (int)PacketT.StatusType:
                            Handlers.ServerMessageHandler.Instance.HandleStatusType(packet.xkx as App.Messages.Tickets.Ticket);
                            break;
                        case (int)PacketT.FormationInfo:
                            Handlers.ServerMessageHandler.Instance.HandleFormationInfo(packet.xkx as App.Manifest.Manifest2);
                            break;
                        // PartnerInfo2 goes to the same handler and payload type as PartnerInfo.
                        case (int)PacketT.PartnerInfo2:
                            Handlers.ServerMessageHandler.Instance.HandlePartnerInfo(packet.xkx as App.Catalog2.Catalog3);
                            break;
                        case (int)PacketT.RmbInfo:
                            Handlers.ServerMessageHandler.Instance.HandleRmbInfo(packet.xkx as Sales.Warehouses.WarehouseMessage);
                            break;
                        case (int)PacketT.MountInfo:
                            Handlers.ServerMessageHandler.Instance.HandleMountInfo(packet.xkx as Sales.Invoices.SampleMessage);
                            break;
                        case (int)PacketT.RideInfo:
                            Handlers.ServerMessageHandler.Instance.HandleRideInfo(packet.xkx as Sales.Customers.CustomerConfigMessage);
                            break;
                        case (int)PacketT.ActivityInfo:
                            Handlers.ServerMessageHandler.Instance.HandleActivityInfo(packet.xkx as App.Canvas.Layout2);
                            break;
                        case (int)PacketT.UnlockList:
                            Handlers.ServerMessageHandler.Instance.HandleUnlockList(packet.xkx as App.Paging2.PageRange);
                            break;
                        case (int)PacketT.ErrorInfo:
                            Handlers.ServerMessageHandler.Instance.HandleErrorInfo(packet.xkx as App.Dimensions.Dimensions3, packet.UserData);
                            break;
                        case (int)PacketT.SceneInfo:
                            Handlers.ServerMessageHandler.Instance.HandleSceneInfo(packet.xkx as global::Protocol.Squads.SquadList);
                            break;
                        case (int)PacketT.PlayerMove:
                            Handlers.ServerMessageHandler.Instance.HandlePlayerMove(packet.xkx as global::Protocol.Movement.MoveCommand);
                            break;
                        case (int)PacketT.PlayerEnter:
                            Handlers.ServerMessageHandler.Instance.HandlePlayerEnter(packet.xkx as global::Protocol.Leaders.LeaderSlot);
                            break;
                        case (int)PacketT.PlayerExit:
                            Handlers.ServerMessageHandler.Instance.HandlePlayerExit(packet.xkx as global::Protocol.Players.PlayerInfo2);
                            break;
                        case (int)PacketT.DungeonSettings:
                            Handlers.ServerMessageHandler.Instance.HandleDungeonSettings(packet.xkx as global::Messages.Header.RecordHeader);
                            break;
                        case (int)PacketT.RewardInfo:
                            Handlers.ServerMessageHandler.Instance.HandleRewardInfo(packet.xkx as App.Queries.Query);
                            break;
                        case (int)PacketT.GmCommandResult:
                            Handlers.ServerMessageHandler.Instance.HandleGmCommandResult(packet.xkx as App.Points.Point2);
                            break;
                        case (int)PacketT.VitalityClock:
                            Handlers.ServerMessageHandler.Instance.HandleVitalityClock(packet.xkx as App.Headers.Header2);
                            break;
                        case (int)PacketT.TimeIndex:
                            Handlers.ServerMessageHandler.Instance.HandleTimeIndex(packet.xkx as App.Segments.Segment);
                            break;
                        case (int)PacketT.SlotUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleSlotUpdate(packet.xkx as global::Messages.Gallery.Gallery2);
                            break;
                        case (int)PacketT.MissionResult:
                            Handlers.ServerMessageHandler.Instance.HandleMissionResult(packet.xkx as App.Messages.Bounds.BoundsInfo);
                            break;
                        case (int)PacketT.ExpInfo:
                            Handlers.ServerMessageHandler.Instance.HandleExpInfo(packet.xkx as global::Messages.Inventory2.Inventory3);
                            break;
                        case (int)PacketT.TalismanInfo:
                            Handlers.ServerMessageHandler.Instance.HandleTalismanInfo(packet.xkx as global::Messages.Catalog2.Catalog3);
                            break;
                        case (int)PacketT.TaskInfo:
                            Handlers.ServerMessageHandler.Instance.HandleTaskInfo(packet.xkx as global::Messages.Folder.Folder2);
                            break;
                        case (int)PacketT.ChargeInfo:
                            Handlers.ServerMessageHandler.Instance.HandleChargeInfo(packet.xkx as global::Messages.Counters2.Counters3);
                            break;
                        case (int)PacketT.BoxInfo:
                            Handlers.ServerMessageHandler.Instance.HandleBoxInfo(packet.xkx as global::Wire.Roster.RosterBatch);
                            break;
                        case (int)PacketT.BoxReward:
                            Handlers.ServerMessageHandler.Instance.HandleBoxReward(packet.xkx as global::Wire.Profile.ProfileRecord);
                            break;
                        case (int)PacketT.FriendInfo:
                            Handlers.ServerMessageHandler.Instance.HandleFriendInfo(packet.xkx as App.Layouts.Layout2);
                            break;
                        case (int)PacketT.MessageInfo:
                            Handlers.ServerMessageHandler.Instance.HandleMessageInfo(packet.xkx as App.Groups.GroupList);
                            break;
                        case (int)PacketT.ArenaInfo:
                            Handlers.ServerMessageHandler.Instance.HandleArenaInfo(packet.xkx as App.Numbers.NumberList);
                            break;
                        case (int)PacketT.BattleEnter:
                            Handlers.ServerMessageHandler.Instance.HandleBattleEnter(packet.xkx as App.Saves.SaveData);
                            break;
                        case (int)PacketT.BattleExit:
                            // These message types carry nothing the handler needs, so no payload
                            // is passed.
                            Handlers.ServerMessageHandler.Instance.HandleBattleExit();
                            break;
                        case (int)PacketT.TalentInfo:
                            Handlers.ServerMessageHandler.Instance.HandleTalentInfo(packet.xkx as Sales.Products.InvoiceMessage);
                            break;
                        case (int)PacketT.TalentLevel:
                            Handlers.ServerMessageHandler.Instance.HandleTalentLevel(packet.xkx as global::Wire.Ledger.LedgerBatch);
                            break;
                        case (int)PacketT.BagInfo:
                            Handlers.ServerMessageHandler.Instance.HandleBagInfo(packet.xkx as global::Wire.Mailbox.MailboxBatch);
                            break;
                        case (int)PacketT.BagItemUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleBagItemUpdate(packet.xkx as global::Wire.Mailbox.MailboxBatch);
                            break;
                        case (int)PacketT.NoopAckOne:
                            Handlers.ServerMessageHandler.Instance.HandleNoopAckOne(packet.xkx as global::Wire.Schedule.ScheduleBatch);
                            break;
                        case (int)PacketT.NoopAckTwo:
                            Handlers.ServerMessageHandler.Instance.HandleNoopAckTwo(packet.xkx as global::Wire.Schedule.ScheduleBatch);
                            break;
                        case (int)PacketT.HeroUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleHeroUpdate(packet.xkx as global::Wire.Ledger2.LedgerBook);
                            break;
                        case (int)PacketT.HeroRemove:
                            Handlers.ServerMessageHandler.Instance.HandleHeroRemove(packet.xkx as App.Profiles2.PlayerProfile2);
                            break;
                        case (int)PacketT.FunctionAck:
                            Handlers.ServerMessageHandler.Instance.HandleFunctionAck();
                            break;
                        case (int)PacketT.HeroTrain:
                            Handlers.ServerMessageHandler.Instance.HandleHeroTrain(packet.xkx as global::Wire.Stamp.StampRecord);
                            break;
                        case (int)PacketT.HeroAck:
                            Handlers.ServerMessageHandler.Instance.HandleHeroAck(packet.xkx as App.Timestamps.Timestamps2);
                            break;
                        case (int)PacketT.HeroStatus:
                            Handlers.ServerMessageHandler.Instance.HandleHeroStatus(packet.xkx as global::Wire.Catalog2.CatalogIndex);
                            break;
                        case (int)PacketT.HeroLevel:
                            Handlers.ServerMessageHandler.Instance.HandleHeroLevel(packet.xkx as global::Wire.Roster2.RosterSheet);
                            break;
                        case (int)PacketT.HeroSkin:
                            Handlers.ServerMessageHandler.Instance.HandleHeroSkin(packet.xkx as global::Wire.Profile2.ProfileRecord);
                            break;
                        case (int)PacketT.HeroEquip:
                            Handlers.ServerMessageHandler.Instance.HandleHeroEquip(packet.xkx as global::Wire.Cart.CartState);
                            break;
                        case (int)PacketT.GiftInfo:
                            Handlers.ServerMessageHandler.Instance.HandleGiftInfo(packet.xkx as global::Wire.Tally.TallyList);
                            break;
                        case (int)PacketT.CurrencyInfo:
                            Handlers.ServerMessageHandler.Instance.HandleCurrencyInfo(packet.xkx as global::Protocol.Stats.StatBlock2);
                            break;
                        case (int)PacketT.CurrencyUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleCurrencyUpdate(packet.xkx as global::Protocol.Items.ItemList2);
                            break;
                        case (int)PacketT.RankInfo:
                            Handlers.ServerMessageHandler.Instance.HandleRankInfo(packet.xkx as App.Manifests.Manifest2);
                            break;
                        case (int)PacketT.QuestUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleQuestUpdate(packet.xkx as global::Protocol.StatLists.StatList);
                            break;
                        case (int)PacketT.QuestProgress:
                            Handlers.ServerMessageHandler.Instance.HandleQuestProgress(packet.xkx as global::Protocol.Ranges.IntPair2);
                            break;
                        case (int)PacketT.AchievementInfo:
                            Handlers.ServerMessageHandler.Instance.HandleAchievementInfo(packet.xkx as global::Protocol.Rankings.RankList2);
                            break;
                        case (int)PacketT.WorldBossBattle:
                            Handlers.ServerMessageHandler.GetInstance().HandleWorldBossBattle(packet.xkx as SceneProto.SceneEntry);
                            break;
                        // This is the one type ShouldDelay never holds back, so it is handled
                        // during loading, battles and cutscenes.
                        case (int)PacketT.WorldBossDamage:
                            Handlers.ServerMessageHandler.GetInstance().HandleWorldBossDamage(packet.xkx as ProgressProto.ProgressReport);
                            break;
                        case (int)PacketT.WorldBossRank:
                            Handlers.ServerMessageHandler.GetInstance().HandleWorldBossRank(packet.xkx as IdOnlyProto.SingleValue);
                            break;
                        case (int)PacketT.WorldBossTime:
                            Handlers.ServerMessageHandler.GetInstance().HandleWorldBossTime(packet.xkx as ListedItemProto.ItemList2);
                            break;
                        case (int)PacketT.SealInfo:
                            Handlers.ServerMessageHandler.Instance.HandleSealInfo(packet.xkx as Leaderboards.Ranking3);
                            break;
                        case (int)PacketT.SealUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleSealUpdate(packet.xkx as TaggedItemProto.TaggedItemBatch);
                            break;
                        case (int)PacketT.SealLevel:
                            Handlers.ServerMessageHandler.GetInstance().HandleSealLevel(packet.xkx as ItemBatchProto.ItemBatch);
                            break;
                        case (int)PacketT.SealSkill:
                            Handlers.ServerMessageHandler.GetInstance().HandleSealSkill(packet.xkx as Playlists.Playlist2);
                            break;
                        case (int)PacketT.PvpBattle:
                            Handlers.ServerMessageHandler.GetInstance().HandlePvpBattle(packet.xkx as App.RankedBindings.RankedBinding);
                            break;
                        case (int)PacketT.SealReward:
                            Handlers.ServerMessageHandler.GetInstance().HandleSealReward(packet.xkx as ItemSetProto.ItemSet);
                            break;
                        case (int)PacketT.CardInfo:
                            Handlers.ServerMessageHandler.GetInstance().HandleCardInfo(packet.xkx as Orders.Order);
                            break;
                        case (int)PacketT.CardUpdate:
                            Handlers.ServerMessageHandler.GetInstance().HandleCardUpdate(packet.xkx as global::Protocol.Inventories.Inventory3);
                            break;
                        case (int)PacketT.CardStar:
                            Handlers.ServerMessageHandler.GetInstance().HandleCardStar(packet.xkx as global::Catalog.Product);
                            break;
                        case (int)PacketT.CardSkill:
                            Handlers.ServerMessageHandler.GetInstance().HandleCardSkill(packet.xkx as global::Social.Profile3);
                            break;
                        case (int)PacketT.QuestReward:
                            Handlers.ServerMessageHandler.GetInstance().HandleQuestReward(packet.xkx as App.Protocol.ItemGroup);
                            break;
                        case (int)PacketT.CardLevel:
                            Handlers.ServerMessageHandler.GetInstance().HandleCardLevel(packet.xkx as global::Protocol.Events.EventLog);
                            break;
                        case (int)PacketT.SoulBattle:
                            Handlers.ServerMessageHandler.Instance.HandleSoulBattle(packet.xkx as App.Bindings3.Binding);
                            break;
                        case (int)PacketT.MailInfo:
                            Handlers.ServerMessageHandler.Instance.HandleMailInfo(packet.xkx as global::Wire.Inventory.InventoryBatch);
                            break;
                        case (int)PacketT.NoticeInfo:
                            Handlers.ServerMessageHandler.GetInstance().HandleNoticeInfo(packet.xkx as global::Protocol.Trades.TradeOffer);
                            break;
                        case (int)PacketT.MailUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleMailUpdate(packet.xkx as global::Wire.Inventory.InventoryBatch);
                            break;
                        case (int)PacketT.ShopRefresh:
                            Handlers.ServerMessageHandler.Instance.HandleShopRefresh(packet.xkx as global::Protocol.Profiles.ProfileUpdate);
                            break;
                        case (int)PacketT.ShopPrice:
                            Handlers.ServerMessageHandler.Instance.HandleShopPrice(packet.xkx as global::Protocol.Rewards.RewardBundle);
                            break;
                        case (int)PacketT.ShopBuy:
                            Handlers.ServerMessageHandler.Instance.HandleShopBuy(packet.xkx as global::Protocol.Stats2.StatsReport);
                            break;
                        case (int)PacketT.ShopLimit:
                            Handlers.ServerMessageHandler.Instance.HandleShopLimit(packet.xkx as global::Protocol.Lists.ResultPage);
                            break;
                        case (int)PacketT.ShopInfo:
                            Handlers.ServerMessageHandler.Instance.HandleShopInfo(packet.xkx as global::Protocol.Records.RecordBatch);
                            break;
                        case (int)PacketT.GuildStatus:
                            Handlers.ServerMessageHandler.Instance.HandleGuildStatus(packet.xkx as App.Dimensions2.Size2);
                            break;
                        case (int)PacketT.BattlePowerInfo:
                            Handlers.ServerMessageHandler.Instance.HandleBattlePowerInfo(packet.xkx as App.Intervals.Interval);
                            break;
                        case (int)PacketT.DungeonClear:
                            Handlers.ServerMessageHandler.Instance.HandleDungeonClear(packet.xkx as App.NamedGroups.NamedGroup);
                            break;
                        case (int)PacketT.DungeonBoss:
                            Handlers.ServerMessageHandler.Instance.HandleDungeonBoss(packet.xkx as App.IntSequences.IntSequence);
                            break;
                        case (int)PacketT.DungeonBossReward:
                            Handlers.ServerMessageHandler.Instance.HandleDungeonBossReward(packet.xkx as App.ItemCollections.ItemCollection);
                            break;
                        case (int)PacketT.DungeonBossUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleDungeonBossUpdate(packet.xkx as App.Layouts2.Layout2);
                            break;
                        case (int)PacketT.DungeonRank:
                            Handlers.ServerMessageHandler.Instance.HandleDungeonRank(packet.xkx as App.Catalogs.Catalog3);
                            break;
                        case (int)PacketT.ArenaRank:
                            Handlers.ServerMessageHandler.Instance.HandleArenaRank(packet.xkx as App.Stats5.PlayerStats);
                            break;
                        case (int)PacketT.RushBattle:
                            Handlers.ServerMessageHandler.Instance.HandleRushBattle(packet.xkx as App.Equipment2.EquipmentItem);
                            break;
                        case (int)PacketT.RushInfo:
                            Handlers.ServerMessageHandler.Instance.HandleRushInfo(packet.xkx as App.Inventory2.InventoryList);
                            break;
                        case (int)PacketT.RushReward:
                            Handlers.ServerMessageHandler.Instance.HandleRushReward(packet.xkx as Energy.EnergyBundle);
                            break;
                        case (int)PacketT.ActivityStatus:
                            Handlers.ServerMessageHandler.Instance.HandleActivityStatus(packet.xkx as App.Recipes.RecipeBook);
                            break;
                        case (int)PacketT.ExploreUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleExploreUpdate(packet.xkx as App.Transforms.Transform3D);
                            break;
                        case (int)PacketT.ExploreInfo:
                            Handlers.ServerMessageHandler.Instance.HandleExploreInfo(packet.xkx as App.Colors.ColorRgba);
                            break;
                        case (int)PacketT.TowerInfo:
                            Handlers.ServerMessageHandler.Instance.HandleTowerInfo(packet.xkx as App.Scripts.ScriptBlock);
                            break;
                        case (int)PacketT.TowerUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleTowerUpdate(packet.xkx as App.Protocol.Room.RoomListMessage);
                            break;
                        case (int)PacketT.GuildInfo:
                            Handlers.ServerMessageHandler.Instance.HandleGuildInfo(packet.xkx as global::Inventory.ItemSet);
                            break;
                        case (int)PacketT.PveStart:
                            Handlers.ServerMessageHandler.Instance.HandlePveStart(packet.xkx as global::Progress.IndexedPayload);
                            break;
                        case (int)PacketT.PveEnd:
                            Handlers.ServerMessageHandler.Instance.HandlePveEnd();
                            break;
                        case (int)PacketT.BattleStartNotice:
                            Handlers.ServerMessageHandler.Instance.HandleBattleStartNotice(packet.xkx as App.Protocol.Scene.SceneStateMessage);
                            break;
                        case (int)PacketT.GuildMember:
                            Handlers.ServerMessageHandler.Instance.HandleGuildMember(packet.xkx as App.Protocol.Group.GroupMessage);
                            break;
                        case (int)PacketT.TeamInfo:
                            Handlers.ServerMessageHandler.Instance.HandleTeamInfo(packet.xkx as App.Protocol.Stats.StatsMessage);
                            break;
                        case (int)PacketT.IslandBattle:
                            Handlers.ServerMessageHandler.Instance.HandleIslandBattle(packet.xkx as App.Protocol.Profile.PlayerMessage);
                            break;
                        case (int)PacketT.IslandInfo:
                            Handlers.ServerMessageHandler.Instance.HandleIslandInfo(packet.xkx as App.Protocol.Inventory.ItemListMessage);
                            break;
                        case (int)PacketT.IslandReward:
                            Handlers.ServerMessageHandler.Instance.HandleIslandReward(packet.xkx as global::Text.TextCollection);
                            break;
                        case (int)PacketT.ConfigInfo:
                            Handlers.ServerMessageHandler.Instance.HandleConfigInfo(packet.xkx as global::Records.RecordGroup);
                            break;
                        case (int)PacketT.ActivityDefine:
                            Handlers.ServerMessageHandler.Instance.HandleActivityDefine(packet.xkx as global::Catalog2.BundleSet);
                            break;
                        case (int)PacketT.ActivityReward:
                            Handlers.ServerMessageHandler.Instance.HandleActivityReward(packet.xkx as App.Messages.Dimensions.Size2);
                            break;
                        case (int)PacketT.WorldBossOpen:
                            Handlers.ServerMessageHandler.Instance.HandleWorldBossOpen(packet.xkx as Scene.SceneRecord);
                            break;
                        case (int)PacketT.SettingInfo:
                            Handlers.ServerMessageHandler.Instance.HandleSettingInfo(packet.xkx as App.Messages.EntryLists.EntryList2);
                            break;
                        case (int)PacketT.BagUpdateExtra:
                            Handlers.ServerMessageHandler.Instance.HandleBagUpdateExtra(packet.xkx as global::Wire.Catalog.CatalogBatch);
                            break;
                        case (int)PacketT.PayInfo:
                            Handlers.ServerMessageHandler.Instance.HandlePayInfo(packet.xkx as App.Messages.Records.Record2);
                            break;
                        case (int)PacketT.OrderInfo:
                            Handlers.ServerMessageHandler.Instance.HandleOrderInfo(packet.xkx as App.Messages.PartLists.PartList);
                            break;
                        // Stored for later reconnects rather than passed to a handler.
                        // ReconnectLoop sends the latest value.
                        case (int)PacketT.ReconnectToken:
                            {
                                App.Messages.Labels.Label2 label = packet.xkx as App.Messages.Labels.Label2;
                                this.reconnectToken = label.GetText();
                                break;
                            }
                        // The payload's data string is wrapped in a mapping under the key data and
                        // passed to the platform manager's InvokeSdkBridge.
                        case (int)PacketT.PlatformData:
                            {
                                App.Protocol.DataMessage dataMessage = packet.xkx as App.Protocol.DataMessage;
                                App.Yaml.Mappings.YamlMapping mapping = new App.Yaml.Mappings.YamlMapping();
                                mapping.AddScalar("data", dataMessage.data);
                                App.GameGlobals.GetInstance().GetPlatformManager().InvokeSdkBridge("", mapping);
                                break;
                            }
                        case (int)PacketT.Announce:
                            Handlers.ServerMessageHandler.Instance.HandleAnnounce(packet.xkx as App.Messages.StringLists.StringList);
                            break;
                        case (int)PacketT.AccountWarning:
                            Handlers.ServerMessageHandler.Instance.HandleAccountWarning(packet.xkx as App.Messages.Containers.Container);
                            break;
                        case (int)PacketT.ChatInfo:
                            Handlers.ServerMessageHandler.Instance.HandleChatInfo(packet.xkx as Friends2.FriendList);
                            break;
                        case (int)PacketT.StorageInfo:
                            Handlers.ServerMessageHandler.Instance.HandleStorageInfo(packet.xkx as PartyRosters.PartyRoster);
                            break;
                        case (int)PacketT.StorageUpdate:
                            Handlers.ServerMessageHandler.Instance.HandleStorageUpdate(packet.xkx as Chat2.ChatMessage);
                            break;
                        case (int)PacketT.BattleSkillInfo:
                            Handlers.ServerMessageHandler.Instance.HandleBattleSkillInfo(packet.xkx as App.Positions.Position3);
                            break;
                        case (int)PacketT.AssistantInfo:
                            Handlers.ServerMessageHandler.Instance.HandleAssistantInfo(packet.xkx as Guild.GuildRoster);
                            break;
                        case (int)PacketT.RmbRefund:
                            Handlers.ServerMessageHandler.Instance.HandleRmbRefund(packet.xkx as App.Messages.Sizes.SizeInfo);
                            break;
                        case (int)PacketT.StaticInfo:
                            Handlers.ServerMessageHandler.Instance.HandleStaticInfo(packet.xkx as App.Protocol.Profiles.ServerProfile);
                            break;
                    }
                }

                // Runs only after a dispatch that did not throw. It goes through SendPacket, so
                // while a reconnect holds packets it is queued too.
                var dec = App.Net.GameMessage.xle(packet.Sequence);
                SendPacket(dec);
            }
            catch (System.Exception ex)
            {
                Logging.DebugLog.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Makes one socket connection attempt for ReconnectLoop, using the saved host and port. It
        /// steps the socket's Connect enumerator once per frame and treats an exception as the end
        /// of that enumerator. It sets Reconnected if the socket reports connected and NotConnect
        /// otherwise; after 10 seconds of unscaled time it gives up with NotConnect. It does not
        /// create send or receive enumerators.
        /// </summary>
        private IEnumerator ReconnectSocket()
        {
            string host = this.host;
            int port = this.port;
            Logging.DebugLog.LogInfo(string.Format("reconnect: {0} {1}", host, port));
            IEnumerator connectLoop = this.socket.Connect(host, port);
            float elapsed = 0f;
            while (true)
            {
                try
                {
                    if (!connectLoop.MoveNext())
                    {
                        break;
                    }
                }
                catch (System.Exception)
                {
                    Logging.DebugLog.LogError("connect exception!");
                    break;
                }
                // At 60 frames per second the 10-second cap is reached after about 600 steps.
                elapsed += Time.unscaledDeltaTime;
                if (elapsed > 10f)
                {
                    this.state = NetManager.ConnectionState.NotConnect;
                    yield break;
                }
                yield return 0;
            }
            if (this.socket.IsConnected())
            {
                Logging.DebugLog.LogInfo("connect ok");
                this.state = NetManager.ConnectionState.Reconnected;
                // Refreshed so that the 200-second receive check does not trip as soon as the
                // state returns to Connected.
                this.lastRecvTime = Time.realtimeSinceStartup;
            }
            else
            {
                Logging.DebugLog.LogError("connect failed!");
                this.state = NetManager.ConnectionState.NotConnect;
            }
            yield break;
        }

        /// <summary>
        /// First-time connection started by Connect. It allows 30 seconds of unscaled time, then
        /// sets NotConnect. On success it creates the send and receive enumerators and routes
        /// incoming packets to OnReceive, and from the next frame Update starts pumping them.
        /// </summary>
        private IEnumerator ConnectSocket(string host, int port)
        {
            Logging.DebugLog.LogInfo(string.Format("connect: {0} {1}", host, port));
            IEnumerator connectLoop = this.socket.Connect(host, port);
            float elapsed = 0f;
            while (connectLoop.MoveNext())
            {
                elapsed += Time.unscaledDeltaTime;
                if (elapsed > 30f)
                {
                    this.state = NetManager.ConnectionState.NotConnect;
                    yield break;
                }
                yield return 0;
            }
            if (this.IsSocketConnected())
            {
                Logging.DebugLog.LogInfo("connect ok");
                // Update checks for Connected before pumping the routines; the routines are
                // assigned in the same step, so they are ready by the next frame.
                this.state = NetManager.ConnectionState.Connected;
                this.sendRoutine = this.socket.SendLoop();
                this.recvRoutine = this.socket.ReceiveLoop();
                this.socket.OnPacket = this.OnReceive;
                this.lastRecvTime = Time.realtimeSinceStartup;
            }
            else
            {
                Logging.DebugLog.LogError("connect failed!");
                this.state = NetManager.ConnectionState.NotConnect;
            }
            yield break;
        }

        /// <summary>
        /// The host and port are saved even when no connection starts. The connect task starts only
        /// from NotConnect, so a call while connecting or connected changes only the target saved
        /// for later reconnects.
        /// </summary>
        public void Connect(string host, int port)
        {
            this.host = host;
            this.port = port;
            this.lastRecvTime = Time.realtimeSinceStartup;
            if (this.state == NetManager.ConnectionState.NotConnect)
            {
                this.state = NetManager.ConnectionState.Connecting;
                App.GameGlobals.GetInstance().TaskManager.StartCoroutine(this.ConnectSocket(this.host, this.port), 0u);
            }
        }

        /// <summary>
        /// Redials the endpoint saved by the last Connect, and only from NotConnect; ReconnectLoop
        /// calls it once per attempt.
        /// </summary>
        public void Reconnect()
        {
            this.lastRecvTime = Time.realtimeSinceStartup;
            if (this.state == NetManager.ConnectionState.NotConnect)
            {
                this.state = NetManager.ConnectionState.Reconnecting;
                App.GameGlobals.GetInstance().TaskManager.StartCoroutine(this.ReconnectSocket(), 0u);
            }
        }
        // 获取主机
        public string GetHost()
        {
            return this.host;
        }
        // 获取端口号
        public int GetPort()
        {
            return this.port;
        }
        // 获取连接状态
        public NetManager.ConnectionState GetState()
        {
            return this.state;
        }
        // 判断是否连接
        public bool IsSocketConnected()
        {
            return this.socket.IsConnected();
        }

        /// <summary>
        /// Returns the integer OnReceive stored last, or 0 after Init.
        /// </summary>
        public int GetResultCode()
        {
            return this.resultCode;
        }

        /// <summary>
        /// These three accessors all return the same resultCode value as GetResultCode.
        /// </summary>
        public int GetConnectionId() { return this.GetResultCode(); }

        public int GetPlayerId() { return this.GetResultCode(); }

        public int GetSessionId() { return this.GetResultCode(); }

        /// <summary>
        /// Same behaviour as SendPacket.
        /// </summary>
        public void Send(App.Net.GameMessage packet) { this.SendPacket(packet); }
        // 向远程发送数据包
        public void SendPacket(App.Net.GameMessage packet)
        {
            // While a reconnect is holding packets, anything sent is kept back and written after
            // acceptance. Before any connect, or when auto sync disabled reconnection,
            // reconnectSendQueue is null, so the packet goes straight to the socket.
            if (this.state != NetManager.ConnectionState.Connected && this.reconnectSendQueue != null)
            {
                this.reconnectSendQueue.Enqueue(packet);
                return;
            }
            this.socket.SendPacket(packet);
            // Starts the 30-second reply timer on the first send of any type other than Ack, 241
            // and 242, and only when no timer is running. Later sends do not move it. For example,
            // a send at t=100 with no packet back by t=130.1 makes Update call OnDisconnect.
            if (this.lastSendTime == null && packet.PacketType != (int)App.Net.GameMessage.PacketTypeC2S.Ack && packet.PacketType != 241 && packet.PacketType != 242)
            {
                this.lastSendTime = new float?(Time.realtimeSinceStartup);
                Logging.DebugLog.LogInfo("lastSendTime " + this.lastSendTime.Value + " type: " + (App.Net.GameMessage.PacketTypeC2S)packet.PacketType);
            }
        }
        // 关闭连接
        public void Reset()
        {
            // The new SocketClient replaces the old one, along with whatever queue and packet
            // handler the old one held. Fields other than socket, state and the two routines keep
            // their values.
            this.socket.Disconnect();
            this.socket = new App.Net.SocketClient();
            this.state = NetManager.ConnectionState.NotConnect;
            this.sendRoutine = null;
            this.recvRoutine = null;
        }
        // 构造函数
        public NetManager()
        {
            this.pendingPackets = new Queue<App.Net.GameMessage>();
        }

        /// <summary>
        /// Prepares the manager for Connect. It subscribes Reset to SystemReset, routes
        /// SocketClient logging through LogSocketMessage, zeroes resultCode, creates the socket and
        /// starts in NotConnect.
        /// </summary>
        public void Init()
        {
            Debug.Log("Init NetManager");
            this.resetSubscription = App.Events.EventBus.Subscribe(global::Messages.MessageKeys.SystemReset);
            this.resetSubscription.Handler = new System.Action<ArmyEvents.ArmyEvent>(this.OnSystemReset);
            if (NetManager.logCallback == null)
            {
                NetManager.logCallback = new System.Action<string>(LogSocketMessage);
            }
            // OnLog is set through the type name, so this assignment applies to every
            // SocketClient, not just this one.
            App.Net.SocketClient.OnLog = NetManager.logCallback;
            this.resultCode = 0;
            this.socket = new App.Net.SocketClient();
            this.state = NetManager.ConnectionState.NotConnect;
            this.lastRecvTime = Time.realtimeSinceStartup;
        }
        // 关闭连接
        public void Close()
        {
            // Unlike Reset, this leaves the state, the routines and the socket object itself as
            // they are.
            Logging.DebugLog.LogInfo("Close Connection!");
            if (this.socket != null)
            {
                this.socket.Disconnect();
            }
        }

        /// <summary>
        /// Handler for SystemReset, wired in Init.
        /// </summary>
        private void OnSystemReset(ArmyEvents.ArmyEvent evt)
        {
            this.Reset();
        }

        /// <summary>
        /// Replays held packets only when none of the three blocking conditions remains. It replays
        /// at most one per call because remaining starts at 1. For example, five packets held
        /// during a battle are replayed over the next five Update calls after it ends, in arrival
        /// order.
        /// </summary>
        private void ProcessPendingPackets()
        {
            if (App.GameGlobals.GetInstance().GetGameFlow().IsSceneLoading || App.GameGlobals.GetInstance().GetBattleManager().IsBattleActive || App.GameGlobals.GetInstance().GetCutsceneManager().CurrentCutscene() != null)
            {
                return;
            }
            int remaining = 1;
            while (this.pendingPackets.Count > 0)
            {
                App.Net.GameMessage packet = this.pendingPackets.Dequeue();
                Logging.DebugLog.LogInfo("delay: " + (PacketT)packet.PacketType);
                // The replay goes back through OnReceive, which checks ShouldDelay again and
                // refreshes the receive timestamps.
                this.OnReceive(packet);
                remaining--;
                if (remaining <= 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Must be called once per frame. It first replays one held packet if allowed. While
        /// Connected it then checks the socket, takes one receive step and one send step, and tests
        /// the timeouts; in any other state it steps the reconnect routine instead.
        /// </summary>
        public void Update()
        {
            using (Scopes.ScopeGuard pendingScope = new Scopes.ScopeGuard("ProcessPendingPackets"))
            {
                if (this.pendingPackets.Count > 0)
                {
                    this.ProcessPendingPackets();
                }
            }
            if (this.socket != null && this.state == NetManager.ConnectionState.Connected)
            {
                try
                {
                    // A socket that reports not connected sends control to the reconnect path.
                    if (!this.socket.Connected())
                    {
                        this.OnDisconnect();
                    }
                    else
                    {
                        using (Scopes.ScopeGuard recvScope = new Scopes.ScopeGuard("Recv"))
                        {
                            this.recvRoutine.MoveNext();
                        }
                        using (Scopes.ScopeGuard sendScope = new Scopes.ScopeGuard("Send"))
                        {
                            this.sendRoutine.MoveNext();
                        }
                        // The receive check comes first: with lastRecvTime 1000, the connection
                        // drops at any time above 1200. The send timeout is tested only when this
                        // one has not fired.
                        if (Time.realtimeSinceStartup - this.lastRecvTime > 200f)
                        {
                            Logging.DebugLog.LogInfo("connection lost: IN");
                            this.OnDisconnect();
                        }
                        else if (this.lastSendTime != null && Time.realtimeSinceStartup - this.lastSendTime.Value > 30f)
                        {
                            Logging.DebugLog.LogInfo("connection lost: OUT " + Time.realtimeSinceStartup + "  " + lastSendTime.Value);
                            // Cleared before OnDisconnect, so the old timer does not trip as soon
                            // as a reconnected session becomes Connected. During a reconnect,
                            // replies go to ReconnectCheck rather than OnReceive, so nothing else
                            // would clear it.
                            this.lastSendTime = null;
                            this.OnDisconnect();
                        }
                    }
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    Logging.DebugLog.LogError("socket error: " + ex.ErrorCode);
                    Logging.DebugLog.LogError(ex);
                    this.OnDisconnect();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }
            else if (this.reconnectRoutine != null)
            {
                this.reconnectRoutine.MoveNext();
            }
        }

        /// <summary>
        /// Static target of logCallback, so every SocketClient log line goes into the debug log.
        /// </summary>
        private static void LogSocketMessage(string message)
        {
            Logging.DebugLog.LogInfo(message);
        }

        /// <summary>
        /// Connect moves NotConnect to Connecting and then to Connected or NotConnect. OnDisconnect
        /// sets NotConnect. Reconnect moves through Reconnecting to Reconnected or NotConnect, and
        /// ReconnectLoop finishes Reconnected as Connected.
        /// </summary>
        public enum ConnectionState
        {
            NotConnect,
            Connecting,
            Connected,
            Reconnecting,
            Reconnected
        }

        /// <summary>
        /// Flags shared between ReconnectLoop and the packet callback during one attempt. wait is
        /// cleared by the first reply. reconnectOk marks acceptance, and checkOk false stops all
        /// further retries.
        /// </summary>
        private sealed class ReconnectCheck
        {
            public bool reconnectOk;
            public bool wait;
            public bool checkOk;

            /// <summary>
            /// Judges the first reply after the reconnect request. A Dimensions3 with height 0
            /// keeps retries allowed. Acceptance also needs UserData 237; for example, height 0
            /// with UserData 5 gives a retry, while height 2 or another payload type ends
            /// reconnection. On acceptance, client players are cleared through the actor manager.
            /// </summary>
            public void HandleReconnectPacket(App.Net.GameMessage pak)
            {
                this.wait = false;
                App.Dimensions.Dimensions3 result = pak.xkx as App.Dimensions.Dimensions3;
                if (result == null)
                {
                    this.checkOk = false;
                    Logging.DebugLog.LogInfo("invalid err pak: " + (PacketT)pak.PacketType);
                }
                else
                {
                    this.checkOk = (result.GetHeight() == 0);
                    Logging.DebugLog.LogInfo("reconnect check: " + result.GetHeight());
                }
                // Both conditions must hold together. Height 0 alone keeps checkOk true but leaves
                // reconnectOk false.
                if (result != null && result.GetHeight() == 0 && pak.UserData == 237)
                {
                    this.reconnectOk = true;
                    this.checkOk = true;
                    App.GameGlobals.GetInstance().GetActorManager().ClearClientPlayers();
                }
            }
        }
    }
}
