/*
 * Defines the string keys that name events, mostly written category:event, such as system:reset,
 * which GameGlobals.ResetSystem broadcasts with no payload. A few keys are const; the rest are
 * public static fields, and the later sections add alias fields that copy an earlier key's value,
 * so several names can stand for one event. A key is only its text: two fields with equal text are
 * one event, and two different texts are two events however alike their names.
 */
namespace Messages
{
	/// <summary>
	/// 消息键值对
	/// </summary>
	public static class MessageKeys
	{
        /// <summary>
        /// These keys are const, fixed at compile time: they can serve as case labels in a switch,
        /// and their text is built into each caller, whereas the static fields below are read when
        /// used and could be changed at run time.
        /// </summary>
        public const string SkillChange = "skill:change";
        public const string EquipEnhanceChange = "equip:enhanceChange";
        public const string EquipEnchantChange = "equip:enchantChange";
        public const string UpdateMountsInfo = "updatemounts:info";
        public const string PartnerFormation = "partner:formation";
        public const string ActivityInfo = "activity:info";
        public const string TalismanInfo = "talisman:info";
        public const string TalismanGet = "talisman:get";
        public const string TalismanChange = "talisman:change";
        public const string TalentInfo = "talent:info";
        public const string GetRewardBtnLock = "getReward:btnLock";
        public const string AnimalEpChange = "animal:epchange";

        /// <summary>
        /// From here most keys are static fields, set once in declaration order when the class is
        /// first used; a later reassignment changes the key for later readers but not for aliases
        /// below that already copied the old value. TestMessage is plain TEST, with no category
        /// prefix.
        /// </summary>
        public static string TestMessage = "TEST";
        public static string SceneStartLoad = "scene:start_load";
        public static string SceneLoaded = "scene:loaded";

        //loading 管理
        public static string LoadingEnd = "loading:end";
        /// <summary>
        /// LoadingEndBlack only shares the loading: prefix with LoadingEnd; any exact match on the
        /// text treats them as two events.
        /// </summary>
        public static string LoadingEndBlack = "loading:end_black";

        ///=============CG=====================
        //开始接受这个CG任务
        public static string ContractAccept = "contract:accept";

        //actor 管理
        public static string ActorCreate = "actor:create";
        public static string ActorDestroy = "actor:destroy";
        public static string ActorDamage = "actor:damage";
        public static string ActorDie = "actor:die";
        public static string ActorReactor = "actor:reactor";

        //battleactor
        public static string BattleActorReady = "battleactor:ready";

        // mainplayer.
        public static string MainPlayerMoved = "mainplayer:moved";
        public static string MainPlayerVitChanged = "mainplayer:vit_changed";

        //首充
        public static string FirstRecharge = "firstRecharge";

        //input
        public static string InputClickScene = "input:click_scene";

        // battle.
        public static string BattleInit = "battle:init";
        /// <summary>
        /// The PvP start key near the end of the class also begins with battle: but is its own
        /// string, so none of these battle handlers hears it.
        /// </summary>
        public static string BattleHit = "battle:hit";
        public static string BattleBuff = "battle:buff";
        public static string BattleStart = "battle:start";
        public static string BattleBlackInit = "battle:black_init";
        public static string BattlePreBlackQuit = "battle:pre_black_quit";
        public static string BattleBlackQuit = "battle:black_quit";
        public static string BattleEnd = "battle:end";
        public static string BattleRoundChanged = "battle:round_changed";
        public static string BattleWaitBattle = "battle:wait_battle";
        public static string BattlePlayerTriggerSkill = "battle:player_trigger_skill";
        public static string BattleDoPlayerTriggerSkill = "battle:do_player_trigger_skill";
        public static string BattlePveStart = "battle:pve_start";
        public static string BattlePveEnd = "battle:pve_end";
        public static string BattleReward = "battle:reward";
        public static string BattleActorReplace = "battle:actor_replace";
        public static string BattleEndTransitionFinish = "battle:end_transition_finish";
        public static string BattlePreActorSkill = "battle:pre_actor_skill";
        public static string BattlePostActorSkill = "battle:post_actor_skill";
        public static string BattleCurrentIndexChanged = "battle:current_index_changed";
        public static string BattleFail = "battle:fail";

        //gui消息
        public static string GuiCloseAllWindow = "gui:close_all_window";
        public static string GuiLockChanged = "gui:lock_changed";

        //net.
        public static string NetDisconnect = "net:disconnect";
        /// <summary>
        /// NetRealDisconnect is a separate event from NetDisconnect; a handler for net:disconnect
        /// does not hear net:real_disconnect.
        /// </summary>
        public static string NetRealDisconnect = "net:real_disconnect";
        public static string NetLoginReturn = "net:login_return";
        public static string NetLoginEnd = "net:login_end";
        public static string NetTimeIndex = "net:time_index";
        public static string NetCommPairChanged = "net:comm_pair_changed";
        public static string NetMailInfo = "net:mail_info";
        public static string NetSystemMessage = "net:system_message";

        //system.
        public static string SystemReset = "system:reset";

        //副本
        public static string DungeonInstanceInfo = "dungeon:instance_info";
        public static string DungeonMonsterInfo = "dungeon:monster_info";
        public static string DungeonAddBuff = "dungeon:add_buff";
        /// <summary>
        /// EnterScene sits with the dungeon keys, but its text starts with enter:, so its prefix
        /// does not mark it as a dungeon key.
        /// </summary>
        public static string EnterScene = "enter:scene";

        public static string DungeonBattleReward = "dungeon:battle_reward";//副本战斗结束声望（以及个人） 
        public static string DungeonReward = "dungeon:reward";   //副本结算

        public static string DungeonQuestion = "dungeon:question";

        //任务
        public static string QuestList = "quest:list";

        //隐藏按钮
        public static string HideButton = "hide:button";

        //商店
        public static string ShopInfo = "shop:info";
        //时间兑矿
        public static string DepositPayOk = "deposit:pay_ok";

        public static string ResourceChange = "resource:change";

        public static string FindPath = "find:path";

        //异灵改变
        public static string AnimalChange = "animal:change";
        //异灵升级.
        public static string AnimalLvup = "animal:lvup";

        //关闭npc对话窗口
        public static string CloseNpcTalkWindow = "close:npctalkwindow";

        //更新任务列表
        public static string UpdateQuestList = "update:questlist";

        //ai叫人.
        public static string AiCallFriends = "ai:callfriends";

        //在左侧端 显示伙伴战斗力。
        public static string PartnerUpdate = "partner:update";


        //装备变化
        public static string EquipChange = "equip:change";

        //元宝扩充背包
        public static string RmbExtend = "rmb:extend";

        //更新坐骑列表
        public static string UpdateMounts = "update:mounts";

        //人物坐骑升级
        public static string UpdateMountsExp = "updatemounts:exp";

        /// <summary>
        /// A const among static fields, so unlike its neighbours it is fixed at compile time; its
        /// gui: prefix matches GuiCloseAllWindow and GuiLockChanged.
        /// </summary>
        public const string TalentAddBtnUnlockGui = "gui:talentAddBtnUnlock";

        //渲染坐骑形象
        public static string RenderMount = "render:mount";


        //升级提示界面
        public static string LessonDockOpen = "lesson:dockopen";

        //players.
        public static string FighterInfo = "fighter:info";

        // unlock.
        public static string UnlockUpdate = "unlock:update";
        public static string UnlockAllUpdate = "unlock:allupdate";

        //put_info.角色信息
        public static string LoginCharInfo = "login:charinfo";

        //vip
        public static string VipFirstCharge = "vip:firstcharge";

        //组队
        public static string FormationSelect = "formation:select";
        public static string FormationClear = "formation:clear";
        public static string FormationClearList = "formation:clearlist";

        //窗口消息.
        public static string WindowOpen = "window:open";
        public static string WindowClose = "window:close";

        //notice。
        public static string ErrorUpdate = "error:update";

        //仙灵信息;
        public static string ImmortalInfo = "immortal:info";
        public static string ChooseImmortalInfo = "chooseImmortal:info";
        public static string ChooseImmortalChange = "chooseImmortal:change";
        public static string ImmortalChange = "immortal:change";
        //修仙信息
        public static string CultureInfo = "culture:info";
        //礼包码
        public static string GamList = "gamList:info";

        //离线聊天
        public static string OfflineChatNew = "offlineChat:info";
        public static string ChatInfo = "chat:info";
        public static string ChatNew = "new:chat";
        public static string GamListChange = "gamList:change";

        //五转推荐好友更新时，刷新（刷新请求条件：社交=》推荐好友，拒绝请求时）
        public static string RecommendFriend = "recommend:friend";
        /// <summary>
        /// RecommendRefresh further down copies refreshRecommend:friend from here, so the two names
        /// are one event.
        /// </summary>
        public static string RefreshRecommendFriend = "refreshRecommend:friend";

        //战队协助请求
        public static string HelperInfo = "helper:info";
        /// <summary>
        /// HelperChange is reached by three names: this one, AssistantChange and
        /// AssistantStatusChanged.
        /// </summary>
        public static string HelperChange = "helper:change";
        public static string HelperDone = "helper:done";

        //跨服聊天屏蔽功能
        public static string ChatTipInfo = "chatTip:info";

        //自动战斗副本进度相关
        public static string AutoBattleInstanceInfo = "autoBattleInstance:info";
        /// <summary>
        /// These four autoBattle keys are copied below as the DungeonSweep names;
        /// AutoBattleCanelInfo becomes DungeonSweepStopped.
        /// </summary>
        public static string AutoBattleStartInfo = "autoBattleStart:info";
        public static string AutoBattleCanelInfo = "autoBattleCanel:info";
        public static string AutoBattleFinishInfo = "autoBattleFinish:info";

        //英雄挑战副本
        public static string HeroDungeonInfo = "herodungeon:info";
        public static string HeroInstanceRewardInfo = "heroinstancereward:info";

        public static string ArmylistInfo = "armylist:info";
        public static string ArmybaseInfo = "armybase:info";
        public static string ArmyapplicationplayerInfo = "armyapplicationplayer:info";
        public static string ArmyapplicationInfo = "armyapplication:info";
        public static string ArmymemberlistInfo = "armymemberlist:info";
        public static string ArmyplayerInfo = "armypalyer:info";
        public static string ArmyDataupdataInfo = "armydataupdata:info";
        /// <summary>
        /// AemyTechInfo and AemyTechChange hold different text, so a handler for one does not run
        /// for the other.
        /// </summary>
        public static string AemyTechInfo = "armytech:info";
        public static string AemyTechChange = "armytech:change";
        /// <summary>
        /// Unlike the army keys above, this text has no colon separating a category from an event.
        /// </summary>
        public static string ArmyCreate = "armycreate";

        /// <summary>
        /// Social:info and Friend:info start with capitals; ordinary string comparison is
        /// case-sensitive, so social:info would be a different key.
        /// </summary>
        public static string SocialInfo = "Social:info";
        public static string FriendInfo = "Friend:info";

        public static string SendFriendInfo = "SendFriend:info";

        /// <summary>
        /// 战队远征开启
        /// </summary>
        public static string ArmyBoxDestroy = "box:destroy";

        //==vip付费显示信息==
        //vip弹出窗口
        public static string VIPPayInfo = "vip:pay";
        public static string TopUpInfo = "top:up";
        //==========排行榜======================
        public static string OtherAllFight = "other:allfightinfo";
        public static string RegistInfo = "regist:info";
        public static string RankInfo = "rank:info";
        //===========世界BOSS===================
        public static string WorldBossChange = "worldboss:change";
        public static string WorldBossPlayerInfo = "worldbossplayer:info";
        public static string WorlBossHpChange = "worldboss:hpchange";
        public static string WorldBossRankChange = "worldboss:rankchange";
        public static string WorldBossEnd = "worldboss:WorldBossEnd";
        //========PVP========================
        public static string ArenaInfo = "arena:info";                             //更新对战信息
        public static string ArenaRecordInfo = "arenaRecord:info";                 //更新战报信息
        public static string ArenaRankInfo = "arenaRank:info";                     //更新排行榜信息
        public static string ArenaFirstBattleInfo = "arenalFirstBattle:info";     //更新第一次挑战后对战信息    UI提示
        public static string PvPBattleRecordInfo = "pvPBattleRecord:info";         //每次对战后更新战报信息      UI提示

        public static string ActivityCoolInfo = "activityCool:info";
        //==============英灵交易======================
        public static string REFINE_SOUL_INFO = "refineSoul:info";
        //==========悬赏=============================
        public static string Servant_Info = "servant:info";
        public static string REFINE_SOUL_SHUFFLE_INFO = "refineSoulShuffle:info";
        public static string FriendServantInfo = "frinendServant:info";
        public static string RefineSoulRecordInfo = "refineSoulRecord:info";
        //==========邮件存档信息===========================
        public static string MailReward_Info = "mailReward_Info";

        //=========战斗相关=========
        public static string BATTLE_RECORD = "battleRecord";
        //=========装备相关=========
        public static string EquipInfo = "equip:info";

        //====军团战=========
        public static string ArmyBattle_world = "armybattle:world";
        /// <summary>
        /// ArmyBattle_world, ArmyBattle_queue and ArmyBaTTLE_Buff are copied further down as
        /// ArmyBattleState, ArmyBattleInterval and ArmyBattleUseCount.
        /// </summary>
        public static string ArmyBattle_queue = "armybattle:queue";
        public static string ArmyBattleRealtime = "armybattle:realtime";
        public static string ArmyBattleTeamData = "armybattle:teamdata";
        public static string ArmyBaTTLE_Buff = "armybattle:buff";

        public static string MainUpdateEffect = "main:updateeffect";

        //资源调整
        public static string RewardCountChangeUpdate = "rewardCountChange:update";
        /// <summary>
        /// AssistantCountChanged below, one letter longer, holds this same text, so either name
        /// subscribes to one event.
        /// </summary>
        public static string AssistantCountChange = "assistantCountChange:update";
        /// <summary>
        /// MainUiShown below copies main:loadingend, a different key from LoadingEnd's loading:end.
        /// </summary>
        public static string MainLoadingEnd = "main:loadingend";
        //资源调整end

        //==========成长试练===========
        public static string GrowingBossInfo = "growingBoss:info";
        //==========战斗力信息=========
        public static string CombatUpdate = "combat:update";

        //==========有装限时=======
        public static string TenCutBuffInfo = "tenCutBuff:info";
        public static string TenCutRecordInfo = "tenCutRecord;info";
        public static string TenCutOppInfo = "tenCutOpp:info";
        public static string TenCutBattle = "tenCut:battle";

        //==========战斗力详细信息==========
        public static string CombatInfo = "combat:info";
        //==========升级相关通知============
        public static string PlayerLvup = "player:lvup";
        //===========副本进入次数变化，发送消息到ui的InstanceUI=========
        public static string InstanceEnterNum = "instance:enternum";
        //=============cg处理的相关===============
        public static string CutsceneStart = "cutscene:start";
        public static string CutSceneEnd = "cutscene:end";
        //==============差价战===============
        public static string RushInfo = "rush:info";
        /// <summary>
        /// RushPlayerLoaded, RushRankLoaded and RushRewardLoaded below copy RushInfo, RushRankInfo
        /// and RushRewardInfo; the Change and Update keys have no alias.
        /// </summary>
        public static string RushChange = "rush:change";
        public static string RushRankInfo = "rushRank:info";
        public static string RushRankUpdate = "rushRank:update";
        public static string RushRewardInfo = "rushReward:info";
        public static string RushRewardUpdate = "rushReward:update";
        //==============拍卖行=====================
        public static string AuctionInfo = "Auction:info";
        //==============神秘商人所处探险地
        public static string MisteriosoExploreInfo = "misteriosoExplore:info";
        //==============神秘商人所处探险地ID
        public static string MisteriosoExploreIdInfo = "misteriosoExploreID:info";
        //==================酒馆==================
        public static string PubInfo = "Pub:info";

        //==================押宝=======================
        public static string IslandPlayer = "island:player";
        /// <summary>
        /// IslandBattleInfo and IslandInspire below copy IslandPlayer and IslandBuffChange;
        /// IslandRewardInfo copies IslandReward from the unpaired keys.
        /// </summary>
        public static string IslandIslandInfo = "island:islandinfo";
        public static string IslandRecord = "island:record";
        public static string IslandRank = "island:rank";
        public static string IslandBuffChange = "island:buffchange";

        //==================神签==========================
        public static string DrawInfo = "draw:info";

        //==================战队活动=========================
        public static string ArmyEventsInfo = "armyEvents:info";

        //heroEnter
        public static string HeroEnter = "heroEnter";

        //===================运营活动======================
        public static string OperateInfo = "OperateInfo";
        public static string OperateMonthInfo = "OperateMonthInfo";
        public static string OperateClickInfo = "OperateClickInfo";
        public static string WelcomeInfo = "WelcomeInfo";
        //===================成就系统=====================
        public static string AchievementInfo = "AchievementInfo";
        /// <summary>
        /// Once the aliases below are set, three names carry this text: AchievementUpdata,
        /// AssistantAllChange and RankingRefreshed, so an achievement update reaches handlers
        /// registered under either alias.
        /// </summary>
        public static string AchievementUpdata = "AchievementUpdata";
        //==================跨天触发==================================
        public static string TimeTriggerPassDay = "TimeTrigger:passday";
        //==================其他==================================
        public static string AutoBatttlePoint = "AutoBattlePoint";
        /// <summary>
        /// abbm and abbn copy VIPPayInfo and TopUpInfo, and VipLevelChange and VipExpChange later
        /// copy abbm and abbn, so vip:pay reaches VipLevelChange in two steps. Each copy reads its
        /// source's value during type initialization, which works only because the source is
        /// declared above; a copy moved above its source would read null.
        /// </summary>
        public static string abbm = VIPPayInfo;
        public static string abbn = TopUpInfo;
        // The army battle view model names three of these keys by what its handlers refresh:
        // the queue text, the occupant's earnings (stronghold list) and the bonus text (buffs).
        public static string ArmyBattleInterval = ArmyBattle_queue;
        public static string ArmyBattleState = ArmyBattle_world;
        public static string ArmyBattleUseCount = ArmyBaTTLE_Buff;

        // Keys with no twin above; their values are chosen, distinct from every other key.
        public static string ArmyRewardInfo = "armyreward:info";
        /// <summary>
        /// ArmyRewardLoaded, GetPvpRewardEvent and IslandRewardInfo further down copy three of
        /// these unpaired keys.
        /// </summary>
        public static string PvpBattleStart = "battle:pvp_start";
        public static string IslandReward = "island:reward";
        public static string BattleSkillInfo = "battle:skill_info";
        public static string ArmyQuit = "army:quit";
        public static string ClearTime = "friend:clear_time";
        public static string TimePractiseChange = "equip:time_practise";

        // Readable names of the same events.
        // A refused request comes back as an error code with its request type (RangeRecord).
        public static string ErrorCode = ErrorUpdate;
        /// <summary>
        /// ErrorCode through ArmyCreateFailed, and BuyResult further down, all copy error:update,
        /// so nine names, ErrorUpdate included, mean one event. A handler under any of them
        /// receives every error notice, whichever request failed, and must compare the request type
        /// in the notice with its own.
        /// </summary>
        public static string ErrorCodeNotice = ErrorUpdate;
        public static string BattleCheckError = ErrorUpdate;
        public static string ShareRequest = ErrorUpdate;
        public static string LoginOut = ErrorUpdate;
        public static string CreateRoleFailed = ErrorUpdate;
        public static string ArmyCreateFailed = ErrorUpdate;
        /// <summary>
        /// ArmyInfo and ArmyInfoUpdated are different events, armylist:info and armybase:info,
        /// despite the similar names.
        /// </summary>
        public static string ArmyInfo = ArmylistInfo;
        public static string ArmyInfoUpdated = ArmybaseInfo;
        public static string ArmyMembersLoaded = ArmymemberlistInfo;
        public static string ArmyRewardLoaded = ArmyRewardInfo;
        /// <summary>
        /// AssistantRefresh copies helper:info, not helper:change, so a refresh handler does not
        /// hear status changes.
        /// </summary>
        public static string AssistantRefresh = HelperInfo;
        public static string AssistantChange = HelperChange;
        public static string AssistantStatusChanged = HelperChange;
        public static string AssistantAllChange = AchievementUpdata;
        public static string RankingRefreshed = AchievementUpdata;
        public static string AssistantCountChanged = AssistantCountChange;
        /// <summary>
        /// AttributeUpdate is culture:info, so attribute listeners receive the same broadcast as
        /// CultureInfo listeners.
        /// </summary>
        public static string AttributeUpdate = CultureInfo;
        public static string BuffChanged = DungeonAddBuff;
        public static string BuyResult = ErrorUpdate;
        /// <summary>
        /// DailyReset holds the same text as TimeTriggerPassDay, capital T included.
        /// </summary>
        public static string DailyReset = TimeTriggerPassDay;
        public static string DungeonSweepRefresh = AutoBattleInstanceInfo;
        public static string DungeonSweepStarted = AutoBattleStartInfo;
        public static string DungeonSweepStopped = AutoBattleCanelInfo;
        public static string DungeonSweepCountChanged = AutoBattleFinishInfo;
        /// <summary>
        /// FriendsRefresh is the same event as GamListChange, and RecommendRefresh the same as
        /// RefreshRecommendFriend.
        /// </summary>
        public static string FriendsRefresh = GamListChange;
        public static string RecommendRefresh = RefreshRecommendFriend;
        public static string WhisperReceived = ChatTipInfo;
        // The arena panel reads the result of a PvP battle from the event that starts it.
        public static string GetPvpRewardEvent = PvpBattleStart;
        public static string IslandBattleInfo = IslandPlayer;
        public static string IslandInspire = IslandBuffChange;
        public static string IslandRewardInfo = IslandReward;
        /// <summary>
        /// MainUiShown, PartnerInfo and ScheduleUpdate reuse main:loadingend, other:allfightinfo
        /// and mailReward_Info, keys declared far above under other headings.
        /// </summary>
        public static string MainUiShown = MainLoadingEnd;
        public static string PartnerInfo = OtherAllFight;
        public static string RushPlayerLoaded = RushInfo;
        public static string RushRankLoaded = RushRankInfo;
        public static string RushRewardLoaded = RushRewardInfo;
        public static string ScheduleUpdate = MailReward_Info;
        /// <summary>
        /// VipExpChange and VipLevelChange copy abbn and abbm, not TopUpInfo and VIPPayInfo
        /// directly; the texts are the same either way. VipRechargeNotice copies deposit:pay_ok.
        /// </summary>
        public static string VipExpChange = abbn;
        public static string VipLevelChange = abbm;
        public static string VipRechargeNotice = DepositPayOk;
        // S2C #27 (the player's fight: inspires, start, death) broadcasts WorldBossPlayerInfo, #26 (the boss's HP)
        // WorlBossHpChange, #29 (the ranking) WorldBossRankChange; the damage the player deals shows in the ranking's own row.
        public static string WorldBossDamage = WorldBossRankChange;
        public static string WorldBossHpChanged = WorlBossHpChange;
        public static string WorldBossInspireChanged = WorldBossPlayerInfo;
        public static string WorldBossRankChanged = WorldBossRankChange;
    }
}
