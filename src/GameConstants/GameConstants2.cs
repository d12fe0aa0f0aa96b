namespace GameConstants
{
    /// <summary>
    /// 全局常量
    /// </summary>
    public static class GameConstants2
    {
        /// <summary>
        /// 服务器时间偏差值
        /// </summary>
        public const int ServerTimeOffset = 1000;

        #region //配表相关

        #region //技能

        /// <summary>
        /// 技能表_技能id
        /// </summary>
        public const int SkillColId = 0;


        /// <summary>
        /// 技能表._技能名称
        /// </summary>
        public const int SkillColName = 1;


        /// <summary>
        /// 技能表._技能类型（主动、被动）
        /// </summary>
        public const int SkillColType = 2;


        /// <summary>
        /// 技能表._触发器id
        /// </summary>
        public const int SkillColTriggerId = 3;


        /// <summary>
        /// 技能表._触发变量list
        /// </summary>
        public const int SkillColTriggerVars = 4;


        /// <summary>
        /// 技能表._技能伤害计算公式
        /// </summary>
        public const int SkillColDamageFormula = 5;


        /// <summary>
        /// 技能表._技能效果list
        /// </summary>
        public const int SkillColEffects = 6;


        /// <summary>
        /// 技能表._技能标签
        /// </summary>
        public const int SkillColTag = 7;


        /// <summary>
        /// 技能表._技能文本描述（格式化）
        /// </summary>
        public const int SkillColDescription = 8;


        /// <summary>
        /// 技能表._技能图标
        /// </summary>
        public const int SkillColIcon = 9;

        #endregion

        #region //buff

        /// <summary>
        /// buff表._id
        /// </summary>
        public const int BuffColId = 0;


        /// <summary>
        /// buff表._buff名称
        /// </summary>
        public const int BuffColName = 1;


        /// <summary>
        /// buff表，施加者类型
        /// </summary>
        public const int BuffColCasterType = 2;


        /// <summary>
        /// buff表._buff类型（增益、减益、控制）
        /// </summary>
        public const int BuffColType = 3;


        /// <summary>
        /// buff表._buff标签（buff所属类型）
        /// </summary>
        public const int BuffColTag = 4;


        /// <summary>
        /// buff表._buff文本描述（格式化）
        /// </summary>
        public const int BuffColDescription = 5;


        /// <summary>
        /// buff表._buff触发器id
        /// </summary>
        public const int BuffColTriggerId = 6;


        /// <summary>
        /// buff表._buff触发变量列表
        /// </summary>
        public const int BuffColTriggerVars = 7;


        /// <summary>
        /// buff表._buff触发计算公式
        /// </summary>
        public const int BuffColFormula = 8;


        /// <summary>
        /// buff表._buff效果列表
        /// </summary>
        public const int BuffColEffects = 9;


        /// <summary>
        /// buff表._buff显示
        /// </summary>
        public const int BuffColDisplay = 10;


        /// <summary>
        /// buff表._UI显示图标
        /// </summary>
        public const int BuffColIcon = 11;

        /// <summary>
        /// 是否在角色身上显示 伤害数值跳动
        /// </summary>
        public const int BuffColShowDamageJump = 12;
        /// <summary>
        /// 是否显示 名字下方
        /// </summary>
        public const int BuffColShowUnderName = 13;

        /// <summary>
        /// 是否 显示角色上的buff UI
        /// </summary>
        public const int BuffColShowRoleBuffUi = 14;
        /// <summary>
        /// 是否是阴影
        /// </summary>
        public const int BuffColIsShadow = 15;

        /// <summary>
        /// 屏幕模糊
        /// </summary>
        public const int BuffColScreenBlur = 16;

        /// <summary>
        /// 隐藏血条
        /// </summary>
        public const int BuffColHideHpBar = 17;

        /// <summary>
        /// 变透明
        /// </summary>
        public const int BuffColTransparent = 18;

        /// <summary>
        /// 禁用一切
        /// </summary>
        public const int BuffColDisableAll = 19;

        /// <summary>
        /// 隐身
        /// </summary>
        public const int BuffColInvisible = 20;

        /// <summary>
        /// 贴片
        /// </summary>
        public const int BuffColDecal = 21;

        /// <summary>
        /// 播放特效
        /// </summary>
        public const int BuffColPlayEffect = 22;

        /// <summary>
        /// 播放音效
        /// </summary>
        public const int BuffColPlaySound = 23;

        /// <summary>
        /// 播放动作
        /// </summary>
        public const int BuffColPlayAction = 24;
        /// <summary>
        /// 通用显示
        /// </summary>
        public const int BuffColCommonDisplay = 25;

        /// <summary>
        /// 缩放
        /// </summary>
        public const int BuffColScale = 26;

        /// <summary>
        /// 播放音乐
        /// </summary>
        public const int BuffColPlayMusic = 27;

        /// <summary>
        /// 浮室掉落左
        /// </summary>
        public const int BuffColFloatDropLeft = 28;

        /// <summary>
        /// 浮室掉落右
        /// </summary>
        public const int BuffColFloatDropRight = 29;

        /// <summary>
        /// 除了主角其它屏蔽
        /// </summary>
        public const int BuffColHideOthers = 30;

        /// <summary>
        /// 公用圆环buff Effect创建
        /// </summary>
        public const int BuffColRingEffect = 31;

        /// <summary>
        /// buff时间限制
        /// </summary>
        public const int BuffTimeLimit = 1800;

        #endregion

        /// <summary>
        /// 基础经验
        /// </summary>
        public const int BaseExp = 5;

        /// <summary>
        /// 基础金币掉落率
        /// </summary>
        public const int BaseGoldDropRate = 120;

        /// <summary>
        /// 基础金币掉落量
        /// </summary>
        public const int BaseGoldDropAmount = 5;


        /// <summary>
        /// 基础经验掉落量
        /// </summary>
        public const int BaseExpDropAmount = 10;

        /// <summary>
        /// 能力的转换比例为 1：500.大家根据这个比例算取要加成的量
        /// </summary>
        public const int AbilityConversionRatio = 500;

        #endregion

        #region // 天道十六秘技触发条件常量表初值

        /// <summary>
        /// 天道十六秘技_伤力与敌人(mub_pveBuff)触发状态
        /// </summary>
        public const int SecretPveBuffState = 0;

        /// <summary>
        /// 天道十六秘技_体力与敌人(mub_sceneBuff)触发状态
        /// </summary>
        public const int SecretSceneBuffState = 1;

        /// <summary>
        /// 天道十六秘技_金钱与敌人(mub_sceneReward)触发状态
        /// </summary>
        public const int SecretSceneRewardState = 1;

        /// <summary>
        /// 天道十六秘技_道具与敌人(mub_prop)触发状态
        /// </summary>
        public const int SecretPropState = 1;

        /// <summary>
        /// 天道十六秘技_变装与敌人(mub_camouflage)等级限制
        /// </summary>
        public const int SecretCamouflageLevelLimit = 0;

        /// <summary>
        /// 天道十六秘技_坐骑解封与敌人(mub_ride)等级限制
        /// </summary>
        public const int SecretRideLevelLimit = 1;

        /// <summary>
        /// 天道十六秘技_变装与人(mab_camouflage)需要组队数量
        /// </summary>
        public const int SecretCamouflageTeamCount = 2;

        /// <summary>
        /// 天道十六秘技_变装与敌人(mub_equipBuff)需要装备的数量
        /// </summary>
        public const int SecretEquipBuffCount = 4;

        /// <summary>
        /// 天道十六秘技_法宝特效随机触发初始概率
        /// </summary>
        public const int SecretTreasureInitialChance = 149013;// 具体看表格的默认法宝意义配置

        /// <summary> 
        /// 天道十六秘技_主角旁边RoleID
        /// </summary> 
        public const int SecretSideRoleId = 2000;

        /// <summary>
        /// 天道十六秘技_主角旁边特效状态
        /// </summary>
        public const int SecretSideEffectState = 0;

        /// <summary>
        /// 天道十六秘技_主角召唤血脉异兽显示状态
        /// </summary>
        public const int SecretSummonShowState = 1;

        /// <summary>
        /// 天道十六秘技_主角召唤血脉异兽隐藏状态
        /// </summary>
        public const int SecretSummonHideState = 2;

        /// <summary>
        /// 天道十六秘技_主角旁边异兽RoleID
        /// </summary>
        public const int SecretSideBeastRoleId = 2001;

        /// <summary>
        /// 天道十六秘技_逃跑失败状态
        /// </summary>
        public const int SecretEscapeFailState = 1;

        /// <summary>
        /// 天道十六秘技_逃跑成功状态
        /// </summary>
        public const int SecretEscapeSuccessState = 2;

        /// <summary>
        /// 天道十六秘技_必死状态
        /// </summary>
        public const int SecretDoomedState = 3;

        /// <summary>
        /// 当没有小兵的时候传
        /// </summary>
        public const int NoMinionRoleId = 2002;

        /// <summary>
        /// No summary is given for this flag; its value is 1.
        /// </summary>
        public const int SecretDefaultFlag = 1;

        /// <summary>
        /// Same value as OneMillion; the two are separate constants, so changing one does not
        /// change the other.
        /// </summary>
        public const int SecretLargeValue = 1000000;

        /// <summary>
        /// 天道十六秘技_Boss状态
        /// </summary>
        public const int SecretBossState = 2003;

        /// <summary>
        /// 天道十六秘技_副本内等级提升<=技能等级限制配置
        /// </summary>
        public const int SecretLevelUpSkillLimitId = 2006;

        /// <summary>
        /// 天道十六秘技_副本内等级提升<=技能等级效果配置
        /// </summary>

        public const int SecretLevelUpSkillEffectId = 2007;

        /// <summary>
        /// 天道十六秘技_副本内等级提升阳  最大数量配置3010009,同时也代表阳+3
        /// </summary>
        public const int SecretLevelUpMaxCountId = 2008;

        /// <summary>
        /// 天道十六秘技_副本内等级提升阳  技能掉落等级限制配置
        /// </summary>
        public const int SecretLevelUpDropLevelLimit = 1;

        /// <summary>
        /// 天道十六秘技_市集   跑商状态
        /// </summary>
        public const int SecretMarketTradeState = 2004;

        /// <summary>
        /// 天道十六秘技_副本内堆叠伤害阴 技能掉落等级限制配置
        /// </summary>
        public const int SecretStackDamageDropLevelLimit = 1;

        /// <summary>
        /// 天道十六秘技_盗窃状态
        /// </summary>
        public const int SecretTheftState = 2005;

        /// <summary>
        /// 天道十六秘技_领悟技能提升神通额外条件配置
        /// </summary>
        public const int SecretComprehendExtraCondition = 1;

        /// <summary>
        /// 天道十六秘技_领悟技能提升   队里有人技能等级或者星级比主角高的标签
        /// </summary>
        public const int SecretComprehendHigherTag = 0;

        /// <summary>
        /// 天道十六秘技_练级场怪物等级上限 状态
        /// </summary>
        public const int SecretTrainingMonsterLevelState = 2009;

        /// <summary>
        /// 天道十六秘技_练级场怪物等级上限限制配置
        /// </summary>
        public const int SecretTrainingMonsterLevelLimit = 1;

        /// <summary>
        /// 天道十六秘技_练级场怪物属性上限 状态
        /// </summary>
        public const int SecretTrainingMonsterAttrState = 2010;

        /// <summary>
        /// 天道十六秘技_练级场怪物属性上限状态配置
        /// </summary>
        public const int SecretTrainingMonsterAttrConfig = 1;

        /// <summary>
        /// 天道十六秘技_练级场怪物技能上限 状态
        /// </summary>
        public const int SecretTrainingMonsterSkillState = 2011;

        /// <summary>
        /// 天道十六秘技_Boss战特殊方式选中
        /// </summary>
        public const int SecretBossSpecialSelect = 2012;

        /// <summary>
        /// 天道十六秘技_练级场怪物等级上限限制配置  怪物加技能等级
        /// </summary>
        public const int SecretTrainingMonsterSkillLevelBonus = 10;

        /// <summary>
        /// (读三十六乐金乙字诀限制)天道十六秘技_练级场怪物属性上限状态配置  怪物技能乘以系数
        /// </summary>
        public const int SecretTrainingMonsterSkillFactor = 60;

        /// <summary>
        /// 天道十六秘技_玩家属性提升 题设
        /// </summary>
        public const int SecretPlayerAttrPremise = 1;

        /// <summary>
        /// 天道十六秘技_玩家属性提升阳
        /// </summary>
        public const int SecretPlayerAttrYang = 2;

        /// <summary>
        /// 天道十六秘技_玩家属性提升阴
        /// </summary>
        public const int SecretPlayerAttrYin = 3;

        /// <summary>
        /// Holds the same number as AbilityConversionRatio, but the two are separate constants.
        /// </summary>
        public const int SecretParam500 = 500;

        public const int SecretParam50 = 50;

        /// <summary>
        /// MazeID
        /// </summary>
        public const int MazeId = 1;

        /// <summary>
        /// This is a sentinel value chosen far outside normal ranges; compare against it instead of
        /// checking for a negative value.
        /// </summary>
        public const int InvalidValue = -99999;

        /// <summary>
        /// 10000 is also PowerRank10000 further down; the two are independent.
        /// </summary>
        public const int TenThousand = 10000;

        public const int OneMillion = 1000000;

        /// <summary>
        /// (读三十六乐金乙字诀配置表)天道十六秘技_领悟技能提升神通额外条件配置   参与技能升级的条件ID
        /// </summary>
        public const int SecretComprehendConditionId = 1;

        public const int SecretParam10 = 10;

        /// <summary>
        /// 天道十六秘技_(市集组队界面)组队上限配置  阳会玩家最大上限为阳加6
        /// </summary>
        public const int SecretMarketTeamLimit = 50;

        /// <summary>
        /// 法宝效果代码行   具体可查看法宝代码常量表
        /// </summary>
        public const int TreasureEffectCodeStart = 140000;

        /// <summary>
        /// TreasureEffectCodeStart and this value bound a span of 30000 codes, 140000 to 169999
        /// with both ends included.
        /// </summary>
        public const int TreasureEffectCodeEnd = 169999;

        /// <summary>
        /// 十六秘books表TYP
        /// </summary>
        public const int SecretBooksType = 1;

        /// <summary>
        /// 创建角色默认修罗阳
        /// </summary>
        public const int DefaultRoleFirst = 20000;

        /// <summary>
        /// 创建角色默认陈楚阳
        /// </summary>
        public const int DefaultRoleSecond = 40000;

        /// <summary>
        /// 创建角色默认跋羅陽
        /// </summary>
        public const int DefaultRoleThird = 60000;

        /// <summary>
        /// RangeA (144258 to 144284) and RangeB (145249 to 145272) both lie inside the treasure
        /// effect code span 140000 to 169999.
        /// </summary>
        public const int RangeAStart = 144258;

        public const int RangeAEnd = 144284;

        public const int RangeBStart = 145249;

        public const int RangeBEnd = 145272;


        #region //天道十六秘技，传说碎片副本奖励的标签值

        /// <summary>
        /// 单人副本的奖励
        /// </summary>
        public const int SingleMazeReward = 1;

        /// <summary>
        /// 软体副本的奖励
        /// </summary>
        public const int SoftMazeReward = 2;

        #endregion

        #region //天道十六秘技，传说碎片副本抽取碎片的标签值

        /// <summary>
        /// 随机获得蓝色碎片
        /// </summary>
        public const int BlueFragmentA = 11;

        /// <summary>
        /// 随机获得蓝色碎片
        /// </summary>
        public const int BlueFragmentB = 12;
        /// <summary>
        /// 随机获得紫色碎片
        /// </summary>
        public const int PurpleFragmentA = 21;

        /// <summary>
        /// 随机获得紫色碎片
        /// </summary>
        public const int PurpleFragmentB = 22;
        /// <summary>
        /// 随机获得橙色碎片
        /// </summary>
        public const int OrangeFragmentA = 31;

        /// <summary>
        /// 随机获得紫色碎片
        /// </summary>
        public const int OrangeFragmentB = 32;
        /// <summary>
        /// 随机获得红色碎片
        /// </summary>
        public const int RedFragmentA = 41;


        /// <summary>
        /// 随机获得红色碎片
        /// </summary>
        public const int RedFragmentB = 42;


        /// <summary>
        /// 随机获得红色碎
        /// </summary>
        public const int RedFragmentC = 43;
        /// <summary>
        /// 随机获得金色碎片
        /// </summary>
        public const int GoldFragment = 51;

        #endregion

        #region //系统常量配置表的统一常量

        /// <summary>
        /// 1:系统常量
        /// </summary>
        public const int SystemConst = 1;

        /// <summary>
        /// PC播放系统常量,手机客户端播放常量
        /// </summary>
        public const int PlaybackConst = 11;

        /// <summary>
        /// 品质为绿色的天道交易会标签
        /// </summary>
        public const int TradeFairGreenTag = 101;

        /// <summary>
        /// 201:品质为蓝色的天道交易会标签
        /// </summary>
        public const int TradeFairBlueTag = 201;

        /// <summary>
        /// 301:品质为紫色的天道交易会标签
        /// </summary>
        public const int TradeFairPurpleTag = 301;

        /// <summary>
        /// 1001:系统常量_绿
        /// </summary>
        public const int SystemConstGreen = 1001;

        /// <summary>
        /// 1002:系统常量_蓝
        /// </summary>
        public const int SystemConstBlue = 1002;

        /// <summary>
        /// 1003:系统常量_紫
        /// </summary>
        public const int SystemConstPurple = 1003;

        /// <summary>
        /// 1004:系统常量_红
        /// </summary>
        public const int SystemConstRed = 1004;

        /// <summary>
        /// 1005:系统常量_金
        /// </summary>
        public const int SystemConstGold = 1005;

        /// <summary>
        /// 系统常量_挑战boss
        /// </summary>
        public const int SystemConstChallengeBoss = 11;

        /// <summary>
        /// 竞技场挑战boss标签
        /// </summary>
        public const int ArenaChallengeBossTag = 1006;

        /// <summary>
        /// 竞技场查看对手属性标签
        /// </summary>
        public const int ArenaViewOpponentTag = 1007;

        /// <summary>
        /// 竞技场扫荡标签
        /// </summary>
        public const int ArenaSweepTag = 1008;

        /// <summary>
        /// 品质为黄色的天道交易会标签
        /// </summary>
        public const int TradeFairYellowTag = 401;

        /// <summary>
        /// 品质为橙色的天道交易会标签
        /// </summary>
        public const int TradeFairOrangeTag = 501;

        /// <summary>
        /// 系统常量_查看
        /// </summary>
        public const int SystemConstView = 11;

        /// <summary>
        /// 小机器人跑商界面_打工好感度标签
        /// </summary>
        public const int RobotTradeFavorTag = 601;

        /// <summary>
        /// c编辑器显示对应的怪的常量
        /// </summary>
        public const int EditorMonsterConst = 20;

        /// <summary>
        /// 骑宠
        /// </summary>
        public const int MountPet = 22;

        /// <summary>
        /// 装备
        /// </summary>
        public const int Equipment = 2;

        /// <summary>
        /// The values in this group come in no order and some repeat: Entry6006 equals ExpTree and
        /// Entry6007 equals GoldTree.
        /// </summary>
        public const int DefaultKind = 1;

        public const int Entry6007 = 6007;
        public const int Entry6006 = 6006;
        public const int Entry2001 = 2001;
        public const int Entry2002 = 2002;
        public const int Entry4001 = 4001;
        public const int Entry3001 = 3001;
        public const int Entry1002 = 1002;
        public const int Entry7006 = 7006;
        public const int Entry7007 = 7007;
        public const int Entry7008 = 7008;
        /// <summary>
        /// Same value as Id1001 and as ServerNoticeQuery; they are separate constants.
        /// </summary>
        public const int Entry1001 = 1001;
        /// <summary>
        /// 功能入口_派遣好友
        /// </summary>
        public const int EntryDispatchFriend = 6018;
        /// <summary>
        /// 功能入口_小机器人跑商
        /// </summary>
        public const int EntryRobotTrade = 6016;
        /// <summary>
        /// 功能入口_嘲讽小屁孩
        /// </summary>
        public const int EntryTeaseKid = 6017;
        /// <summary>
        /// 功能入口_小怪论道
        /// </summary>
        public const int EntryMonsterDebate = 6022;
        /// <summary>
        /// 是否设置为空
        /// </summary>
        public const int EmptyFlag = -1;
        public const int Entry6003 = 6003;
        public const int Entry6004 = 6004;
        public const int Entry6005 = 6005;
        public const int Entry6010 = 6010;
        public const int Entry6002 = 6002;
        public const int Entry6014 = 6014;
        public const int Entry6009 = 6009;
        public const int Entry6012 = 6012;
        public const int Entry6013 = 6013;
        public const int Entry6019 = 6019;
        public const int Entry6020 = 6020;
        public const int Entry6021 = 6021;
        public const int Entry6001 = 6001;
        /// <summary>
        /// 经验树
        /// </summary>
        public const int ExpTree = 6006;
        /// <summary>
        /// 金币树
        /// </summary>
        public const int GoldTree = 6007;

        /// <summary>
        /// ItemUse treeid 未知 
        /// </summary>
        public const int UnknownTreeId = -1;
        /// <summary>
        /// 花圃标记
        /// </summary>
        public const int FlowerBedMark = -1888;

        /// <summary>
        /// 修炼场城隍标记常量值
        /// </summary>
        public const int TrainingGroundMark = 12;

        /// <summary>
        /// 无效的负RoleID
        /// </summary>
        public const int InvalidNegativeRoleId = 29904;
        /// <summary>
        /// 无效的正RoleID
        /// </summary>
        public const int InvalidPositiveRoleId = 29903;

        /// <summary>
        /// 无女朋友CommonConst typ/key
        /// </summary>
        public const int NoGirlfriendKey = 0;
        /// <summary>
        /// These negative keys sit next to EmptyFlag and UnknownTreeId, which are also -1; they do
        /// not depend on each other.
        /// </summary>
        public const int KeyMinusOne = -1;
        public const int KeyMinusTwo = -2;
        public const int KeyMinusThree = -3;
        public const int KeyTen = 10;

        /// <summary>
        /// CommonProperty,kind用
        /// </summary>
        public const int CommonPropertyKind = 1;

        /// <summary>
        /// 法宝技能cpdProperty,kind用
        /// </summary>
        public const int TreasureSkillPropertyKind = 2;

        /// <summary>
        /// 技能 cpdProperty,kind用
        /// </summary>
        public const int SkillPropertyKind = 3;

        /// <summary>
        /// 体质改造永久属性的kind
        /// </summary>
        public const int PhysiquePropertyKind = 4;

        public const int PropertyKind5 = 5;

        /// <summary>
        /// 主时装cpdProperty,kind用
        /// </summary>
        public const int FashionPropertyKind = 6;

        /// <summary>
        /// 主坐骑cpdProperty,kind用
        /// </summary>
        public const int MountPropertyKind = 7;

        /// <summary>
        /// 画面效果常量：偏移比率
        /// </summary>
        public const int ScreenOffsetRatio = 2;

        public const int ScreenOffsetOne = 1;
        public const int ScreenOffsetZero = 0;

        /// <summary>
        ///屏幕朝向控制常量值  竖屏
        /// </summary>
        public const int OrientationPortrait = 0;

        /// <summary>
        /// 屏幕朝向控制常量值 竖屏
        /// </summary>
        public const int OrientationPortraitAlt = 1;

        /// <summary>
        /// 屏幕朝向控制常量值 横屏
        /// </summary>
        public const int OrientationLandscape = 2;

        /// <summary>
        /// 屏幕朝向控制常量值 横着右屏
        /// </summary>
        public const int OrientationLandscapeRight = 3;

        /// <summary>
        /// HpPosOffsetVal自动寻路工作状态常量OFFXSET
        /// </summary>
        public const int HpPosOffset = 180;
        /// <summary>
        /// Role29800 to Role29802 lie just below the invalid role ids 29903 and 29904.
        /// </summary>
        public const int Role29800 = 29800;
        public const int Role29801 = 29801;
        public const int Role29802 = 29802;
        public const int MiscThree = 3;
        public const int MiscMinusOne = -1;
        public const int MiscOne = 1;

        /// <summary>
        /// 巴巴托斯关数
        /// </summary>
        public const int BarbatosStages = 36;

        /// <summary>
        /// 巴巴托斯开启的天数
        /// </summary>
        public const int BarbatosOpenDays = 1;

        /// <summary>
        /// 巴巴托斯距离服务器开启后多少分钟开始
        /// </summary>
        public const int BarbatosStartMinutes = 30;
        public const int Item140013 = 140013;
        public const int Item140014 = 140014;
        public const int Misc20 = 20;
        public const int Misc60 = 60;
        public const int Misc200 = 200;
        public const int Misc30 = 30;
        public const int Item100117 = 100117;
        public const int Item100118 = 100118;
        public const int Misc3000 = 3000;
        public const int Id80001 = 80001;
        public const int Id80002 = 80002;
        public const int Id80003 = 80003;
        public const int Misc100 = 100;
        /// <summary>
        /// These two keys are strings, not ints, so they must be compared as text.
        /// </summary>
        public const string Key10001 = "10001";
        public const string Key10201 = "10201";
        public const int Id10102 = 10102;
        public const int Id10101 = 10101;
        public const int Id1001 = 1001;
        /// <summary>
        /// 距离cppos的长度
        /// </summary>
        public const int CpPosDistance = 180;
        public const int Id11111 = 11111;
        public const int Misc6 = 6;
        public const int TypeOne = 1;
        public const int TypeTwo = 2;
        public const int TypeThree = 3;
        public const int Misc5000 = 5000;

        #endregion
        #endregion
        #region //充值记录相关

        #region //充值来源

        /// <summary>
        /// 充值来源_完美支付
        /// </summary>
        public const int PaySourcePerfect = 1;

        /// <summary>
        /// 充值来源_支付宝支付
        /// </summary>
        public const int PaySourceAlipay = 1;

        /// <summary>
        /// 充值来源_微信支付 未开放
        /// </summary>
        public const int PaySourceWechat = 2;

        /// <summary>
        /// 充值来源_平台通知支付
        /// </summary>
        public const int PaySourcePlatformNotify = 3;

        /// <summary>
        /// 充值来源_华为 and安卓内网
        /// </summary>
        public const int PaySourceHuawei = 4;

        /// <summary>
        /// 充值来源_苹果 work内网
        /// </summary>
        public const int PaySourceApple = 5;

        /// <summary>
        /// 充值来源_超级订单--手工补单
        /// </summary>
        public const int PaySourceManual = 6;

        /// <summary>
        /// 充值来源_客户端自动补单
        /// </summary>
        public const int PaySourceClientAuto = 7;

        /// <summary>
        /// 充值来源_Googleplay
        /// </summary>
        public const int PaySourceGooglePlay = 8;

        /// <summary>
        /// 充值来源_91充值平台腾讯安卓
        /// </summary>
        public const int PaySource91 = 9;

        /// <summary>
        /// 充值来源_酷派基地充值平台
        /// </summary>
        public const int PaySourceCoolpad = 10;

        /// <summary>
        /// 充值来源_联想孔明码充值平台
        /// </summary>
        public const int PaySourceLenovo = 11;

        /// <summary>
        /// 充值来源_魅族Mbi（应用内单机）充值平台
        /// </summary>
        public const int PaySourceMeizu = 12;

        /// <summary>
        /// 充值来源_金立安卓应用充值平台
        /// </summary>
        public const int PaySourceGionee = 13;

        /// <summary>
        /// 充值来源_昌鑫卡充值平台
        /// </summary>
        public const int PaySourceCard = 14;

        /// <summary>
        /// 充值来源_昌鑫卡测试
        /// </summary>
        public const int PaySourceCardTest = 15;

        /// <summary>
        /// 充值来源_UC
        /// </summary>
        public const int PaySourceUc = 16;

        /// <summary>
        /// 充值来源_DevelopMode模拟IAP支付超级2号
        /// </summary>
        public const int PaySourceDevelopIap = 17;

        #endregion

        #region //异步查询需要的参数

        /// <summary>
        /// 客户端协议_玩家充值记录异步查询
        /// </summary>
        public const int RechargeRecordQuery = 201;

        #endregion

        #endregion

        #region //推广管理相关

        /// <summary>
        /// 客户端协议_玩家推广记录异步查询
        /// </summary>
        public const int PromotionRecordQuery = 200001;

        #endregion

        #region //版本控制相关

        /// <summary>
        /// 客户端协议_玩家版本控制异步查询
        /// </summary>
        public const int VersionControlQuery = 2101;

        /// <summary>
        /// 版本控制页，跳转到Ui标志
        /// </summary>
        public const int VersionControlJumpUi = 6013;
        #endregion

        #region //开服活动相关
        /// <summary>
        /// 客户端协议_全服公告异步查询
        /// </summary>
        public const int ServerNoticeQuery = 1001;
        /// <summary>
        /// 客户端协议_全服奖励异步查询
        /// </summary>
        public const int ServerRewardQuery = 1002;

        #endregion

        #region //bgmusic与se常量
        /// <summary>
        /// 客户端协议_播放bg发起请求,播放下标为0时的请求
        /// </summary>
        public const int BgMusicRequest = 100000;
        /// <summary>
        /// 客户端协议_播放se发起请求,播放下标为0时的请求
        /// </summary>
        public const int SoundEffectRequest = 110000;
        #endregion

        #region 跨服相关

        /// <summary>
        /// CrossServerA matches CheerCount and SupremeArenaChallengeCount (all 20), but each is
        /// separate.
        /// </summary>
        public const int CrossServerA = 20;
        public const int CrossServerB = 200;

        /// <summary>
        /// 至尊竞技最大次数 传进去为12可增加20次
        /// </summary>
        public const int SupremeArenaMaxCount = 4225;

        /// <summary>
        /// 至尊竞技挑战读表常量
        /// </summary>
        public const int SupremeArenaChallengeConst = 4226;

        /// <summary>
        /// 至尊竞技挑战读表常量
        /// </summary>
        public const int SupremeArenaChallengeCount = 20;

        /// <summary>
        /// 至尊竞技 佣兵刷新每多少次购买次数加1
        /// </summary>
        public const int SupremeArenaRefreshStep = 6;

        /// <summary>
        /// 至尊竞技 购买次数按钮
        /// </summary>
        public const int SupremeArenaBuyButton = 118998;
        /// <summary>
        /// Next id after SupremeArenaBuyButton (118998 + 1).
        /// </summary>
        public const int SupremeArenaBuyButtonAlt = 118999;
        #endregion

        #region 任务常量

        /// <summary>
        /// Task ids here are not contiguous: 202, 203, 212, 213, with DrawNotice at 207.
        /// </summary>
        public const int Task202 = 202;
        public const int Task203 = 203;
        public const int Task212 = 212;
        public const int Task213 = 213;

        /// <summary>
        /// 抽局通知
        /// </summary>
        public const int DrawNotice = 207;
        #endregion

        /// <summary>
        /// 阵法标签名 -------057c
        /// </summary>
        public const int FormationTagName = 140139;

        #region 活动圣战相关
        /// <summary>
        /// 助威增加的次数
        /// </summary>
        public const int CheerCount = 20;
        #endregion



        #region 服务器枚举

        // 以下保持与服务器一致


        public static int StateNormal = 1;// 状态.正常

        /// <summary>
        /// This is a static field, not a const like the values above it, so it can be reassigned at
        /// run time and is read when used rather than compiled into callers. The same holds for
        /// every static int below.
        /// </summary>
        public static int StateAbnormal = -1;// 状态.异常

        /// <summary>
        /// Kept equal to the server value; changing it on the client alone makes client and server
        /// disagree.
        /// </summary>
        public static int InitialAptitudeLevel = 2;// 初始资质级别

        // 抵抗浮动范围
        public static int ResistRangeMin = -7;
        /// <summary>
        /// With ResistRangeMin this gives a span from -7 to 9, 17 values counting both ends.
        /// </summary>
        public static int ResistRangeMax = 9;

        // 非法名字过滤
        public static int NameFilterA = 50;
        public static int NameFilterB = 5;
        public static int NameFilterC = 17;

        public static int AsyncRechargeRecord = 1;// 异步数据类型.充值记录
        public static int AsyncRechargeRank = 2;// 异步数据类型.充值排行

        // 时辰类型
        public static int DefaultPosType = 0;// 类型.时间.时辰标签
        /// <summary>
        /// Shares the comment of DefaultPosType but holds a different value (1 against 0).
        /// </summary>
        public static int TimeTagAlt = 1;// 类型.时间.时辰标签

        // 任务类型
        public static int TaskTypeTask = 0;// 类型.任务   .任务
        public static int TaskTypeCommission = 1;// 类型.任务   .委托


        public static int BountyFeedbackType = 7;//悬赏十环任务 反馈类型



        #region 金蛋杂耍 摇奖机制
        /// <summary>
        ///  6个砸金蛋的时候强制摇到大奖的Index
        /// </summary>
        public static int EggSixJackpotIndex = 24;
        /// <summary>
        ///  12个砸金蛋的时候强制摇到大奖的Index
        /// </summary>
        public static int EggTwelveJackpotIndex = 42;
        /// <summary>
        ///  6个砸金蛋的时候强制摇到真心话大冒险
        /// </summary>
        public static int EggSixTruthIndex = 50;
        /// <summary>
        ///  12个砸金蛋的时候强制摇到真心话大冒险
        /// </summary>
        public static int EggTwelveTruthIndex = 70;

        /// <summary>
        ///  大翻牌循环次数
        /// </summary>
        public static int FlipLoopCount = 1;
        #endregion

        #region // 60009 - 新服登顶，人物战力排行范围

        /// <summary>
        /// 新服登顶，人物战力_0_3000
        /// </summary>
        public static int PowerRank30000 = 30000;

        /// <summary>
        /// 新服登顶，人物战力_03000_4000
        /// </summary>
        public static int PowerRank40000 = 40000;

        /// <summary>
        /// 新服登顶，人物战力_0_1000
        /// </summary>
        public static int PowerRank10000 = 10000;

        /// <summary>
        /// 新服登顶，人物战力_1000_2000
        /// </summary>
        public static int PowerRank20000 = 20000;

        #endregion

        /// <summary>
        /// The four rank values here are ids and are not ordered; only use them for lookup.
        /// </summary>
        public static int NewServerPowerRank = 4132;  // 新服登顶活动，战力，16都排服务器排行
        public static int GoldRank = 4021;  // 金币，16都排服务器排行

        public static int PeakArenaRank = 39601;    // 巅峰竞技，16都排服务器排行  
        public static int GuildPowerRank = 39999;    // 工会战斗力，16都排服务器排行  





        /// <summary>
        /// Mutable static; the same value exists as a const in TenThousand-style constants, so keep
        /// both in step if either changes.
        /// </summary>
        public static int Misc10 = 10;
        public static int MiscOneB = 1;
        /// <summary>
        /// FormationPanel.Choice treats a selected id at or above this value as a real selection,
        /// and -1 as none.
        /// </summary>
        public static int MinRoleId = 0;

        // 灵猴送财名单模式随机值上限
        public static int MonkeyRandomLimit = 600;
        // 千万金库上限
        public static int VaultTenMillion = 10000000;
        // 亿万金库上限
        public static int VaultHundredMillion = 100000000;

        // 一秒内最小速度（1000-50）
        public static int MinSpeedPerSecond = -2050;






        #region

        #region 错误码常量

        /// <summary>
        /// Every code in this class is negative, and each is compared against a value the server
        /// sends. Keep the numbers matched with the server; the region labels do not always match
        /// the numbers inside them.
        /// </summary>
        public static class ErrorCodes
        {
            #region // 租赁物品过期时间(过期前N小时需要特殊处理)

            // 一般过期时间(N小时) 单位
            public const int RentExpireNormal = -1000;

            // 特殊过期时间(N小时) 马上过期 
            public const int RentExpireNow = -1001;

            #endregion

            // 活动兑换物品 异常_没找到活动
            public const int ExchangeActivityNotFound = -1100;

            #region 支付-订单相关

            /// <summary>
            /// 支付 - 错误码开始值
            /// </summary>
            public const int PayErrorStart = -1201;

            /// <summary>
            /// 支付 - 订单异常
            /// </summary>
            public const int PayOrderError = -1202;

            /// <summary>
            /// 支付 - 空订单
            /// </summary>
            public const int PayEmptyOrder = -1203;

            /// <summary>
            /// 支付 - CP 微信IOS WEB
            /// </summary>
            public const int PayWechatIosWeb = -1204;

            #endregion

            #region 邮件1300 S

            /// <summary>
            /// 物品数超过背包上限
            /// </summary>
            public const int BagFull = -1301;
            /// <summary>
            /// 物品数超过仓库上限
            /// </summary>
            public const int StorageFull = -1302;
            /// <summary>
            /// 功德点超过或低于上限
            /// </summary>
            public const int MeritOutOfRange = -1303;
            /// <summary>
            /// 银两超过上限
            /// </summary>
            public const int SilverOverLimit = -1304;
            /// <summary>
            /// 灵识超过或低于上限
            /// </summary>
            public const int SpiritOutOfRange = -1305;
            /// <summary>
            /// 信封中不包含物品
            /// </summary>
            public const int EnvelopeNoItem = -1312;
            /// <summary>
            /// 邮件不存在
            /// </summary>
            public const int MailNotFound = -1313;
            /// <summary>
            /// PN与接收者角色不匹配
            /// </summary>
            public const int MailRecipientMismatch = -1314;
            /// <summary>
            /// 收件人角色不存在
            /// </summary>
            public const int RecipientNotFound = -1315;
            /// <summary>
            /// 收件人被禁止接收邮件
            /// </summary>
            public const int RecipientBlocked = -1316;
            /// <summary>
            /// 功德点不足
            /// </summary>
            public const int MeritNotEnough = -1317;
            /// <summary>
            /// 银两不足
            /// </summary>
            public const int SilverNotEnough = -1318;
            /// <summary>
            /// 灵识不足
            /// </summary>
            public const int SpiritNotEnough = -1319;
            /// <summary>
            /// 包含非法标签
            /// </summary>
            public const int IllegalTag = -1320;
            /// <summary>
            /// 信封不能空
            /// </summary>
            public const int EnvelopeEmpty = -1321;
            /// <summary>
            /// 两遍密码内容不匹配
            /// </summary>
            public const int PasswordMismatch = -1322;
            /// <summary>
            /// 密码内容错误
            /// </summary>
            public const int PasswordWrong = -1323;
            /// <summary>
            /// 信封是已上锁的
            /// </summary>
            public const int EnvelopeLocked = -1324;
            /// <summary>
            /// 不是信件发送者
            /// </summary>
            public const int NotMailSender = -1325;
            /// <summary>
            /// 不是信件的收件人
            /// </summary>
            public const int NotMailRecipient = -1326;
            /// <summary>
            /// 上墙点赞失败
            /// </summary>
            public const int WallLikeFailed = -1327;
            /// <summary>
            /// 取消上墙点赞失败
            /// </summary>
            public const int WallUnlikeFailed = -1328;
            /// <summary>
            /// 该信件不能上墙
            /// </summary>
            public const int MailCannotPostWall = -1329;
            /// <summary>
            /// 不能在邮件中包含自己
            /// </summary>
            public const int MailContainsSelf = -1330;
            /// <summary>
            /// 转发失败
            /// </summary>
            public const int ForwardFailed = -1331;
            /// <summary>
            /// 没有此好友
            /// </summary>
            public const int FriendNotFound = -1332;
            /// <summary>
            /// 首冲 -1333
            /// </summary>
            public const int FirstRecharge = -1333;
            /// <summary>
            /// 移除列表失败
            /// </summary>
            public const int RemoveListFailed = -1334;
            /// <summary>
            /// 重置密码失败,只能领取N次密码回复
            /// </summary>
            public const int ResetPasswordFailed = -1335;
            /// <summary>
            /// 没有此回应
            /// </summary>
            public const int ReplyNotFound = -1336;
            /// <summary>
            /// 不能对同一信件发送附和2次
            /// </summary>
            public const int EchoTwice = -1337;
            /// <summary>
            /// 空的发送列表
            /// </summary>
            public const int EmptySendList = -1338;
            /// <summary>
            /// 群信件大于配置数 名单大于10
            /// </summary>
            public const int GroupMailOverLimit = -1339;
            /// <summary>
            /// 邮件名称不合法(特殊字符等)
            /// </summary>
            public const int MailNameInvalid = -1340;
            /// <summary>
            /// 没有军情邮件
            /// </summary>
            public const int NoMilitaryMail = -1341;
            /// <summary>
            /// 消耗灵兽精血失败
            /// </summary>
            public const int ConsumeBeastBloodFailed = -1342;
            /// <summary>
            /// 插入附件银两失败
            /// </summary>
            public const int AttachSilverFailed = -1350;
            /// <summary>
            /// 插入附件灵识失败
            /// </summary>
            public const int AttachSpiritFailed = -1351;
            /// <summary>
            /// 信件收取次数超过配置 3次
            /// </summary>
            public const int MailReceiveOverLimit = -1361;
            /// <summary>
            /// 发送邮件,无发送权限
            /// </summary>
            public const int SendMailNoPermission = -1370;
            /// <summary>
            /// 发送邮件,收件人为空
            /// </summary>
            public const int SendMailNoRecipient = -1371;
            /// <summary>
            /// 发送邮件,信件大于配置数 =10备注
            /// </summary>
            public const int SendMailOverLimit = -1372;
            /// <summary>
            /// 发送邮件,银两不足
            /// </summary>
            public const int SendMailSilverNotEnough = -1373;
            /// <summary>
            /// 发送邮件,灵识不足
            /// </summary>
            public const int SendMailSpiritNotEnough = -1374;
            /// <summary>
            /// 发送邮件,军情格式错误
            /// </summary>
            public const int SendMailFormatError = -1375;
            /// <summary>
            /// 发送邮件,全服广播非管理员
            /// </summary>
            public const int SendMailBroadcastNotAdmin = -1376;
            /// <summary>
            /// 回复邮件找不到Mid发送方
            /// </summary>
            public const int ReplyMailSenderMissing = -1380;
            /// <summary>
            /// 回复邮件回复失败  此邮件不能回复
            /// </summary>
            public const int ReplyMailFailed = -1381;
            /// <summary>
            /// 回复邮件找不到发送方
            /// </summary>
            public const int ReplyMailNoSender = -1382;
            #endregion

            #region 活动兑换

            /// <summary>
            /// 玩家背包,仓库中没找到兑换类型的物品
            /// </summary>
            public const int ExchangeItemMissing = -1390;
            /// <summary>
            /// 活动兑换物品,异常
            /// </summary>
            public const int ExchangeError = -1391;
            /// <summary>
            /// 活动兑换物品,物品不存在要么是物品通用表中key无效
            /// </summary>
            public const int ExchangeItemInvalid = -1392;
            /// <summary>
            /// 活动兑换物品,兑换次数已达上限
            /// </summary>
            public const int ExchangeLimitReached = -1393;
            /// <summary>
            ///  活动兑换物品，主物品Key无效
            /// </summary>
            public const int ExchangeMainKeyInvalid = -1394;

            #endregion

            #region 图鉴兑换 1401

            /// <summary>
            /// 集齐碎片,物品不存在
            /// </summary>
            public const int FragmentItemMissing = -1401;
            /// <summary>
            /// 集齐碎片,剩余碎片数量不为0
            /// </summary>
            public const int FragmentRemaining = -1402;
            /// <summary>
            /// 集齐碎片,碎片类型不对                   
            /// </summary>
            public const int FragmentTypeWrong = -1403;
            /// <summary>
            /// 集齐碎片,此碎片已有数量为0或错误  碎片不能
            /// </summary>
            public const int FragmentCountInvalid = -1404;
            /// <summary>
            /// 集齐碎片,没有空位可以放置
            /// </summary>
            public const int FragmentNoSlot = -1405;
            /// <summary>
            /// 兑换物品不存在
            /// </summary>
            public const int CollectItemMissing = -1406;
            /// <summary>
            /// 集齐碎片失败
            /// </summary>
            public const int FragmentCollectFailed = -1407;

            #endregion

            #region 家族 1411
            /// <summary>
            /// 创建家族失败
            /// </summary>
            public const int FamilyCreateFailed = -1411;

            /// <summary>
            /// 查看家族失败 不是此家族的人员
            /// </summary>
            public const int FamilyViewNotMember = -1412;

            /// <summary>
            /// 职务错误  设置更新家族成员信息职务
            /// </summary>
            public const int FamilyRoleError = -1413;

            /// <summary>
            /// 职务
            /// </summary>
            public const int FamilyRole = -1414;

            /// <summary>
            /// 不奏效阶层  设置更新家族成员信息职务
            /// </summary>
            public const int FamilyRankInvalid = -1415;

            /// <summary>
            /// 职务阶层不能乱设置  设置更新家族成员信息职务
            /// </summary>
            public const int FamilyRankNotAllowed = -1416;

            /// <summary>
            /// 没有相应的职位  没有权限 设置更新家族成员信息
            /// </summary>
            public const int FamilyNoPermission = -1417;

            /// <summary>
            /// 非申请者能了解(入教帮规)
            /// </summary>
            public const int FamilyRulesNotApplicant = -1418;

            /// <summary>
            /// 创建家族失败  没有职务
            /// </summary>
            public const int FamilyCreateNoRole = -1420;

            /// <summary>
            /// 创建家族失败  家族名已存在
            /// </summary>
            public const int FamilyNameExists = -1421;

            /// <summary>
            /// 查看家族失败  家族id找不到
            /// </summary>
            public const int FamilyIdNotFound = -1422;

            /// <summary>
            /// 设置更新家族成员贡献
            /// </summary>
            public const int FamilyContributionUpdate = -1423;

            /// <summary>
            /// 该家族内不存在此人
            /// </summary>
            public const int FamilyMemberMissing = -1424;
            #endregion

            #region 1430 申请家族
            /// <summary>
            /// 申请家族失败
            /// </summary>
            public const int FamilyApplyFailed = -1430;
            /// <summary>
            /// 已接受其他家族, 不能再申请
            /// </summary>
            public const int FamilyAlreadyJoined = -1431;
            #endregion

            #region 审核家族
            /// <summary>
            /// 无此家族
            /// </summary>
            public const int FamilyNotExist = -1441;

            /// <summary>
            /// 职务不能开除成员
            /// </summary>
            public const int FamilyCannotExpel = -1442;

            /// <summary>
            /// 不能开除地位比自己高或者相等的人
            /// </summary>
            public const int FamilyExpelHigherRank = -1443;

            /// <summary>
            /// 去除此人失败
            /// </summary>
            public const int FamilyRemoveFailed = -1444;

            /// <summary>
            /// 家族还没开启审核之路
            /// </summary>
            public const int FamilyReviewNotOpen = -1448;
            #endregion

            #region 退出家族

            /// <summary>
            /// 退出家族
            /// </summary>
            public const int FamilyQuit = -1451;

            /// <summary>
            /// 工会中无法退出
            /// </summary>
            public const int FamilyQuitInGuild = -1452;

            /// <summary>
            /// 更新家族身上佣兵贡献
            /// </summary>
            public const int FamilyMercenaryContribution = -1453;

            #endregion

            #region 玩家设置

            /// <summary>
            /// 玩家设置,此功能没被开启
            /// </summary>
            public const int SettingNotEnabled = -1461;

            #endregion

            #region 系统消息

            /// <summary>
            /// 培养系统消息
            /// </summary>
            public const int SystemMessageTraining = -1501;

            /// <summary>
            /// 刺探灵兽流言
            /// </summary>
            public const int BeastRumor = -1502;

            /// <summary>
            /// 改变卓越增幅
            /// </summary>
            public const int ExcellenceBoostChange = -1503;

            /// <summary>
            /// 胆小鬼列表(链接列表)
            /// </summary>
            public const int CowardList = -1504;

            /// <summary>
            /// 系统消息点赞
            /// </summary>
            public const int SystemMessageLike = -1505;

            /// <summary>
            /// 未知的奖励类型
            /// </summary>
            public const int RewardTypeUnknown = -1521;

            /// <summary>
            /// 该类奖励不能一键领取
            /// </summary>
            public const int RewardNoBatchClaim = -1522;

            /// <summary>
            /// 可领取奖励没找到该物品
            /// </summary>
            public const int RewardItemMissing = -1523;

            /// <summary>
            /// 可领取奖励领取异常
            /// </summary>
            public const int RewardClaimError = -1524;

            /// <summary>
            /// 非法的领取参数检查项目
            /// </summary>
            public const int RewardParamInvalid = -1525;

            /// <summary>
            /// 卡号已经领过改类奖励
            /// </summary>
            public const int RewardAlreadyClaimed = -1526;

            /// <summary>
            /// 红点检查错误
            /// </summary>
            public const int RedDotCheckError = -1528;

            /// <summary>
            /// 玩过家家_送流言`扣消耗物品不够
            /// </summary>
            public const int HouseRumorCostShort = -1531;

            /// <summary>
            /// 玩过家家_送法宝书`法宝没找到
            /// </summary>
            public const int HouseTreasureMissing = -1532;

            /// <summary>
            /// 玩过家家_送法宝书`扣消耗物品不够
            /// </summary>
            public const int HouseTreasureCostShort = -1533;

            /// <summary>
            /// 玩过家家_送心得奶粉`魂魄没找到
            /// </summary>
            public const int HouseInsightSoulMissing = -1534;

            /// <summary>
            /// 玩过家家_送心得奶粉`扣消耗物品不够
            /// </summary>
            public const int HouseInsightCostShort = -1535;

            /// <summary>
            /// 玩过家家_送催乳奶粉`魂魄没找到
            /// </summary>
            public const int HouseMilkSoulMissing = -1536;

            /// <summary>
            /// 玩过家家_送催乳奶粉`扣消耗物品不够
            /// </summary>
            public const int HouseMilkCostShort = -1537;

            /// <summary>
            /// 玩过家家_送限量芭比娃娃`魂魄不满级
            /// </summary>
            public const int HouseDollSoulNotMax = -1538;

            /// <summary>
            /// 玩过家家_送限量芭比娃娃`扣消耗物品不够
            /// </summary>
            public const int HouseDollCostShort = -1539;

            /// <summary>
            /// 玩过家家_送限量芭比娃娃`已升级次数超上限
            /// </summary>
            public const int HouseDollUpgradeLimit = -1540;

            /// <summary>
            /// 玩过家家_送限量芭比娃娃`金币不足
            /// </summary>
            public const int HouseDollGoldShort = -1541;

            /// <summary>
            /// 成就领取参数错误
            /// </summary>
            public const int AchievementParamError = -1551;

            /// <summary>
            /// 成就领取已领取
            /// </summary>
            public const int AchievementClaimed = -1552;

            /// <summary>
            /// 历练升星错误_升星错误
            /// </summary>
            public const int TrialStarError = -1561;

            /// <summary>
            /// 历练升星失败_翻牌异常
            /// </summary>
            public const int TrialFlipError = -1562;

            /// <summary>
            /// 历练升星失败_翻牌物品后无法撤销
            /// </summary>
            public const int TrialFlipIrreversible = -1563;

            /// <summary>
            /// 历练升星失败_物品不存在
            /// </summary>
            public const int TrialItemMissing = -1564;

            /// <summary>
            /// 三十六乐金乙字诀`升阶前置条件不满足
            /// </summary>
            public const int SecretRankConditionUnmet = -1565;

            /// <summary>
            /// 法宝升阶_前置条件不满足
            /// </summary>
            public const int TreasureRankConditionUnmet = -1571;

            /// <summary>
            /// 法宝升阶_法宝未装备
            /// </summary>
            public const int TreasureNotEquipped = -1572;

            #endregion

            #region 悬赏系统

            /// <summary>
            /// 悬赏没找到
            /// </summary>
            public const int BountyNotFound = -1700;
            /// <summary>
            /// 悬赏玩家时间未到
            /// </summary>
            public const int BountyTimeNotReached = -1701;
            /// <summary>
            /// 悬赏yn玩家是否达到`不允许
            /// </summary>
            public const int BountyNotAllowed = -1702;
            /// <summary>
            /// 悬赏`死亡时间不允许悬赏
            /// </summary>
            public const int BountyDeathTimeDenied = -1704;
            /// <summary>
            /// 悬赏`当前悬赏的玩家被悬赏过
            /// </summary>
            public const int BountyAlreadyPlaced = -1705;
            /// <summary>
            /// 悬赏`行动力不足
            /// </summary>
            public const int BountyActionPointShort = -1707;
            /// <summary>
            /// 悬赏1703`将自身悬赏
            /// </summary>
            public const int BountySelf = -1703;
            /// <summary>
            /// 悬赏1706`死亡时间未到不允许悬赏
            /// </summary>
            public const int BountyDeathTimeNotReached = -1706;
            /// <summary>
            /// 十环飞贼`无飞贼
            /// </summary>
            public const int ThiefNone = -1710;
            /// <summary>
            /// 十环飞贼`当前飞贼死亡
            /// </summary>
            public const int ThiefDead = -1711;

            #endregion

            #region 宠物喂养

            /// <summary>
            /// 营养品喂养`没有找到宠物
            /// </summary>
            public const int FeedPetMissing = -1801;
            /// <summary>
            /// 营养品喂养成长值不足
            /// </summary>
            public const int FeedGrowthShort = -1802;
            /// <summary>
            /// 营养品喂养`消耗物品不足
            /// </summary>
            public const int FeedCostShort = -1803;
            /// <summary>
            /// 营养品重置领取成长值的次数异常
            /// </summary>
            public const int FeedResetError = -1804;
            /// <summary>
            /// 营养品喂养属性加成异常
            /// </summary>
            public const int FeedBonusError = -1805;
            /// <summary>
            /// 营养品喂养异常超上限
            /// </summary>
            public const int FeedOverLimit = -1806;

            /// <summary>
            /// 宠物资质龙王低保 一键升级
            /// </summary>
            public const int PetAptitudeUpgrade = -1807;

            /// <summary>
            /// 宠物资质龙王低保 一键升级  资质已达上限
            /// </summary>
            public const int PetAptitudeMax = -1808;

            /// <summary>
            /// 宠物资质龙王低保  次数不足
            /// </summary>
            public const int PetAptitudeTimesShort = -1809;
            /// <summary>
            /// 参数均是零
            /// </summary>
            public const int ParamsAllZero = -1810;
            /// <summary>
            /// 参数只有一个库存生命不足
            /// </summary>
            public const int StockLifeShort = -1811;
            /// <summary>
            /// 库存_body未获取
            /// </summary>
            public const int StockBodyMissing = -1812;
            #endregion

            #region 480V代码礼包

            /// <summary>
            /// 480V_body,礼包领取异常
            /// </summary>
            public const int GiftClaimError = -1821;
            /// <summary>
            /// 480V_body,非法的领取参数检查项目
            /// </summary>
            public const int GiftParamInvalid = -1822;
            /// <summary>
            /// 480V_body,卡号已经领取该类奖励
            /// </summary>
            public const int GiftAlreadyClaimed = -1823;
            /// <summary>
            /// 480V_body,卡号CDK未生成
            /// </summary>
            public const int GiftCdkMissing = -1824;
            /// <summary>
            /// 480V_body,代码礼包领取失败
            /// </summary>
            public const int GiftCodeClaimFailed = -1825;
            /// <summary>
            /// 480V_body,至尊红包领取失败
            /// </summary>
            public const int GiftRedPacketFailed = -1826;
            /// <summary>
            /// 480W_body,读表奖励ID不存在(错误)
            /// </summary>
            public const int GiftRewardIdMissing = -1830;

            /// <summary>
            /// 480W_body,银雨天降,读表奖励ID不存在(错误)
            /// </summary>
            public const int SilverRainRewardMissing = -1831;

            /// <summary>
            /// 银雨天降,非法领取参数异常
            /// </summary>
            public const int SilverRainParamError = -1832;

            /// <summary>
            /// 银雨天降,已领取
            /// </summary>
            public const int SilverRainClaimed = -1833;

            /// <summary>
            /// 银雨天降,条件不足
            /// </summary>
            public const int SilverRainConditionShort = -1834;

            /// <summary>
            /// 代码礼包`物品找不到
            /// </summary>
            public const int GiftCodeItemMissing = -1836;
            #endregion

            #region 快捷购买系统 1840

            /// <summary>
            /// 快捷购买系统`物品不存在
            /// </summary>
            public const int QuickBuyItemMissing = -1841;
            /// <summary>
            /// 快捷购买系统`消耗物品不足
            /// </summary>
            public const int QuickBuyCostShort = -1842;
            /// <summary>
            /// 快捷购买系统`购买上限超过
            /// </summary>
            public const int QuickBuyLimit = -1843;
            /// <summary>
            /// 快捷购买系统`铜钱不足
            /// </summary>
            public const int QuickBuyCopperShort = -1844;
            /// <summary>
            /// 快捷购买系统`灵识不足
            /// </summary>
            public const int QuickBuySpiritShort = -1845;
            /// <summary>
            /// 快捷购买系统`功德点不足
            /// </summary>
            public const int QuickBuyMeritShort = -1846;
            /// <summary>
            /// 快捷购买`未知
            /// </summary>
            public const int QuickBuyUnknown = -1848;
            /// <summary>
            /// 快捷购买系统`玩家等级不足
            /// </summary>
            public const int QuickBuyLevelShort = -1849;

            #endregion

            #region 黑名单系统 1851

            /// <summary>
            /// 黑名单系统`无此功能
            /// </summary>
            public const int BlacklistUnavailable = -1853;
            /// <summary>
            /// 黑名单系统`被封免
            /// </summary>
            public const int BlacklistBanned = -1854;
            /// <summary>
            /// 黑名单系统`找不到玩家
            /// </summary>
            public const int BlacklistPlayerMissing = -1855;
            /// <summary>
            /// 黑名单系统`加入黑名单已有
            /// </summary>
            public const int BlacklistAlreadyAdded = -1856;
            /// <summary>
            /// 黑名单系统`加入黑名单人数超限
            /// </summary>
            public const int BlacklistFull = -1857;
            /// <summary>
            /// 黑名单系统`加入黑名单名单里没有此人
            /// </summary>
            public const int BlacklistNotListed = -1858;
            /// <summary>
            /// 黑名单系统`屏蔽我的人没有此人
            /// </summary>
            public const int BlockedByMissing = -1860;
            /// <summary>
            /// 黑名单系统`不允许从 屏蔽列表中 去除自己
            /// </summary>
            public const int BlacklistRemoveSelf = -1861;
            /// <summary>
            /// 黑名单系统`不允许从 屏蔽列表中 添加自己
            /// </summary>
            public const int BlacklistAddSelf = -1862;
            /// <summary>
            /// 黑名单系统`添加失败,加入黑名单存在
            /// </summary>
            public const int BlacklistAddExists = -1865;
            /// <summary>
            /// 聊天功能 号 -1870
            /// </summary>
            public const int ChatError = -1870;
            /// <summary>
            /// 聊天功能`密语不能是自己
            /// </summary>
            public const int ChatWhisperSelf = -1871;
            /// <summary>
            /// 聊天功能`找不到玩家
            /// </summary>
            public const int ChatPlayerMissing = -1872;
            /// <summary>
            /// 聊天功能`你被密语者屏蔽
            /// </summary>
            public const int ChatWhisperBlocked = -1873;
            /// <summary>
            /// 聊天功能`场景不对
            /// </summary>
            public const int ChatWrongScene = -1874;
            #endregion

            #region 掠夺系统 1878

            /// <summary>
            /// 掠夺功能`自己不需要对自己掠夺
            /// </summary>
            public const int PlunderSelf = -1262;
            /// <summary>
            /// 掠夺功能`对方不存在
            /// </summary>
            public const int PlunderTargetMissing = -1878;
            /// <summary>
            /// 掠夺功能`对方比自己职务高
            /// </summary>
            public const int PlunderTargetHigher = -1880;
            /// <summary>
            /// 掠夺功能`银子不足
            /// </summary>
            public const int PlunderSilverShort = -1881;
            /// <summary>
            /// 掠夺功能`灵识不足
            /// </summary>
            public const int PlunderSpiritShort = -1882;
            /// <summary>
            /// 掠夺功能`今天已经掠夺该玩家
            /// </summary>
            public const int PlunderAlreadyToday = -1883;
            /// <summary>
            /// 掠夺功能`没有充值权限 globalGroup故此  非法访问
            /// </summary>
            public const int PlunderNoPermission = -1884;
            /// <summary>
            /// 掠夺功能`名义还没等级 上限
            /// </summary>
            public const int PlunderTitleLevelLimit = -1885;
            /// <summary>
            /// 掠夺功能`掠夺超过上限
            /// </summary>
            public const int PlunderOverLimit = -1886;
            /// <summary>
            /// 掠夺功能`客户端参数发送格式问题
            /// </summary>
            public const int PlunderParamFormat = -1887;
            /// <summary>
            /// 掠夺功能`刷新还有cd时间
            /// </summary>
            public const int PlunderRefreshCooldown = -1888;
            /// <summary>
            /// 掠夺功能`点击获取排名榜数据NULL
            /// </summary>
            public const int PlunderRankEmpty = -1889;
            /// <summary>
            /// 掠夺功能`NAV异常
            /// </summary>
            public const int PlunderNavError = -1890;
            /// <summary>
            /// 掠夺名义`已达最高等级
            /// </summary>
            public const int PlunderTitleMax = -1894;
            /// <summary>
            /// 掠夺名义`金钱不足
            /// </summary>
            public const int PlunderTitleMoneyShort = -1895;
            /// <summary>
            /// 掠夺名义`对方剩余次数不足
            /// </summary>
            public const int PlunderTitleTargetShort = -1896;
            /// <summary>
            /// 掠夺名义`没有抵抗名义`
            /// </summary>
            public const int PlunderTitleNoResist = -1897;
            /// <summary>
            /// 掠夺名义`比对方低
            /// </summary>
            public const int PlunderTitleLower = -1898;
            /// <summary>
            /// 掠夺`未脱离新手无法掠夺名义
            /// </summary>
            public const int PlunderNewbie = -1899;
            /// <summary>
            /// 掠夺`掠夺次数不足
            /// </summary>
            public const int PlunderTimesShort = -1900;
            /// <summary>
            /// 掠夺人和被掠夺人不一致
            /// </summary>
            public const int PlunderMismatch = -1901;
            /// <summary>
            /// 玩家预扣失败
            /// </summary>
            public const int PreDeductFailed = -1902;
            /// <summary>
            /// 掠夺`购买次数次数不足
            /// </summary>
            public const int PlunderBuyTimesShort = -1903;
            /// <summary>
            /// 掠夺`购买次数`购买次数减1失败
            /// </summary>
            public const int PlunderBuyDecrementFailed = -1904;
            /// <summary>
            /// 掠夺`消耗被掠方银子`玩家预扣失败
            /// </summary>
            public const int PlunderTargetDeductFailed = -1905;
            /// <summary>
            /// 掠夺`消耗掠夺方经济`玩家预扣失败
            /// </summary>
            public const int PlunderSelfDeductFailed = -1906;
            /// <summary>
            /// 掠夺`改变被掠夺方刷新机制`
            /// </summary>
            public const int PlunderRefreshChange = -1907;
            /// <summary>
            /// 装备打孔次数为0
            /// </summary>
            public const int SocketTimesZero = -1910;
            /// <summary>
            /// 装备打孔读表时 孔数超限
            /// </summary>
            public const int SocketOverLimit = -1911;
            /// <summary>
            /// 装备打孔消耗物品不足
            /// </summary>
            public const int SocketItemShort = -1912;
            /// <summary>
            /// 装备打孔消耗铜钱不足
            /// </summary>
            public const int SocketCopperShort = -1913;
            /// <summary>
            /// 装备打孔消耗功德点不足
            /// </summary>
            public const int SocketMeritShort = -1914;
            /// <summary>
            /// 兑换物品未知错误
            /// </summary>
            public const int ExchangeUnknown = -1920;
            /// <summary>
            /// 物品装备打孔消耗物品不足
            /// </summary>
            public const int ItemSocketItemShort = -1921;
            /// <summary>
            /// 物品装备打孔消耗铜钱不足
            /// </summary>
            public const int ItemSocketCopperShort = -1922;
            /// <summary>
            /// 物品装备打孔消耗功德点不足
            /// </summary>
            public const int ItemSocketMeritShort = -1923;
            /// <summary>
            /// 物品装备打孔次数为0
            /// </summary>
            public const int ItemSocketTimesZero = -1924;
            /// <summary>
            /// 物品装备打孔读表时 孔数超限
            /// </summary>
            public const int ItemSocketOverLimit = -1925;
            /// <summary>
            /// 兑换物品未知`没有购买次数或购买次数已经是0
            /// </summary>
            public const int ExchangeNoBuyTimes = -1926;
            /// <summary>
            /// 兑换物品未知`此物品需要打孔`
            /// </summary>
            public const int ExchangeNeedsSocket = -1927;
            /// <summary>
            /// 道具兑换`原始职业不符合兑换职业,你不能兑换该物品
            /// </summary>
            public const int ExchangeWrongClass = -1928;
            /// <summary>
            /// 道具兑换`先把本职业装备须移除后再进行兑换操作
            /// </summary>
            public const int ExchangeUnequipFirst = -1929;
            /// <summary>
            /// 道具兑换`未穿戴装备无法兑换
            /// </summary>
            public const int ExchangeNotEquipped = -1930;
            /// <summary>
            /// 道具兑换`上次兑换成功后被兑换生成的物品被换下这次兑换不成功
            /// </summary>
            public const int ExchangePreviousRemoved = -1931;
            /// <summary>
            /// 道具兑换`虽然读表时素材和兑换物品都是201 但是fin比较不相等 1932
            /// </summary>
            public const int ExchangeMaterialMismatch = -1932;
            /// <summary>
            /// 挖宝付费处理异常
            /// </summary>
            public const int DigPayError = -1940;
            /// <summary>
            /// 挖宝付费处理异常异常1941
            /// </summary>
            public const int DigPayError1941 = -1941;
            /// <summary>
            /// 挖宝付费处理异常异常1942
            /// </summary>
            public const int DigPayError1942 = -1942;
            /// <summary>
            /// 挖宝付费处理异常异常1943
            /// </summary>
            public const int DigPayError1943 = -1943;
            /// <summary>
            /// 挖宝付费处理异常 1944
            /// </summary>
            public const int DigPayError1944 = -1944;
            /// <summary>
            /// 请假歌手申请预订失败1950
            /// </summary>
            public const int SingerBookingFailed = -1950;
            /// <summary>
            /// 请假歌手申请预订- -1951
            /// </summary>
            public const int SingerBookingError = -1951;
            #endregion

            #region 限时特惠活动 1970

            /// <summary>
            /// 限时特惠活动`无此功能
            /// </summary>
            public const int SaleUnavailable = -2001;
            /// <summary>
            /// 限时特惠活动`活动未开启
            /// </summary>
            public const int SaleNotOpen = -2002;
            /// <summary>
            /// 限时特惠活动`没有超值买
            /// </summary>
            public const int SaleNoBargain = -2003;
            /// <summary>
            /// 限时特惠活动`所差铜钱不足
            /// </summary>
            public const int SaleCopperShort = -2005;
            /// <summary>
            /// 限时特惠活动`折扣类型和套装1级2级不等
            /// </summary>
            public const int SaleDiscountMismatch = -2006;
            /// <summary>
            /// 限时特惠活动`今日购买数量已经上限
            /// </summary>
            public const int SaleDailyLimit = -2011;
            /// <summary>
            /// 限时特惠活动`永久购买数量已经上限
            /// </summary>
            public const int SalePermanentLimit = -2012;
            /// <summary>
            /// 限时特惠活动`单次购买方案1未知
            /// </summary>
            public const int SaleSinglePlanUnknown = -2021;
            /// <summary>
            /// 限时特惠活动`游戏币不足
            /// </summary>
            public const int SaleCurrencyShort = -2022;
            /// <summary>
            /// 限时特惠活动`超龄未成年人
            /// </summary>
            public const int SaleOverAge = -2023;
            /// <summary>
            /// 限时特惠活动`未满龄未成年人
            /// </summary>
            public const int SaleUnderAge = -2024;
            /// <summary>
            /// 限时特惠活动`非法的领取参数检查项目
            /// </summary>
            public const int SaleParamInvalid = -2030;
            /// <summary>
            /// 限时特惠活动`通用物品表中没找到该奖励物品id
            /// </summary>
            public const int SaleRewardItemMissing = -2032;
            /// <summary>
            /// 限时特惠活动`物品领取一次后刷新异常
            /// </summary>
            public const int SaleRefreshError = -2033;
            /// <summary>
            /// 限时特惠活动`邮寄信封和具体物品找不到
            /// </summary>
            public const int SaleMailMissing = -2034;
            /// <summary>
            /// 限时特惠活动`邮寄物品异常
            /// </summary>
            public const int SaleMailError = -2035;
            /// <summary>
            /// 限时特惠活动`没找到配置方案
            /// </summary>
            public const int SalePlanMissing = -2036;
            /// <summary>
            /// 限时特惠活动`技能包领取失败
            /// </summary>
            public const int SaleSkillPackFailed = -2037;
            /// <summary>
            /// 限时特惠活动`法宝包领取失败
            /// </summary>
            public const int SaleTreasurePackFailed = -2038;
            /// <summary>
            /// 限时特惠活动`装备包领取失败
            /// </summary>
            public const int SaleEquipPackFailed = -2039;
            /// <summary>
            /// 限时特惠活动`神通包领取失败
            /// </summary>
            public const int SaleMagicPackFailed = -2040;
            /// <summary>
            /// 限时特惠活动`并击包领取失败
            /// </summary>
            public const int SaleComboPackFailed = -2041;
            /// <summary>
            /// 限时特惠活动`特殊包领取失败
            /// </summary>
            public const int SaleSpecialPackFailed = -2042;
            /// <summary>
            /// 限时特惠活动`超值买(方案1)奖励找不到
            /// </summary>
            public const int SaleBargainRewardMissing = -2043;
            /// <summary>
            /// 限时特惠活动`超值买(方案1)非法参数
            /// </summary>
            public const int SaleBargainParamInvalid = -2044;
            /// <summary>
            /// 限时特惠活动`金币购买处理–>付费充值处理
            /// </summary>
            public const int SaleGoldPayError = -2045;
            /// <summary>
            /// 限时特惠活动`金币购买处理–>付费充值处理点
            /// </summary>
            public const int SaleGoldPayPointError = -2046;
            /// <summary>
            /// 限时特惠活动`有价值的购买–充值回调处理”
            /// </summary>
            public const int SaleRechargeCallbackError = -2047;
            /// <summary>
            /// 套装换购功能`读表–新手save标签上限设置
            /// </summary>
            public const int SuitExchangeLimitConfig = -2048;
            /// <summary>
            /// 套装换购功能`15级玩家则设置至上限
            /// </summary>
            public const int SuitExchangeLevelLimit = -2050;
            /// <summary>
            /// 阶段推进线路规划模式N选1`无相关数据
            /// </summary>
            public const int StageRouteNoData = -2051;
            /// <summary>
            /// 阶段推进线路规划模式N选1`已经领取奖励
            /// </summary>
            public const int StageRouteClaimed = -2052;
            /// <summary>
            /// 限时特惠活动`无此需求
            /// </summary>
            public const int SaleNoDemand = -2053;
            /// <summary>
            /// 限时特惠活动`无此礼包
            /// </summary>
            public const int SaleNoPack = -2055;
            /// <summary>
            /// 限时特惠活动`礼包已售罄
            /// </summary>
            public const int SalePackSoldOut = -2056;
            /// <summary>
            /// 限时特惠活动`扣除银气`失败
            /// </summary>
            public const int SaleSilverDeductFailed = -2057;
            /// <summary>
            /// 限时特惠活动`扣除铜钱`失败
            /// </summary>
            public const int SaleCopperDeductFailed = -2060;
            /// <summary>
            /// 限时特惠活动`扣除银气`失败
            /// </summary>
            public const int SaleSilverDeductFailedAlt = -2061;
            /// <summary>
            /// 限时特惠活动`扣除灵气`失败
            /// </summary>
            public const int SaleAuraDeductFailed = -2062;
            /// <summary>
            /// 版本更新`参数异常
            /// </summary>
            public const int VersionUpdateParamError = -2070;
            /// <summary>
            /// 限时特惠活动`计费点计算异常
            /// </summary>
            public const int SaleBillingPointError = -2080;
            /// <summary>
            /// 限时特惠活动`计费点重新刷新失败
            /// </summary>
            public const int SaleBillingRefreshFailed = -2081;
            /// <summary>
            /// 限时特惠活动`礼包ID错误
            /// </summary>
            public const int SalePackIdError = -2082;
            #endregion

            #region 天道老人功能 2100

            /// <summary>
            /// 天道老人功能`商店未找到
            /// </summary>
            public const int ShopNotFound = -2101;
            /// <summary>
            /// 商店`物品未找到
            /// </summary>
            public const int ShopItemMissing = -2102;
            /// <summary>
            /// 商店`购买週期内刷新失败
            /// </summary>
            public const int ShopRefreshFailed = -2103;
            /// <summary>
            /// 商店`抽奖次数不足
            /// </summary>
            public const int ShopDrawTimesShort = -2104;
            /// <summary>
            /// 商店`全服广播错误
            /// </summary>
            public const int ShopBroadcastError = -2105;
            /// <summary>
            /// 商店`赠品领取错误
            /// </summary>
            public const int ShopGiftClaimError = -2106;
            /// <summary>
            /// 商店`赠品次数已用完
            /// </summary>
            public const int ShopGiftUsedUp = -2107;
            /// <summary>
            /// 商店`表中产出无价格
            /// </summary>
            public const int ShopNoPrice = -2108;
            /// <summary>
            /// 商店`背包已满，无法继续抽奖
            /// </summary>
            public const int ShopBagFull = -2109;
            /// <summary>
            /// 特殊礼包`已领取
            /// </summary>
            public const int SpecialPackClaimed = -2110;
            /// <summary>
            /// 特殊礼包`领取次数未达到
            /// </summary>
            public const int SpecialPackTimesShort = -2111;
            /// <summary>
            /// 特殊礼包`领取衣服时找不到
            /// </summary>
            public const int SpecialPackClothesMissing = -2112;
            /// <summary>
            /// 特殊礼包服装转礼包`服装转礼包时找不到
            /// </summary>
            public const int SpecialPackConvertMissing = -2113;
            /// <summary>
            /// 绿衣剩余领取次数为0
            /// </summary>
            public const int GreenClothesTimesZero = -2120;
            /// <summary>
            /// 重名的标签项目
            /// </summary>
            public const int DuplicateTagName = -2121;
            #endregion

            #region 提交安全锁

            /// <summary>
            /// 找不到角色
            /// </summary>
            public const int LockRoleMissing = -3501;

            /// <summary>
            /// 该角色未上锁
            /// </summary>
            public const int LockRoleUnlocked = -3502;
            #endregion

            #region 系统推出玩家扣除体力 1575
            /// <summary>
            /// 计时器扣除体力
            /// </summary>
            public const int TimerStaminaDeduct = -1575;
            #endregion


            #region 消息系统 -3801

            /// <summary>
            /// 屏蔽系统消息
            /// </summary>
            public const int SystemMessageBlocked = -3801;
            /// <summary>
            /// 密语玩家不存在
            /// </summary>
            public const int WhisperPlayerMissing = -1867;
            #endregion
        }

        #endregion

        #endregion














        #endregion

        #region //伙伴、登录、背包（调用处用到的常量）

        // Every value in this region is chosen: nothing in the code tells the numbers, only
        // their roles. Names that callers use for the same role are joined to one value.

        /// <summary>
        /// Formation state of a partner (its Vitals2 stamina): in the battle row ("canzhanzhong")
        /// or assisting ("luezhenzhong"); any other value is not in the formation.
        /// </summary>
        public const int qdr = 1;
        public const int qds = 2;
        public const int PrimaryPosType = qdr;
        public const int SecondaryPosType = qds;
        public const int StateInBattle = qdr;
        public const int StateInFormation = qds;
        public const int FormationSlotA = qdr;
        public const int FormationSlotB = qds;
        public const int PartnerStateFight = qdr;
        public const int PartnerStateLevelUp = qds;
        public const int ActiveTaskStateA = qdr;
        public const int ActiveTaskStateB = qds;

        /// <summary>
        /// Player levels that open the four battle-row places and the two assist places.
        /// </summary>
        public const int BattleRowLevel1 = 1;
        public const int BattleRowLevel2 = 10;
        public const int BattleRowLevel3 = 20;
        public const int BattleRowLevel4 = 30;
        public const int TaskUnlockLevel1 = BattleRowLevel1;
        public const int TaskUnlockLevel2 = BattleRowLevel2;
        public const int TaskUnlockLevel3 = BattleRowLevel3;
        public const int TaskUnlockLevel4 = BattleRowLevel4;
        public const int AssistPlaceLevel1 = 15;
        public const int AssistPlaceLevel2 = 25;

        /// <summary>
        /// Results of a login: success, failure, a banned account (with its ban times), no role
        /// yet (create one), and a login let through past the address limit.
        /// </summary>
        public const int qdj = 0;
        public const int qdl = 1;
        public const int LoginBanned = 2;
        public const int CreatePlayerTask = 3;
        public const int IpLimit = 4;
        public const int LoginSuccess = qdj;
        public const int Success = qdj;
        public const int LoginFailure = qdl;

        /// <summary>
        /// A list message that carries the whole list rather than changes (the network handlers
        /// write the same test as "capacity 1").
        /// </summary>
        public const int FullList = 1;

        /// <summary>
        /// Half the width of the level range shown beside a recommended partner.
        /// </summary>
        public const int RecommendLevelHalfRange = 5;

        /// <summary>
        /// Base value of the player's stamina limit, before the server's offsets.
        /// </summary>
        public const int BaseStaminaLimit = 100;

        /// <summary>
        /// A partner the player owns (its currency field).
        /// </summary>
        public const int PartnerOwned = 1;

        /// <summary>
        /// Skill ids (exclusive bounds) of the two skill lists of the skill panel.
        /// </summary>
        public const int FirstSkillListMin = 1000;
        public const int FirstSkillListMax = 2000;
        public const int SecondSkillListMin = 2000;
        public const int SecondSkillListMax = 3000;

        /// <summary>
        /// The NPCs that get a battle-guide entry after their quests.
        /// </summary>
        public const int BattleGuideNpc1 = 101;
        public const int BattleGuideNpc2 = 102;

        /// <summary>
        /// Bag ids: from qep equipment indices, from qeq container (enchantment) slots; below
        /// qep item template ids.
        /// </summary>
        public const int qep = 1000000;
        public const int qeq = 2000000;
        public const int EquipmentIndexStart = qep;
        public const int EnchantIndexStart = qeq;

        /// <summary>
        /// The description entry the lucky turntable shows.
        /// </summary>
        public const int LuckyTurntableDescriptionId = 1;

        /// <summary>
        /// Slot ids of the equipped active skills; other slots are reserve skills.
        /// </summary>
        public const int PrimarySlotMin = 1;
        public const int PrimarySlotMax = 4;

        /// <summary>
        /// Partner warehouse: places before any are bought, the most places, and how many
        /// partners the player can carry.
        /// </summary>
        public const int BaseWarehouseCapacity = 20;
        public const int MaxWarehouseCapacity = 100;
        public const int MaxCarriedPartners = 10;
        public const int MaxPartnerCount = MaxCarriedPartners;

        /// <summary>
        /// Shop ids of the shop request: the normal shop (the wire's ShopType.SHOP_NORMAL) and
        /// the buy-back list.
        /// </summary>
        public const int NormalShopId = (int)GameDefinitions.GameConstants2.ShopType.SHOP_NORMAL;
        public const int BuyBackAll = 100;

        /// <summary>
        /// Wire values of an on/off setting.
        /// </summary>
        public const int SwitchOn = 1;
        public const int SwitchOff = 0;

        #endregion
    }
}
