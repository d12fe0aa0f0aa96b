using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace App.Net
{
    /// <summary>
    /// One packet of the game protocol. A packet from the server carries its type, the user data
    /// byte, the sequence number and the body decoded into the message class that
    /// App.Net.NetManager expects for that type. A packet to the server carries its type and a
    /// protobuf-style body (Encoding.WireFormat) that EncodeBody() encodes; SocketClient adds the frame.
    /// </summary>
    public class GameMessage
    {
        /// <summary>
        /// Client-to-server packet types. The repository fixes only some of them: 25, 32, 194 and
        /// 196 are passed by RequestSender itself; 4 and 237 are the two types SocketClient sends
        /// without the payload cipher (login and reconnect; the reconnect reply echoes 237 as its
        /// user data); 235 is the type SocketClient neither logs nor times (the acknowledgement
        /// sent after every packet); 241 and 242 are also exempt from the reply timer and are left
        /// free here. Every other value is chosen (distinct, in the order the requests appear in
        /// RequestSender), not taken from the server.
        /// </summary>
        public enum PacketTypeC2S
        {
            Login = 4,
            TripleIdRequest = 5,
            StateRequest = 6,
            ChangeScene = 7,
            IdRequest = 8,
            SingleIdRequest = 9,
            PairRequest = 10,
            PairRequestB = 11,
            StateOnlyRequest = 12,
            StateOnlyRequestD = 13,
            StateIdPairRequest = 14,
            StateIdRequestA = 15,
            StateIdRequestB = 16,
            StateIdRequestC = 17,
            StatePairRequestA = 18,
            StateIdRequestD = 19,
            StateIdRequestE = 20,
            StateIdRequestF = 21,
            EmptyRequest = 22,
            StateIdStringRequest = 23,
            UidListRequest = 43, // 24 is the compound's (below)
            TypedTripleRequest25 = 25,
            StateIdNameRequest = 26,
            StatePairRequestC = 27,
            StateIdRequestG = 28,
            StateIdStringRequestB = 29,
            StatePairRequestD = 30,
            StateOnlyRequestE = 31,
            TypedTripleRequest32 = 32,
            StatePairRequestE = 33,
            StateIdRequestH = 34,
            StringRequest = 35,
            StringRequestB = 36,
            FinishQuest = 37,
            StateIdRequestI = 38,
            StateIdRequestJ = 39,
            NoArgRequest = 40,
            StateIdOptionalRequest = 41,
            StateIdRequestK = 42,
            StatePairRequestF = 24, // the compound: the armor and compound windows wait for the result (#1) of request type 24
            CommpairItem = 44,
            PairRequestNoState = 45,
            TripleRequest = 46,
            TripleRequestB = 47,
            TripleRequestC = 48,
            TripleRequestD = 49,
            QuadRequest = 50,
            QuadOptionalRequest = 51,
            PairRequestG = 52,
            PairRequestH = 53,
            StateIdRequestL = 54,
            StateOnlyRequestF = 55,
            PairRequestI = 56,
            PairRequestJ = 57,
            StateIdRequestM = 58,
            TripleRequestE = 59,
            PairRequestK = 60,
            BoolStateRequest = 61,
            PartnerDisband = 62,
            StateIdRequestN = 63,
            StateIdRequestO = 64,
            StateOnlyRequestG = 65,
            MembersRequest = 66,
            PairRequestL = 67,
            TripleStateRequest = 68,
            StateIdRequestP = 69,
            PositionRequest = 70,
            PositionRequestB = 71,
            IdRequestA = 72,
            SevenFieldRequest = 73,
            JobTypeRequest = 74,
            IdRequestB = 75,
            IdRequestC = 76,
            BoolChoiceAccept = 77,
            BoolChoiceReject = 78,
            NoArgRequestB = 79,
            BoolFlagRequest = 80,
            IdRequestD = 81,
            IdRequestE = 82,
            IdRequestF = 83,
            IdRequestG = 84,
            SceneListRequest = 85,
            IdRequestH = 86,
            NoArgRequestC = 87,
            IdRequestI = 88,
            IdRequestJ = 89,
            IdRequestK = 90,
            NoArgRequestD = 91,
            NoArgRequestE = 92,
            PairRequestM = 93,
            PairRequestN = 94,
            IdRequestL = 95,
            PairRequestO = 96,
            StringRequestC = 97,
            ArmyInfoRequest = 98,
            IdRequestM = 99,
            IdRequestN = 100,
            PairRequestP = 101,
            IdRequestO = 102,
            NoArgRequestF = 103,
            PairRequestQ = 104,
            TripleRequestF = 105,
            IdRequestP = 106,
            TripleRequestG = 107,
            NoArgRequestG = 108,
            TwoStringRequest = 109,
            NoArgRequestH = 110,
            IdRequestQ = 111,
            NoArgRequestI = 112,
            RankListRequest = 113,
            PairRequestR = 114,
            NoArgRequestJ = 115,
            NoArgRequestK = 116,
            NoArgRequestL = 117,
            NoArgRequestM = 118,
            NoArgRequestN = 119,
            IdRequestR = 120,
            IdRequestS = 121,
            IdRequestT = 122,
            IdRequestU = 123,
            IdRequestV = 124,
            NoArgRequestO = 125,
            NoArgRequestP = 126,
            NoArgRequestQ = 127,
            NoArgRequestR = 128,
            IdRequestW = 129,
            NoArgRequestS = 130,
            IdRequestX = 131,
            IdRequestY = 132,
            IdRequestZ = 133,
            IdRequestAA = 134,
            IdRequestAB = 135,
            NoArgRequestT = 136,
            IdRequestAC = 160,
            NoArgRequestU = 138,
            NoArgRequestV = 139,
            PairRequestS = 140,
            IdRequestAD = 141,
            TripleRequestH = 142,
            PairRequestT = 143,
            NoArgRequestW = 144,
            NoArgRequestX = 145,
            IdRequestAE = 146,
            NoArgRequestY = 147,
            IdRequestAF = 148,
            EventsRequest = 149,
            NoArgRequestZ = 150,
            NoArgRequestAA = 151,
            OptionalPairRequest = 152,
            NoArgRequestAB = 153,
            NoArgRequestAC = 154,
            BoolBoolIntRequest = 155,
            NoArgRequestAD = 156,
            PairRequestU = 157,
            NoArgRequestAE = 236, // the log-out: SystemPanel waits for the error reply that names request type 0xec
            FriendsRequest = 159,
            StringRequestD = 137, // a heart (SocialPanel.ClickGiveUp): FriendsPanel.HandleShareRequest waits for the error reply that names request type 137
            SnsRequest = 161,
            GetOperateReward = 162,
            NoArgRequestAF = 163,
            NoArgRequestAG = 164,
            IdRequestAG = 165,
            NoArgRequestAH = 166,
            NoArgRequestAI = 167,
            TypedRequest194 = 194,
            TypedRequest196 = 196,
            Ack = 235,
            Reconnect = 237,
        }

        /// <summary>
        /// Server-to-client packet types, named after the handler App.Net.NetManager calls for
        /// each (ErrorInfo is the type-1 error/result message).
        /// </summary>
        public enum PacketTypeS2C
        {
            ErrorInfo = 1,
            LoginReturn = 2,
            SceneChange = 4,
            PlayerEnter = 5,
            PlayerExit = 6,
            SceneInfo = 7,
            DungeonInfo = 8,
            PlayerMove = 9,
            CurrencyInfo = 10,
            CurrencyUpdate = 11,
            AchievementInfo = 12,
            RmbRefund = 13,
            GuildStatus = 15,
            PlayerInfo = 16,
            LoadComplete = 17,
            BattleResult = 18,
            StageUpdate = 20,
            SkillRemove = 21,
            QuestList = 24,
            ResourceInfo = 25,
            WorldBossRank = 26,
            WorldBossDamage = 27,
            WorldBossBattle = 28,
            WorldBossTime = 29,
            PveEnd = 30,
            WorldBossOpen = 31,
            ItemAcquired = 32,
            MissionResult = 33,
            SkillList = 35,
            SkillSlots = 38,
            EquipList = 39,
            EquipmentUpdate = 40,
            EnhanceUpdate = 41,
            ShopRefresh = 42,
            ShopPrice = 43,
            ShopBuy = 44,
            ShopLimit = 45,
            ShopInfo = 46,
            EquipCollectionUpdate = 48,
            BattleStartNotice = 49,
            PveStart = 50,
            VitalityClock = 53,
            ExpInfo = 56,
            StorageInfo = 57,
            ConfigInfo = 61,
            TowerInfo = 62,
            ActivityDefine = 63,
            BagInfo = 65,
            BagItemUpdate = 66,
            NoopAckOne = 67,
            NoopAckTwo = 68,
            ArenaInfo = 70,
            BattleEnter = 71,
            BattleExit = 72,
            ActivityStatus = 74,
            TowerUpdate = 76,
            PartnerList = 80,
            PartnerInfo = 81,
            FormationInfo = 82,
            PartnerInfo2 = 83,
            MountInfo = 86,
            RideInfo = 87,
            TalentInfo = 96,
            RmbInfo = 101,
            UnlockList = 102,
            RewardInfo = 104,
            BagUpdateExtra = 105,
            DungeonBoss = 106,
            DungeonBossUpdate = 107,
            DungeonBossReward = 108,
            DungeonClear = 109,
            DungeonSettings = 112,
            QuestReward = 114,
            SealReward = 118,
            ActivityInfo = 119,
            TimeIndex = 120,
            TalismanInfo = 128,
            TaskInfo = 131,
            ChargeInfo = 132,
            TalentLevel = 134,
            BoxInfo = 137,
            ChatInfo = 138,
            DungeonRank = 139,
            RankInfo = 144,
            GuildInfo = 145,
            BoxReward = 146,
            MailUpdate = 147,
            MessageInfo = 148,
            FriendInfo = 149,
            MailInfo = 150,
            QuestUpdate = 151,
            QuestProgress = 152,
            NoticeInfo = 153,
            BattlePowerInfo = 155,
            AccountWarning = 156,
            StorageUpdate = 157,
            CardInfo = 161,
            CardUpdate = 162,
            CardStar = 163,
            CardSkill = 164,
            SoulBattle = 165,
            CardLevel = 166,
            SealInfo = 168,
            SealUpdate = 169,
            SealLevel = 170,
            SealSkill = 171,
            PvpBattle = 172,
            Announce = 173,
            AssistantInfo = 175,
            ArenaRank = 177,
            RushBattle = 178,
            RushInfo = 181,
            RushReward = 182,
            ExploreUpdate = 183,
            ExploreInfo = 184,
            IslandInfo = 185,
            GuildMember = 186,
            TeamInfo = 187,
            IslandBattle = 188,
            IslandReward = 189,
            HeroRemove = 208,
            HeroUpdate = 209,
            FunctionAck = 210,
            HeroTrain = 211,
            HeroAck = 212,
            HeroStatus = 213,
            HeroLevel = 214,
            HeroSkin = 215,
            HeroEquip = 216,
            GiftInfo = 217,
            ActivityReward = 218,
            OrderInfo = 220,
            SlotUpdate = 227,
            SettingInfo = 228,
            GmCommandResult = 229,
            ReconnectToken = 233,
            PayInfo = 234,
            StatusType = 236,
            UnlockedIds = 237,
            StaticInfo = 241,
            PlatformData = 242,
            BattleSkillInfo = 243,
        }

        /// <summary>The packet type (a PacketTypeS2C or PacketTypeC2S value).</summary>
        public int PacketType;
        /// <summary>The user data byte of the frame.</summary>
        public int UserData;
        /// <summary>The sequence number of a packet from the server.</summary>
        public int Sequence;
        /// <summary>The body: the decoded message of a server packet, or the request of a client packet.</summary>
        public object xkx;

        private static readonly Dictionary<int, Func<global::MessageBase>> bodyTypes = new Dictionary<int, Func<global::MessageBase>>();

        static GameMessage()
        {
            bodyTypes[1] = () => new global::App.Dimensions.Dimensions3();
            bodyTypes[2] = () => new global::App.Protocol.Versions.ClientVersion();
            bodyTypes[4] = () => new global::Protocol.Terrain.TerrainInfo();
            bodyTypes[5] = () => new global::Protocol.Leaders.LeaderSlot();
            bodyTypes[6] = () => new global::Protocol.Players.PlayerInfo2();
            bodyTypes[7] = () => new global::Protocol.Squads.SquadList();
            bodyTypes[8] = () => new global::App.Progress2.Progress3();
            bodyTypes[9] = () => new global::Protocol.Movement.MoveCommand();
            bodyTypes[10] = () => new global::Protocol.Stats.StatBlock2();
            bodyTypes[11] = () => new global::Protocol.Items.ItemList2();
            bodyTypes[12] = () => new global::Protocol.Rankings.RankList2();
            bodyTypes[13] = () => new global::App.Messages.Sizes.SizeInfo();
            bodyTypes[15] = () => new global::App.Dimensions2.Size2();
            bodyTypes[16] = () => new global::App.Items8.ItemRecord();
            bodyTypes[17] = () => new global::App.Tallies.Tally2();
            bodyTypes[18] = () => new global::App.Bindings3.Binding();
            bodyTypes[20] = () => new global::App.Scores.Score4();
            bodyTypes[21] = () => new global::App.Roster.Roster3();
            bodyTypes[24] = () => new global::App.Messages.Shapes.ShapeInfo();
            bodyTypes[25] = () => new global::App.Messages.Scenes.SceneGraph();
            bodyTypes[26] = () => new global::IdOnlyProto.SingleValue();
            bodyTypes[27] = () => new global::ProgressProto.ProgressReport();
            bodyTypes[28] = () => new global::SceneProto.SceneEntry();
            bodyTypes[29] = () => new global::ListedItemProto.ItemList2();
            bodyTypes[31] = () => new global::Scene.SceneRecord();
            bodyTypes[32] = () => new global::App.Messages.Layers2.LayerList();
            bodyTypes[33] = () => new global::App.Messages.Bounds.BoundsInfo();
            bodyTypes[35] = () => new global::App.Inventory.Inventory3();
            bodyTypes[38] = () => new global::App.Ledger.Ledger3();
            bodyTypes[39] = () => new global::App.Batch.Batch2();
            bodyTypes[40] = () => new global::App.Bundle.Bundle2();
            bodyTypes[41] = () => new global::Sales.Orders.OrderMessage();
            bodyTypes[42] = () => new global::Protocol.Profiles.ProfileUpdate();
            bodyTypes[43] = () => new global::Protocol.Rewards.RewardBundle();
            bodyTypes[44] = () => new global::Protocol.Stats2.StatsReport();
            bodyTypes[45] = () => new global::Protocol.Lists.ResultPage();
            bodyTypes[46] = () => new global::Protocol.Records.RecordBatch();
            bodyTypes[48] = () => new global::Sales.Shipments.ShipmentMessage();
            bodyTypes[49] = () => new global::App.Protocol.Scene.SceneStateMessage();
            bodyTypes[50] = () => new global::Progress.IndexedPayload();
            bodyTypes[53] = () => new global::App.Headers.Header2();
            bodyTypes[56] = () => new global::Messages.Inventory2.Inventory3();
            bodyTypes[57] = () => new global::PartyRosters.PartyRoster();
            bodyTypes[61] = () => new global::Records.RecordGroup();
            bodyTypes[62] = () => new global::App.Scripts.ScriptBlock();
            bodyTypes[63] = () => new global::Catalog2.BundleSet();
            bodyTypes[65] = () => new global::Wire.Mailbox.MailboxBatch();
            bodyTypes[66] = () => new global::Wire.Mailbox.MailboxBatch();
            bodyTypes[67] = () => new global::Wire.Schedule.ScheduleBatch();
            bodyTypes[68] = () => new global::Wire.Schedule.ScheduleBatch();
            bodyTypes[70] = () => new global::App.Numbers.NumberList();
            bodyTypes[71] = () => new global::App.Saves.SaveData();
            bodyTypes[74] = () => new global::App.Recipes.RecipeBook();
            bodyTypes[76] = () => new global::App.Protocol.Room.RoomListMessage();
            bodyTypes[80] = () => new global::App.Messages.Tracks.TrackList();
            bodyTypes[81] = () => new global::App.Catalog2.Catalog3();
            bodyTypes[82] = () => new global::App.Manifest.Manifest2();
            bodyTypes[83] = () => new global::App.Catalog2.Catalog3();
            bodyTypes[86] = () => new global::Sales.Invoices.SampleMessage();
            bodyTypes[87] = () => new global::Sales.Customers.CustomerConfigMessage();
            bodyTypes[96] = () => new global::Sales.Products.InvoiceMessage();
            bodyTypes[101] = () => new global::Sales.Warehouses.WarehouseMessage();
            bodyTypes[102] = () => new global::App.Paging2.PageRange();
            bodyTypes[104] = () => new global::App.Queries.Query();
            bodyTypes[105] = () => new global::Wire.Catalog.CatalogBatch();
            bodyTypes[106] = () => new global::App.IntSequences.IntSequence();
            bodyTypes[107] = () => new global::App.Layouts2.Layout2();
            bodyTypes[108] = () => new global::App.ItemCollections.ItemCollection();
            bodyTypes[109] = () => new global::App.NamedGroups.NamedGroup();
            bodyTypes[112] = () => new global::Messages.Header.RecordHeader();
            bodyTypes[114] = () => new global::App.Protocol.ItemGroup();
            bodyTypes[118] = () => new global::ItemSetProto.ItemSet();
            bodyTypes[119] = () => new global::App.Canvas.Layout2();
            bodyTypes[120] = () => new global::App.Segments.Segment();
            bodyTypes[128] = () => new global::Messages.Catalog2.Catalog3();
            bodyTypes[131] = () => new global::Messages.Folder.Folder2();
            bodyTypes[132] = () => new global::Messages.Counters2.Counters3();
            bodyTypes[134] = () => new global::Wire.Ledger.LedgerBatch();
            bodyTypes[137] = () => new global::Wire.Roster.RosterBatch();
            bodyTypes[138] = () => new global::Friends2.FriendList();
            bodyTypes[139] = () => new global::App.Catalogs.Catalog3();
            bodyTypes[144] = () => new global::App.Manifests.Manifest2();
            bodyTypes[145] = () => new global::Inventory.ItemSet();
            bodyTypes[146] = () => new global::Wire.Profile.ProfileRecord();
            bodyTypes[147] = () => new global::Wire.Inventory.InventoryBatch();
            bodyTypes[148] = () => new global::App.Groups.GroupList();
            bodyTypes[149] = () => new global::App.Layouts.Layout2();
            bodyTypes[150] = () => new global::Wire.Inventory.InventoryBatch();
            bodyTypes[151] = () => new global::Protocol.StatLists.StatList();
            bodyTypes[152] = () => new global::Protocol.Ranges.IntPair2();
            bodyTypes[153] = () => new global::Protocol.Trades.TradeOffer();
            bodyTypes[155] = () => new global::App.Intervals.Interval();
            bodyTypes[156] = () => new global::App.Messages.Containers.Container();
            bodyTypes[157] = () => new global::Chat2.ChatMessage();
            bodyTypes[161] = () => new global::Orders.Order();
            bodyTypes[162] = () => new global::Protocol.Inventories.Inventory3();
            bodyTypes[163] = () => new global::Catalog.Product();
            bodyTypes[164] = () => new global::Social.Profile3();
            bodyTypes[165] = () => new global::App.Bindings3.Binding();
            bodyTypes[166] = () => new global::Protocol.Events.EventLog();
            bodyTypes[168] = () => new global::Leaderboards.Ranking3();
            bodyTypes[169] = () => new global::TaggedItemProto.TaggedItemBatch();
            bodyTypes[170] = () => new global::ItemBatchProto.ItemBatch();
            bodyTypes[171] = () => new global::Playlists.Playlist2();
            bodyTypes[172] = () => new global::App.RankedBindings.RankedBinding();
            bodyTypes[173] = () => new global::App.Messages.StringLists.StringList();
            bodyTypes[175] = () => new global::Guild.GuildRoster();
            bodyTypes[177] = () => new global::App.Stats5.PlayerStats();
            bodyTypes[178] = () => new global::App.Equipment2.EquipmentItem();
            bodyTypes[181] = () => new global::App.Inventory2.InventoryList();
            bodyTypes[182] = () => new global::Energy.EnergyBundle();
            bodyTypes[183] = () => new global::App.Transforms.Transform3D();
            bodyTypes[184] = () => new global::App.Colors.ColorRgba();
            bodyTypes[185] = () => new global::App.Protocol.Inventory.ItemListMessage();
            bodyTypes[186] = () => new global::App.Protocol.Group.GroupMessage();
            bodyTypes[187] = () => new global::App.Protocol.Stats.StatsMessage();
            bodyTypes[188] = () => new global::App.Protocol.Profile.PlayerMessage();
            bodyTypes[189] = () => new global::Text.TextCollection();
            bodyTypes[208] = () => new global::App.Profiles2.PlayerProfile2();
            bodyTypes[209] = () => new global::Wire.Ledger2.LedgerBook();
            bodyTypes[211] = () => new global::Wire.Stamp.StampRecord();
            bodyTypes[212] = () => new global::App.Timestamps.Timestamps2();
            bodyTypes[213] = () => new global::Wire.Catalog2.CatalogIndex();
            bodyTypes[214] = () => new global::Wire.Roster2.RosterSheet();
            bodyTypes[215] = () => new global::Wire.Profile2.ProfileRecord();
            bodyTypes[216] = () => new global::Wire.Cart.CartState();
            bodyTypes[217] = () => new global::Wire.Tally.TallyList();
            bodyTypes[218] = () => new global::App.Messages.Dimensions.Size2();
            bodyTypes[220] = () => new global::App.Messages.PartLists.PartList();
            bodyTypes[227] = () => new global::Messages.Gallery.Gallery2();
            bodyTypes[228] = () => new global::App.Messages.EntryLists.EntryList2();
            bodyTypes[229] = () => new global::App.Points.Point2();
            bodyTypes[233] = () => new global::App.Messages.Labels.Label2();
            bodyTypes[234] = () => new global::App.Messages.Records.Record2();
            bodyTypes[236] = () => new global::App.Messages.Tickets.Ticket();
            bodyTypes[237] = () => new global::App.Messages.IntLists.IntList();
            bodyTypes[241] = () => new global::App.Protocol.Profiles.ServerProfile();
            bodyTypes[242] = () => new global::App.Protocol.DataMessage();
            bodyTypes[243] = () => new global::App.Positions.Position3();
        }

        public GameMessage(int type, object body)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();
            this.PacketType = type;
            this.xkx = body;
        }

        /// <summary>
        /// Builds a received packet: decodes the payload into the message class of its type. A
        /// type with no body class (30, 72, 210) carries no body; an unknown type gives null so
        /// that the receive loop skips it.
        /// </summary>
        public static GameMessage xlb(PacketTypeS2C type, byte[] bytes, int userdata, int sequence)
        {
            int code = (int)type;
            object body = null;
            Func<global::MessageBase> create;
            if (bodyTypes.TryGetValue(code, out create))
            {
                global::MessageBase message = create();
                BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
                message.__na389bba635cf807a0275be8a(reader, bytes.Length);
                body = message;
            }
            else if (!Enum.IsDefined(typeof(PacketTypeS2C), code))
            {
                Logging.DebugLog.LogWarning("unknown packet type: " + code);
                return null;
            }
            GameMessage packet = new GameMessage(code, body);
            packet.UserData = userdata;
            packet.Sequence = sequence;
            return packet;
        }

        /// <summary>The encoded body of a packet to the server.</summary>
        public byte[] EncodeBody()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Request request = this.xkx as Request;
            if (request != null)
            {
                request.WriteTo(writer);
            }
            else if (this.xkx is global::MessageBase)
            {
                WriteMessage(writer, (global::MessageBase)this.xkx);
            }
            writer.Flush();
            return stream.ToArray();
        }

        /// <summary>The acknowledgement of the server packet with the given sequence number.</summary>
        public static GameMessage xle(int sequence)
        {
            return Build(PacketTypeC2S.Ack, "Ack", sequence);
        }

        /// <summary>
        /// The reconnect request: the token the server sent as type 233, the compressed session
        /// and the main player's id. The server answers with an ErrorInfo whose user data is 237.
        /// </summary>
        public static GameMessage xmg(string reconnectToken, string session, int playerId)
        {
            return Build(PacketTypeC2S.Reconnect, "Reconnect", reconnectToken, session, playerId);
        }

        /// <summary>
        /// The login body: the six arguments as fields 1 to 6 in the order given. No message class
        /// in the repository takes all six (ServerLogin and AccountDetails each lack one of them).
        /// </summary>
        public static GameMessage CreateLogin(string userName, string platFormId, string platForm, string clientVersion, int channelId, string serverName)
        {
            return Build(PacketTypeC2S.Login, "Login", userName, platFormId, platForm, clientVersion, channelId, serverName);
        }

        public static GameMessage CreateTripleIdRequest(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleIdRequest, "TripleIdRequest", first, second, third);
        }

        public static GameMessage CreateStateRequest(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateRequest, "StateRequest", stateId, id);
        }

        public static GameMessage CreateChangeScene(int stateId, int sceneId)
        {
            return Build(PacketTypeC2S.ChangeScene, "ChangeScene", stateId, sceneId);
        }

        public static GameMessage CreateIdRequest(int id)
        {
            return Build(PacketTypeC2S.IdRequest, "IdRequest", id);
        }

        public static GameMessage CreateSingleIdRequest(int id)
        {
            return Build(PacketTypeC2S.SingleIdRequest, "SingleIdRequest", id);
        }

        public static GameMessage CreatePairRequest(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequest, "PairRequest", first, second);
        }

        public static GameMessage CreatePairRequestB(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestB, "PairRequestB", first, second);
        }

        public static GameMessage CreateStateOnlyRequest(int stateId)
        {
            return Build(PacketTypeC2S.StateOnlyRequest, "StateOnlyRequest", stateId);
        }

        public static GameMessage CreateStateOnlyRequestD(int stateId)
        {
            return Build(PacketTypeC2S.StateOnlyRequestD, "StateOnlyRequestD", stateId);
        }

        public static GameMessage CreateStateIdPairRequest(int stateId, int first, int second)
        {
            return Build(PacketTypeC2S.StateIdPairRequest, "StateIdPairRequest", stateId, first, second);
        }

        public static GameMessage CreateStateIdRequestA(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestA, "StateIdRequestA", stateId, id);
        }

        public static GameMessage CreateStateIdRequestB(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestB, "StateIdRequestB", stateId, id);
        }

        public static GameMessage CreateStateIdRequestC(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestC, "StateIdRequestC", stateId, id);
        }

        public static GameMessage CreateStatePairRequestA(int stateId, int first, int second)
        {
            return Build(PacketTypeC2S.StatePairRequestA, "StatePairRequestA", stateId, first, second);
        }

        public static GameMessage CreateStateIdRequestD(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestD, "StateIdRequestD", stateId, id);
        }

        public static GameMessage CreateStateIdRequestE(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestE, "StateIdRequestE", stateId, id);
        }

        public static GameMessage CreateStateIdRequestF(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestF, "StateIdRequestF", stateId, id);
        }

        public static GameMessage CreateEmptyRequest()
        {
            return Build(PacketTypeC2S.EmptyRequest, "EmptyRequest");
        }

        /// <summary>The packet type is the one the caller passes.</summary>
        public static GameMessage CreateTypedRequest(int stateId, int index, int type)
        {
            return Build((PacketTypeC2S)type, "TypedRequest", stateId, index);
        }

        public static GameMessage CreateStateIdStringRequest(int stateId, int id, string text)
        {
            return Build(PacketTypeC2S.StateIdStringRequest, "StateIdStringRequest", stateId, id, text);
        }

        public static GameMessage CreateUidListRequest(int stateId, List<int> uids)
        {
            return Build(PacketTypeC2S.UidListRequest, "UidListRequest", stateId, uids);
        }

        public static GameMessage CreateStateIdNameRequest(int stateId, int type, string name, int itemId)
        {
            return Build(PacketTypeC2S.StateIdNameRequest, "StateIdNameRequest", stateId, type, name, itemId);
        }

        public static GameMessage CreateStatePairRequestC(int stateId, int first, int second)
        {
            return Build(PacketTypeC2S.StatePairRequestC, "StatePairRequestC", stateId, first, second);
        }

        public static GameMessage CreateStateIdRequestG(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestG, "StateIdRequestG", stateId, id);
        }

        public static GameMessage CreateStateIdStringRequestB(int stateId, int id, string text)
        {
            return Build(PacketTypeC2S.StateIdStringRequestB, "StateIdStringRequestB", stateId, id, text);
        }

        public static GameMessage CreateStatePairRequestD(int stateId, int first, int second)
        {
            return Build(PacketTypeC2S.StatePairRequestD, "StatePairRequestD", stateId, first, second);
        }

        public static GameMessage CreateStateOnlyRequestE(int stateId)
        {
            return Build(PacketTypeC2S.StateOnlyRequestE, "StateOnlyRequestE", stateId);
        }

        public static GameMessage CreateStatePairRequestE(int stateId, int first, int second)
        {
            return Build(PacketTypeC2S.StatePairRequestE, "StatePairRequestE", stateId, first, second);
        }

        public static GameMessage CreateStateIdRequestH(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestH, "StateIdRequestH", stateId, id);
        }

        public static GameMessage CreateStringRequest(string text)
        {
            return Build(PacketTypeC2S.StringRequest, "StringRequest", text);
        }

        public static GameMessage CreateStringRequestB(string text)
        {
            return Build(PacketTypeC2S.StringRequestB, "StringRequestB", text);
        }

        public static GameMessage CreateFinishQuest(int stateId, int questId, int npcId)
        {
            return Build(PacketTypeC2S.FinishQuest, "FinishQuest", stateId, questId, npcId);
        }

        public static GameMessage CreateStateIdRequestI(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestI, "StateIdRequestI", stateId, id);
        }

        public static GameMessage CreateStateIdRequestJ(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestJ, "StateIdRequestJ", stateId, id);
        }

        public static GameMessage CreateNoArgRequest()
        {
            return Build(PacketTypeC2S.NoArgRequest, "NoArgRequest");
        }

        public static GameMessage CreateStateIdOptionalRequest(int stateId, int id, int subId)
        {
            return Build(PacketTypeC2S.StateIdOptionalRequest, "StateIdOptionalRequest", stateId, id, subId);
        }

        public static GameMessage CreateStateIdRequestK(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestK, "StateIdRequestK", stateId, id);
        }

        public static GameMessage CreateStatePairRequestF(int stateId, int first, int second)
        {
            return Build(PacketTypeC2S.StatePairRequestF, "StatePairRequestF", stateId, first, second);
        }

        public static GameMessage CreateCommpairItem(int stateId, int first, int second)
        {
            return Build(PacketTypeC2S.CommpairItem, "CommpairItem", stateId, first, second);
        }

        public static GameMessage CreatePairRequestNoState(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestNoState, "PairRequestNoState", first, second);
        }

        public static GameMessage CreateTripleRequest(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleRequest, "TripleRequest", first, second, third);
        }

        /// <summary>The packet type is the one the caller passes.</summary>
        public static GameMessage CreateTypedTripleRequest(int first, int second, int third, int type)
        {
            return Build((PacketTypeC2S)type, "TypedTripleRequest", first, second, third);
        }

        public static GameMessage CreateTripleRequestB(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleRequestB, "TripleRequestB", first, second, third);
        }

        public static GameMessage CreateTripleRequestC(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleRequestC, "TripleRequestC", first, second, third);
        }

        public static GameMessage CreateTripleRequestD(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleRequestD, "TripleRequestD", first, second, third);
        }

        public static GameMessage CreateQuadRequest(int first, int second, int third, int fourth)
        {
            return Build(PacketTypeC2S.QuadRequest, "QuadRequest", first, second, third, fourth);
        }

        public static GameMessage CreateQuadOptionalRequest(int first, int second, int third, int fourth)
        {
            return Build(PacketTypeC2S.QuadOptionalRequest, "QuadOptionalRequest", first, second, third, fourth);
        }

        public static GameMessage CreatePairRequestG(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestG, "PairRequestG", first, second);
        }

        public static GameMessage CreatePairRequestH(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestH, "PairRequestH", first, second);
        }

        public static GameMessage CreateStateIdRequestL(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestL, "StateIdRequestL", stateId, id);
        }

        public static GameMessage CreateStateOnlyRequestF(int stateId)
        {
            return Build(PacketTypeC2S.StateOnlyRequestF, "StateOnlyRequestF", stateId);
        }

        public static GameMessage CreatePairRequestI(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestI, "PairRequestI", first, second);
        }

        public static GameMessage CreatePairRequestJ(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestJ, "PairRequestJ", first, second);
        }

        public static GameMessage CreateStateIdRequestM(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestM, "StateIdRequestM", stateId, id);
        }

        public static GameMessage CreateTripleRequestE(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleRequestE, "TripleRequestE", first, second, third);
        }

        public static GameMessage CreatePairRequestK(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestK, "PairRequestK", first, second);
        }

        public static GameMessage CreateBoolStateRequest(int stateId, int id, int value)
        {
            return Build(PacketTypeC2S.BoolStateRequest, "BoolStateRequest", stateId, id, value);
        }

        public static GameMessage CreatePartnerDisband(int stateId, int id)
        {
            return Build(PacketTypeC2S.PartnerDisband, "PartnerDisband", stateId, id);
        }

        public static GameMessage CreateStateIdRequestN(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestN, "StateIdRequestN", stateId, id);
        }

        public static GameMessage CreateStateIdRequestO(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestO, "StateIdRequestO", stateId, id);
        }

        public static GameMessage CreateStateOnlyRequestG(int stateId)
        {
            return Build(PacketTypeC2S.StateOnlyRequestG, "StateOnlyRequestG", stateId);
        }

        public static GameMessage CreateMembersRequest<T>(int stateId, List<T> members) where T : global::MessageBase
        {
            return Build(PacketTypeC2S.MembersRequest, "MembersRequest", stateId, members);
        }

        public static GameMessage CreatePairRequestL(int stateId, int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestL, "PairRequestL", stateId, first, second);
        }

        public static GameMessage CreateTripleStateRequest(int stateId, int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleStateRequest, "TripleStateRequest", stateId, first, second, third);
        }

        public static GameMessage CreateStateIdRequestP(int stateId, int id)
        {
            return Build(PacketTypeC2S.StateIdRequestP, "StateIdRequestP", stateId, id);
        }

        /// <summary>The body is the grid position message itself.</summary>
        public static GameMessage CreatePositionRequest(global::MessageBase position)
        {
            return new GameMessage((int)PacketTypeC2S.PositionRequest, position);
        }

        public static GameMessage CreatePositionRequestB(global::MessageBase position)
        {
            return new GameMessage((int)PacketTypeC2S.PositionRequestB, position);
        }

        public static GameMessage CreateIdRequestA(int id)
        {
            return Build(PacketTypeC2S.IdRequestA, "IdRequestA", id);
        }

        public static GameMessage CreateSevenFieldRequest(int first, int second, string text, int third, int fourth, int fifth, int sixth)
        {
            return Build(PacketTypeC2S.SevenFieldRequest, "SevenFieldRequest", first, second, text, third, fourth, fifth, sixth);
        }

        public static GameMessage CreateJobTypeRequest(global::xNetwork.JobType jobType, int id, string text)
        {
            return Build(PacketTypeC2S.JobTypeRequest, "JobTypeRequest", jobType, id, text);
        }

        public static GameMessage CreateIdRequestB(int id)
        {
            return Build(PacketTypeC2S.IdRequestB, "IdRequestB", id);
        }

        public static GameMessage CreateIdRequestC(int id)
        {
            return Build(PacketTypeC2S.IdRequestC, "IdRequestC", id);
        }

        /// <summary>Accept and reject are told apart by the packet type alone; the body is empty.</summary>
        public static GameMessage CreateBoolChoiceAccept()
        {
            return Build(PacketTypeC2S.BoolChoiceAccept, "BoolChoiceAccept");
        }

        public static GameMessage CreateBoolChoiceReject()
        {
            return Build(PacketTypeC2S.BoolChoiceReject, "BoolChoiceReject");
        }

        public static GameMessage CreateNoArgRequestB()
        {
            return Build(PacketTypeC2S.NoArgRequestB, "NoArgRequestB");
        }

        public static GameMessage CreateBoolFlagRequest(int id, int value, int flag)
        {
            return Build(PacketTypeC2S.BoolFlagRequest, "BoolFlagRequest", id, value, flag);
        }

        public static GameMessage CreateIdRequestD(int id)
        {
            return Build(PacketTypeC2S.IdRequestD, "IdRequestD", id);
        }

        public static GameMessage CreateIdRequestE(int id)
        {
            return Build(PacketTypeC2S.IdRequestE, "IdRequestE", id);
        }

        public static GameMessage CreateIdRequestF(int id)
        {
            return Build(PacketTypeC2S.IdRequestF, "IdRequestF", id);
        }

        public static GameMessage CreateIdRequestG(int id)
        {
            return Build(PacketTypeC2S.IdRequestG, "IdRequestG", id);
        }

        public static GameMessage CreateSceneListRequest(List<int> sceneId, int first, int second, int third)
        {
            return Build(PacketTypeC2S.SceneListRequest, "SceneListRequest", sceneId, first, second, third);
        }

        public static GameMessage CreateIdRequestH(int id)
        {
            return Build(PacketTypeC2S.IdRequestH, "IdRequestH", id);
        }

        public static GameMessage CreateNoArgRequestC()
        {
            return Build(PacketTypeC2S.NoArgRequestC, "NoArgRequestC");
        }

        public static GameMessage CreateIdRequestI(int id)
        {
            return Build(PacketTypeC2S.IdRequestI, "IdRequestI", id);
        }

        public static GameMessage CreateIdRequestJ(int id)
        {
            return Build(PacketTypeC2S.IdRequestJ, "IdRequestJ", id);
        }

        public static GameMessage CreateIdRequestK(int id)
        {
            return Build(PacketTypeC2S.IdRequestK, "IdRequestK", id);
        }

        public static GameMessage CreateNoArgRequestD()
        {
            return Build(PacketTypeC2S.NoArgRequestD, "NoArgRequestD");
        }

        public static GameMessage CreateNoArgRequestE()
        {
            return Build(PacketTypeC2S.NoArgRequestE, "NoArgRequestE");
        }

        public static GameMessage CreatePairRequestM(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestM, "PairRequestM", first, second);
        }

        public static GameMessage CreatePairRequestN(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestN, "PairRequestN", first, second);
        }

        public static GameMessage CreateIdRequestL(int id)
        {
            return Build(PacketTypeC2S.IdRequestL, "IdRequestL", id);
        }

        public static GameMessage CreatePairRequestO(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestO, "PairRequestO", first, second);
        }

        public static GameMessage CreateStringRequestC(string text)
        {
            return Build(PacketTypeC2S.StringRequestC, "StringRequestC", text);
        }

        public static GameMessage CreateArmyInfoRequest(int questTag, global::App.Messages.ArmyInfo.ArmyInfo2.ArmyInfoType type, int id)
        {
            return Build(PacketTypeC2S.ArmyInfoRequest, "ArmyInfoRequest", questTag, type, id);
        }

        public static GameMessage CreateIdRequestM(int id)
        {
            return Build(PacketTypeC2S.IdRequestM, "IdRequestM", id);
        }

        public static GameMessage CreateIdRequestN(int id)
        {
            return Build(PacketTypeC2S.IdRequestN, "IdRequestN", id);
        }

        public static GameMessage CreatePairRequestP(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestP, "PairRequestP", first, second);
        }

        public static GameMessage CreateIdRequestO(int id)
        {
            return Build(PacketTypeC2S.IdRequestO, "IdRequestO", id);
        }

        public static GameMessage CreateNoArgRequestF()
        {
            return Build(PacketTypeC2S.NoArgRequestF, "NoArgRequestF");
        }

        public static GameMessage CreatePairRequestQ(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestQ, "PairRequestQ", first, second);
        }

        public static GameMessage CreateTripleRequestF(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleRequestF, "TripleRequestF", first, second, third);
        }

        public static GameMessage CreateIdRequestP(int id)
        {
            return Build(PacketTypeC2S.IdRequestP, "IdRequestP", id);
        }

        public static GameMessage CreateTripleRequestG(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleRequestG, "TripleRequestG", first, second, third);
        }

        public static GameMessage CreateNoArgRequestG()
        {
            return Build(PacketTypeC2S.NoArgRequestG, "NoArgRequestG");
        }

        public static GameMessage CreateTwoStringRequest(string receiver, string title, string content)
        {
            return Build(PacketTypeC2S.TwoStringRequest, "TwoStringRequest", receiver, title, content);
        }

        public static GameMessage CreateNoArgRequestH()
        {
            return Build(PacketTypeC2S.NoArgRequestH, "NoArgRequestH");
        }

        public static GameMessage CreateIdRequestQ(int id)
        {
            return Build(PacketTypeC2S.IdRequestQ, "IdRequestQ", id);
        }

        public static GameMessage CreateNoArgRequestI()
        {
            return Build(PacketTypeC2S.NoArgRequestI, "NoArgRequestI");
        }

        public static GameMessage CreateRankListRequest(global::xNetwork.RankListType rankType)
        {
            return Build(PacketTypeC2S.RankListRequest, "RankListRequest", rankType);
        }

        public static GameMessage CreatePairRequestR(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestR, "PairRequestR", first, second);
        }

        public static GameMessage CreateNoArgRequestJ()
        {
            return Build(PacketTypeC2S.NoArgRequestJ, "NoArgRequestJ");
        }

        public static GameMessage CreateNoArgRequestK()
        {
            return Build(PacketTypeC2S.NoArgRequestK, "NoArgRequestK");
        }

        public static GameMessage CreateNoArgRequestL()
        {
            return Build(PacketTypeC2S.NoArgRequestL, "NoArgRequestL");
        }

        public static GameMessage CreateNoArgRequestM()
        {
            return Build(PacketTypeC2S.NoArgRequestM, "NoArgRequestM");
        }

        public static GameMessage CreateNoArgRequestN()
        {
            return Build(PacketTypeC2S.NoArgRequestN, "NoArgRequestN");
        }

        public static GameMessage CreateIdRequestR(int id)
        {
            return Build(PacketTypeC2S.IdRequestR, "IdRequestR", id);
        }

        public static GameMessage CreateIdRequestS(int id)
        {
            return Build(PacketTypeC2S.IdRequestS, "IdRequestS", id);
        }

        public static GameMessage CreateIdRequestT(int id)
        {
            return Build(PacketTypeC2S.IdRequestT, "IdRequestT", id);
        }

        public static GameMessage CreateIdRequestU(int id)
        {
            return Build(PacketTypeC2S.IdRequestU, "IdRequestU", id);
        }

        public static GameMessage CreateIdRequestV(int id)
        {
            return Build(PacketTypeC2S.IdRequestV, "IdRequestV", id);
        }

        public static GameMessage CreateNoArgRequestO()
        {
            return Build(PacketTypeC2S.NoArgRequestO, "NoArgRequestO");
        }

        public static GameMessage CreateNoArgRequestP()
        {
            return Build(PacketTypeC2S.NoArgRequestP, "NoArgRequestP");
        }

        public static GameMessage CreateNoArgRequestQ()
        {
            return Build(PacketTypeC2S.NoArgRequestQ, "NoArgRequestQ");
        }

        public static GameMessage CreateNoArgRequestR()
        {
            return Build(PacketTypeC2S.NoArgRequestR, "NoArgRequestR");
        }

        public static GameMessage CreateIdRequestW(int id)
        {
            return Build(PacketTypeC2S.IdRequestW, "IdRequestW", id);
        }

        public static GameMessage CreateNoArgRequestS()
        {
            return Build(PacketTypeC2S.NoArgRequestS, "NoArgRequestS");
        }

        public static GameMessage CreateIdRequestX(int id)
        {
            return Build(PacketTypeC2S.IdRequestX, "IdRequestX", id);
        }

        public static GameMessage CreateIdRequestY(int id)
        {
            return Build(PacketTypeC2S.IdRequestY, "IdRequestY", id);
        }

        public static GameMessage CreateIdRequestZ(int id)
        {
            return Build(PacketTypeC2S.IdRequestZ, "IdRequestZ", id);
        }

        public static GameMessage CreateIdRequestAA(int id)
        {
            return Build(PacketTypeC2S.IdRequestAA, "IdRequestAA", id);
        }

        public static GameMessage CreateIdRequestAB(int id)
        {
            return Build(PacketTypeC2S.IdRequestAB, "IdRequestAB", id);
        }

        public static GameMessage CreateNoArgRequestT()
        {
            return Build(PacketTypeC2S.NoArgRequestT, "NoArgRequestT");
        }

        public static GameMessage CreateIdRequestAC(int id)
        {
            return Build(PacketTypeC2S.IdRequestAC, "IdRequestAC", id);
        }

        public static GameMessage CreateNoArgRequestU()
        {
            return Build(PacketTypeC2S.NoArgRequestU, "NoArgRequestU");
        }

        public static GameMessage CreateNoArgRequestV()
        {
            return Build(PacketTypeC2S.NoArgRequestV, "NoArgRequestV");
        }

        public static GameMessage CreatePairRequestS(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestS, "PairRequestS", first, second);
        }

        public static GameMessage CreateIdRequestAD(int id)
        {
            return Build(PacketTypeC2S.IdRequestAD, "IdRequestAD", id);
        }

        public static GameMessage CreateTripleRequestH(int first, int second, int third)
        {
            return Build(PacketTypeC2S.TripleRequestH, "TripleRequestH", first, second, third);
        }

        public static GameMessage CreatePairRequestT(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestT, "PairRequestT", first, second);
        }

        public static GameMessage CreateNoArgRequestW()
        {
            return Build(PacketTypeC2S.NoArgRequestW, "NoArgRequestW");
        }

        public static GameMessage CreateNoArgRequestX()
        {
            return Build(PacketTypeC2S.NoArgRequestX, "NoArgRequestX");
        }

        public static GameMessage CreateIdRequestAE(int id)
        {
            return Build(PacketTypeC2S.IdRequestAE, "IdRequestAE", id);
        }

        public static GameMessage CreateNoArgRequestY()
        {
            return Build(PacketTypeC2S.NoArgRequestY, "NoArgRequestY");
        }

        public static GameMessage CreateIdRequestAF(int id)
        {
            return Build(PacketTypeC2S.IdRequestAF, "IdRequestAF", id);
        }

        public static GameMessage CreateEventsRequest<T>(int first, int second, int third, int fourth, List<T> events) where T : global::MessageBase
        {
            return Build(PacketTypeC2S.EventsRequest, "EventsRequest", first, second, third, fourth, events);
        }

        public static GameMessage CreateNoArgRequestZ()
        {
            return Build(PacketTypeC2S.NoArgRequestZ, "NoArgRequestZ");
        }

        public static GameMessage CreateNoArgRequestAA()
        {
            return Build(PacketTypeC2S.NoArgRequestAA, "NoArgRequestAA");
        }

        public static GameMessage CreateOptionalPairRequest(int id, int value)
        {
            return Build(PacketTypeC2S.OptionalPairRequest, "OptionalPairRequest", id, value);
        }

        public static GameMessage CreateNoArgRequestAB()
        {
            return Build(PacketTypeC2S.NoArgRequestAB, "NoArgRequestAB");
        }

        public static GameMessage CreateNoArgRequestAC()
        {
            return Build(PacketTypeC2S.NoArgRequestAC, "NoArgRequestAC");
        }

        public static GameMessage CreateBoolBoolIntRequest(bool isContinue, bool agreed, int id)
        {
            return Build(PacketTypeC2S.BoolBoolIntRequest, "BoolBoolIntRequest", isContinue, agreed, id);
        }

        public static GameMessage CreateNoArgRequestAD()
        {
            return Build(PacketTypeC2S.NoArgRequestAD, "NoArgRequestAD");
        }

        public static GameMessage CreatePairRequestU(int first, int second)
        {
            return Build(PacketTypeC2S.PairRequestU, "PairRequestU", first, second);
        }

        public static GameMessage CreateNoArgRequestAE()
        {
            return Build(PacketTypeC2S.NoArgRequestAE, "NoArgRequestAE");
        }

        public static GameMessage CreateFriendsRequest(List<string> friendsId)
        {
            return Build(PacketTypeC2S.FriendsRequest, "FriendsRequest", friendsId);
        }

        public static GameMessage CreateStringRequestD(string text)
        {
            return Build(PacketTypeC2S.StringRequestD, "StringRequestD", text);
        }

        public static GameMessage CreateSnsRequest(int shareId, global::Messages.Activity.SnsActivityMessage.SnsType platform)
        {
            return Build(PacketTypeC2S.SnsRequest, "SnsRequest", shareId, platform);
        }

        public static GameMessage CreateGetOperateReward(int opId)
        {
            return Build(PacketTypeC2S.GetOperateReward, "GetOperateReward", opId);
        }

        public static GameMessage CreateNoArgRequestAF()
        {
            return Build(PacketTypeC2S.NoArgRequestAF, "NoArgRequestAF");
        }

        public static GameMessage CreateNoArgRequestAG()
        {
            return Build(PacketTypeC2S.NoArgRequestAG, "NoArgRequestAG");
        }

        public static GameMessage CreateIdRequestAG(int id)
        {
            return Build(PacketTypeC2S.IdRequestAG, "IdRequestAG", id);
        }

        public static GameMessage CreateNoArgRequestAH()
        {
            return Build(PacketTypeC2S.NoArgRequestAH, "NoArgRequestAH");
        }

        public static GameMessage CreateNoArgRequestAI()
        {
            return Build(PacketTypeC2S.NoArgRequestAI, "NoArgRequestAI");
        }

        private static GameMessage Build(PacketTypeC2S type, string name, params object[] fields)
        {
            return new GameMessage((int)type, new Request(name, fields));
        }

        /// <summary>
        /// Writes a message through its own writer, the public (BinaryWriter) method each message
        /// class declares (Serialize, WriteTo, ...).
        /// </summary>
        private static void WriteMessage(BinaryWriter writer, global::MessageBase message)
        {
            foreach (MethodInfo method in message.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                ParameterInfo[] ps = method.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType == typeof(BinaryWriter) && method.ReturnType == typeof(void))
                {
                    method.Invoke(message, new object[] { writer });
                    return;
                }
            }
            throw new InvalidOperationException(message.GetType().FullName + " has no (BinaryWriter) writer");
        }

        /// <summary>
        /// The body of a request: its arguments as fields 1, 2, 3... Ints, enums and bools are
        /// varints, strings are length-prefixed UTF-8, messages are length-prefixed submessages and
        /// a list repeats its field once per element.
        /// </summary>
        private sealed class Request
        {
            private readonly string name;
            private readonly object[] fields;

            public Request(string name, object[] fields)
            {
                this.name = name;
                this.fields = fields;
            }

            public void WriteTo(BinaryWriter writer)
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    IList list = fields[i] as IList;
                    if (list != null)
                    {
                        foreach (object item in list)
                        {
                            WriteField(writer, i + 1, item);
                        }
                    }
                    else
                    {
                        WriteField(writer, i + 1, fields[i]);
                    }
                }
            }

            private static void WriteField(BinaryWriter writer, int number, object value)
            {
                if (value == null)
                {
                    return;
                }
                if (value is string)
                {
                    Encoding.WireFormat.WriteVarint32(writer, (number << 3) | 2);
                    Encoding.WireFormat.WriteString(writer, (string)value);
                }
                else if (value is global::MessageBase)
                {
                    MemoryStream inner = new MemoryStream();
                    BinaryWriter innerWriter = new BinaryWriter(inner);
                    WriteMessage(innerWriter, (global::MessageBase)value);
                    innerWriter.Flush();
                    Encoding.WireFormat.WriteVarint32(writer, (number << 3) | 2);
                    Encoding.WireFormat.WriteBytes(writer, inner.ToArray());
                }
                else if (value is bool)
                {
                    Encoding.WireFormat.WriteVarint32(writer, number << 3);
                    Encoding.WireFormat.WriteBool(writer, (bool)value);
                }
                else
                {
                    Encoding.WireFormat.WriteVarint32(writer, number << 3);
                    Encoding.WireFormat.WriteVarint32(writer, Convert.ToInt32(value));
                }
            }

            public override string ToString()
            {
                StringBuilder text = new StringBuilder(name);
                text.Append('(');
                for (int i = 0; i < fields.Length; i++)
                {
                    if (i > 0)
                    {
                        text.Append(", ");
                    }
                    text.Append(fields[i]);
                }
                return text.Append(')').ToString();
            }
        }
    }
}
