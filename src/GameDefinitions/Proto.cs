/*
 * Defines the game's numeric constants as enums nested in GameConstants2, plus six message classes
 * derived from Runtime2.MessageBase. Every constructor calls Bootstrapper.Bootstrap3.Initialize
 * before doing anything else. ShopEntry and ConditionEntry carry data: Serialize writes each field
 * as a tag varint followed by a value varint, ComputeSize adds up the sizes of those same varints,
 * and Deserialize reads the tags back, recovers the field number with tag >> 3 and stores the
 * value. Their setters zero a cachedSize field so the next ComputeSize recomputes. GameConstants2,
 * ActivityRecord, EventRecord and ItemRecord have empty Serialize(writer) and Deserialize(reader,
 * remaining) bodies, so they write and read no bytes.
 */
using System;
using System.Linq;
using System.IO;

// 枚举类型
namespace GameDefinitions
{
	/// <summary>
	/// Serves mainly as the container for the enums below; its message methods have the same shape
	/// as in the other classes but move no fields.
	/// </summary>
	public class GameConstants2 : Runtime2.MessageBase
	{
		int version;
		public int GetVersion() { return version; }
		/// <summary>
		/// Initialize runs first in both constructors; the byte[] overload then fills the object
		/// through Deserialize(byte[]).
		/// </summary>
		public GameConstants2() {
			Bootstrapper.Bootstrap3.Initialize();
		}public GameConstants2(byte[] data) {
			Bootstrapper.Bootstrap3.Initialize();Deserialize(data);
		}
		/// <summary>
		/// Creates a MemoryStream, lets Serialize(writer) append to it through a BinaryWriter and
		/// returns ToArray(), a new array of everything written; for this class the result is empty
		/// because Serialize(writer) writes nothing.
		/// </summary>
		public byte[] Serialize() {
			MemoryStream stream = new MemoryStream();BinaryWriter writer = new BinaryWriter(stream);Serialize(writer);return stream.ToArray();
		}
		public void Serialize(BinaryWriter writer) {
		}
		public void Deserialize(byte[] data) {
			// Passes data.Length as the byte budget for the reader overload; for this class that
			// overload reads nothing, so the bytes are left unconsumed.
			BinaryReader reader = new BinaryReader(new MemoryStream(data));Deserialize(reader, data.Length);
		}
		public void Deserialize(BinaryReader reader, int remaining) {
		}

		/// <summary>
		/// ShopEntry stores these values in its shopType field and sends them as field 2 in their
		/// int form, so SHOP_LIMIT travels as 3.
		/// </summary>
		public enum ShopType : int
		{// 商店的类型
			SHOP_NORMAL = 1, // 普通商店
			SHOP_EXCHANGE = 2, // 兑换商店
			SHOP_LIMIT = 3, // 限定商店
			SHOP_SECRET = 4, // 神秘商店
			SHOP_EXCHANGE1 = 5, // 兑换商店1 兑换物只能为sell表中的第一种物品
			SHOP_EXCHANGE2 = 6, // 兑换商店2 兑换物只能为sell表中的第二种物品
			SHOP_EXCHANGE3 = 7, // 兑换商店3 兑换物只能为sell表中的第三种物品
		};

		/// <summary>
		/// ConditionEntry sends these values as field 2. CONDITION_MONEY and CONDITION_RMB share
		/// the numbers 1 and 3 with RewardType.MONEY and RewardType.RMB, while the other conditions
		/// sit at 101–103, so the values do not form a contiguous range.
		/// </summary>
		public enum ConditionType : int
		{// 条件的类型
			CONDITION_LV = 101, // 等级大于
			CONDITION_COOLDWON = 102, // 冷却的时间
			CONDITION_VIP = 103, // Vip等级
			CONDITION_MONEY = 1, // 金钱
			CONDITION_RMB = 3, // 人民币
		};

		/// <summary>
		/// Currencies and resources run from 1 to 12, while EXP at 98 and ITEM at 99 stand apart. A
		/// switch or an array indexed by these values must allow for that gap.
		/// </summary>
		public enum RewardType : int
		{// 奖励的类型
			EXP = 98, // 经验
			ITEM = 99, // 物品
			MONEY = 1, // 金钱
			HONOR = 2, // 威望
			RMB = 3, // 人名币
			CRYSTAL = 4, // 水晶
			POTENTIAL = 5, // 潜力
			BLUE_SOUL = 6, // 蓝魂
			PURPLE_SOUL = 7, // 紫魂
			GOLDEN_SOUL = 8, // 金魂
			IMMORTAL = 9, // 仙力
			PRESTIGE = 10, // 声望
			STAMINA = 11, // 体力
			FAITH = 12, // 信仰
		};

		public enum ChargeType : int
		{// 消耗类型
			CULTURE_COST = 1, // 培养消耗
			SECRETSHOP_COST = 2, // 刷新神秘商店
			TEN_EVEN_CUT_COST = 3, // 十抽消耗
			ELITE_INS_ENTER_RESET_COST = 4, // 精英副本重置进入次数消耗
			TEN_EVEN_CUT_RMB1_COST = 5, // 十抽招募令消耗
			TEN_EVEN_CUT_RMB2_COST = 6, // 十抽转生符消耗
			TEN_EVEN_CUT_RMB3_COST = 7, // 十抽水晶消耗
		};

		public enum MissionType : int
		{// 任务类型
			Kill = 1, // 杀人任务
			Scene = 2, // 进地图任务
			Talk = 3, // 对话任务
			GetItem = 4, // 得到道具任务
			Lesson = 5, // 课程任务
		};

		/// <summary>
		/// Unlike MissionType and most enums here, LessonType starts at 0, so LESSON_XUNLU is also
		/// the value that a zero-initialised int field holds.
		/// </summary>
		public enum LessonType : int
		{// 课程类型
			LESSON_XUNLU = 0,
			LESSON_QIANGHUA = 1,
			LESSON_JINENG = 2,
			LESSON_ZUOQI = 3,
			LESSON_SHENSHOU = 4,
			LESSON_HUOBAN = 5,
			LESSON_FABAO = 6,
			LESSON_XUNXIAN = 7,
			LESSON_JINGJICHANG = 8,
			LESSON_XINGYUNZHUANPAN = 9,
			LESSON_BUZHEN = 10,
			LESSON_CHUANZHUANGBEI = 11,
			LESSON_DAKAIXINSHOULIBAO = 12,
			LESSON_HECHENGZHUANGBEI = 13,
			LESSON_HUOBAN2 = 14,
			LESSON_PEIYANG = 15,
			LESSON_DAKAIXINSHOULIBAO2 = 16,
			LESSON_TUIJIANHAOYOU = 17,
			LESSON_HUNSHI = 18,
			LESSON_TIANFU = 19,
			LESSON_ZHANDOU1 = 20,
			LESSON_ZHANDOU2 = 21,
			LESSON_SHENGMISHOP = 22,
			LESSON_JIAOHUANSHOP = 23,
			LESSON_SHENGXING = 24,
			LESSON_LONGGONG = 25,
			LESSON_HUANYIN = 26,
			LESSON_FUMO = 27,
			LESSON_HECHENG = 28,
		};

		public enum InstanceType : int
		{// 副本类型
			Normal = 1, // 普通副本
			Elite = 2, // 精英副本
			Hero = 3, // 英雄副本
			WorldBoss = 4, // 世界Boss
			GrowingBoss = 5, // 成长福利Boss
		};

		/// <summary>
		/// Eight slots are numbered 1–8 across three rows. The middle row has only ML and MR, so
		/// there is no middle-centre slot and BL follows MR directly (5 → 6).
		/// </summary>
		public enum Position : int
		{// 位置
			FL = 1, //前左  B F
			FM = 2, //前中             M L R
			FR = 3, //前右
			ML = 4, //中左             B F
			MR = 5, //中右             M L R
			BL = 6, //后左  F B
			BM = 7, //后中             M L R
			BR = 8, //后右
		};

		/// <summary>
		/// Mixes flat EXTATTR_ values with PERATTR_ values; EXTATTR_NONE at -1 marks the absence of
		/// an attribute.
		/// </summary>
		public enum AttrType : int
		{// 属性类型
			EXTATTR_NONE = -1, // 无属性
			EXTATTR_STR = 0, // 力量
			EXTATTR_INT = 1, // 智力
			EXTATTR_DEX = 2, // 敏捷
			EXTATTR_CON = 3, // 体质
			EXTATTR_CRIP = 4, // 暴击
			EXTATTR_RESP = 5, // 忍抗
			EXTATTR_HITP = 6, // 命中
			EXTATTR_DODP = 7, // 闪避
			EXTATTR_PENP = 8, // 破抗
			EXTATTR_PARP = 9, // 格挡
			/// <summary>
			/// Each PERATTR_ value equals its EXTATTR_ counterpart plus 50: EXTATTR_STR 0 →
			/// PERATTR_STR 50 here, and later EXTATTR_HP 100 → PERATTR_HP 150. EXTATTR_ values
			/// 117–131 and 200–201 have no PERATTR_ partner, so adding 50 to them lands outside the
			/// set (EXTATTR_CRIR 117 + 50 = 167, which is not defined).
			/// </summary>
			PERATTR_STR = 50, // 力量
			PERATTR_INT = 51, // 智力
			PERATTR_DEX = 52, // 敏捷
			PERATTR_CON = 53, // 体质
			PERATTR_CRIP = 54, // 暴击
			PERATTR_RESP = 55, // 忍抗
			PERATTR_HITP = 56, // 命中
			PERATTR_DODP = 57, // 闪避
			PERATTR_PENP = 58, // 破抗
			PERATTR_PARP = 59, // 格挡
			EXTATTR_HP = 100, // 血量
			EXTATTR_EATK_MET = 101, // 金攻
			EXTATTR_EATK_WOO = 102, // 木攻
			EXTATTR_EATK_WAT = 103, // 水攻
			EXTATTR_EATK_FIR = 104, // 火攻
			EXTATTR_EATK_EAR = 105, // 土攻
			EXTATTR_EDEF_MET = 106, // 金防
			EXTATTR_EDEF_WOO = 107, // 木防
			EXTATTR_EDEF_WAT = 108, // 水防
			EXTATTR_EDEF_FIR = 109, // 火防
			EXTATTR_EDEF_EAR = 110, // 土防
			EXTATTR_PATK = 111, // 物攻
			EXTATTR_MATK = 112, // 魔攻
			EXTATTR_PDEF = 113, // 物防
			EXTATTR_MDEF = 114, // 魔防
			EXTATTR_PDEF_ANTI = 115, // 无视物防
			EXTATTR_MDEF_ANTI = 116, // 无视魔防
			EXTATTR_CRIR = 117, // 暴击率
			EXTATTR_RESR = 118, // 韧性
			EXTATTR_HITR = 119, // 命中率
			EXTATTR_DODR = 120, // 闪避率
			EXTATTR_PENR = 121, // 穿透率
			EXTATTR_PARR = 122, // 格挡率
			EXTATTR_CRIX = 123, // 暴击倍数
			EXTATTR_PARX = 124, // 格挡倍数
			EXTATTR_DAM_REVISE = 125, // 伤害修正
			EXTATTR_DAM_ANTI = 126, // 伤害抵抗
			EXTATTR_REAL_DAM = 127, // 真实伤害
			EXTATTR_SPEED = 128, // 出手速度
			EXTATTR_TAO = 129, // 罗刹
			EXTATTR_PVPATK = 130, // PVP伤害加成
			EXTATTR_PVPDEF = 131, // PVP伤害减免
			PERATTR_HP = 150, // 血量
			PERATTR_EATK_MET = 151, // 金攻
			PERATTR_EATK_WOO = 152, // 木攻
			PERATTR_EATK_WAT = 153, // 水攻
			PERATTR_EATK_FIR = 154, // 火攻
			PERATTR_EATK_EAR = 155, // 土攻
			PERATTR_EDEF_MET = 156, // 金防
			PERATTR_EDEF_WOO = 157, // 木防
			PERATTR_EDEF_WAT = 158, // 水防
			PERATTR_EDEF_FIR = 159, // 火防
			PERATTR_EDEF_EAR = 160, // 土防
			PERATTR_PATK = 161, // 物攻
			PERATTR_MATK = 162, // 魔攻
			PERATTR_PDEF = 163, // 物防
			PERATTR_MDEF = 164, // 魔防
			PERATTR_PDEF_ANTI = 165, // 无视物防
			PERATTR_MDEF_ANTI = 166, // 无视魔防
			/// <summary>
			/// EXTATTR_ATK and EXTATTR_DEF stand apart from both the 100s and the 150s block, at
			/// 200 and 201.
			/// </summary>
			EXTATTR_ATK = 200, // 攻
			EXTATTR_DEF = 201, // 防
		};

		public enum ActivityType : int
		{// 活动类型
			Boss = 0, // BOSS活动
		};

		/// <summary>
		/// Runs without gaps from FUNCTION_NONE at 0 to ApplyByOne at 43.
		/// </summary>
		public enum FunctionUnlockType : int
		{// 功能解锁的类型
			FUNCTION_NONE = 0, // 无功能
			FUNCTION_MISSION = 1, // 任务
			FUNCTION_EQUIPENHANCE = 2, // 装备强化
			FUNCTION_SKILL = 3, // 技能
			FUNCTION_MOUNTS = 4, // 坐骑
			FUNCTION_ANIMAL = 5, // 灵兽
			FUNCTION_PARTNER = 6, // 伙伴
			FUNCTION_ENCHANT = 7, // 附魔
			FUNCTION_TALISMAN = 8, // 法宝
			FUNCTION_IMMORTAL = 9, // 仙术
			FUNCTION_FASTEXPLORE = 10, // 快速探索
			FUNCTION_ARMY = 11, // 门派
			FUNCTION_FRIEND = 12, // 好友
			FUNCTION_TALENT = 13, // 天赋
			FUNCTION_WORLDBOSS = 14, // 世界BOSS
			FUNCTION_HEROINSTANCE = 15, // 英雄副本
			FUNCTION_CULTURE = 16, // 培养塔
			FUNCTION_TRAINING = 17, // 历练
			FUNCTION_ELITEINSTANCE = 18, // 精英副本
			FUNCTION_GROWBOSS = 19, // 成长福利Boss
			FUNCTION_GROWINGLINE = 20, // 成长之路
			FUNCTION_ARENA = 21, // 竞技场
			FUNCTION_WHEEL = 22, // 幸运转盘
			FUNCTION_REFINESOUL = 23, // 炼魂
			FUNCTION_ONLINE = 24, // 在线奖励
			FUNCTION_RANKING = 25, // 排行榜
			FUNCTION_AUTOFIGHT = 26, // 自动战斗
			FUNCTION_HELPER = 27, // 小助手
			FUNCTION_ADVENTURE = 28, // 奇遇
			FUNCTION_TAVERN = 29, // 居酒屋
			FUNCTION_ISLAND = 30, // 热点
			FUNCTION_SUPPORT = 31, // 支线任务
			FUNCTION_INHERIT = 32, // 追加资质
			FUNCTION_SECONDWEAPON = 33, // 第二武器
			FUNCTION_PETSTAR = 34, // 宠物升星
			FUNCTION_DRAW = 35, // 抽卡
			FUNCTION_FORMATION = 36, // 布阵
			FUNCTION_SECRET_SHOP = 37, // 神秘商店
			FUNCTION_LIMIT_SHOP = 38, // 限时商店
			FUNCTION_FORMATION_POSITION_1 = 39, // 2号阵位
			FUNCTION_FORMATION_POSITION_2 = 40, // 3号阵位
			FUNCTION_BATTLE_ARMY = 41, // 军团战
			FUNCTION_BATTLE_ARENA = 42, // 战报
			// A function whose activity reward counts once (ActivityManager.CalculateReward); no table
			// names this type, so the value is chosen.
			ApplyByOne = 43,
		};

		/// <summary>
		/// These numbers do not match ShopType even where the names pair up: NPCFUNC_EXCHANGE is 5
		/// while SHOP_EXCHANGE is 2, and NPCFUNC_EXCHANGE1 is 7 while SHOP_EXCHANGE1 is 5.
		/// Converting between the two therefore needs an explicit mapping, because a cast keeps the
		/// number.
		/// </summary>
		public enum NPCFuncType : int
		{// NPC功能类型
			NPCFUNC_NONE = 0, // 无功能
			NPCFUNC_PARTNER = 1, // 伙伴
			NPCFUNC_ITEM = 2, // 道具
			NPCFUNC_SKILL = 3, // 技能
			NPCFUNC_SECRET = 4,
			NPCFUNC_EXCHANGE = 5,
			NPCFUNC_LIMIT = 6,
			NPCFUNC_EXCHANGE1 = 7, // 兑1
			NPCFUNC_EXCHANGE2 = 8, // 兑2
			NPCFUNC_EXCHANGE3 = 9, // 兑3
		};

		public enum NormalAtkType : int
		{// 普攻类型
			Physics = 1, // 物理攻击
			Magic = 2, // 技能攻击
			Cure = 3, // 治疗
		};

		public enum EffectType : int
		{// 削弱增幅类型
			EFFECT_EXP = 1, // 经验
			EFFECT_MONEY = 2, // 金钱
			EFFECT_CRYSTAL = 3, // 水晶
			EFFECT_POTENTIAL = 4, // 潜力
			EFFECT_HPGROWTH = 5, // 气血成长
			EFFECT_PATKGROWTH = 6, // 物攻成长
			EFFECT_PDEFGROWTH = 7, // 物防成长
			EFFECT_MATKGROWTH = 8, // 魔攻成长
			EFFECT_MDEFGROWTH = 9, // 魔防成长
			EFFECT_ENERGY_START = 10, // 怒气初始
			EFFECT_ENERGY_SKILL = 11, // 怒气技能
			EFFECT_HUMAN_DRAGON = 12, // 人族与龙族战斗力
			EFFECT_IMMORTAL_ANIMAL = 13, // 仙族与兽族战斗力
			EFFECT_MONSTER_MACHINE = 14, // 妖族与机巧战斗力
			EFFECT_DRANKLIFE = 15, // 神皇杀戮值配置表，craft.xml中kill字段
		};

		public enum PassiveSkillRange : int
		{// 被动技能影响范围
			Player = 0, // 只对玩家自身
			Partner = 1, // 只对玩家以及玩家的上阵伙伴
			Everyone = 2, // 双方全体单位
		};

		public enum SkillRule : int
		{// 技能范围规则
			Front = 1, // 前
			Middle = 2, // 中
			Back = 3, // 后
			Nearby_Column = 4, // 邻列
			Random = 5, // 随机
			Hp = 6, // 搜血
		};

		public enum SkillRange : int
		{// 技能范围
			Single = 1, // 单体
			Two = 2, // 2个
			Three = 3, // 3个
			Four = 4, // 4个
			All = 5, // 全体
			Row = 6, // 横排
			Column = 7, // 纵排
			Center = 8, // 中心
		};

		public enum SkillType : int
		{// 技能类型
			Damage = 1, // 伤害
			Heal = 2, // 治疗
			Impair = 3, // 削弱
		};

		public enum WeaponType : int
		{// 武器类型
			Gun = 1, // 枪
			Sword = 2, // 剑
			DualWield = 3, // 双手
			Wand = 4, // 魔杖
			TwoHanded = 5, // 暗器
			Gloves = 6, // 无
			Empty = 7, // 自定义附魔专用
			F = 8, // 古剑专用
		};

		public enum EthnicityType : int
		{// 种族
			Human = 0, // 人族
			Monster = 1, // 妖族
			Immortal = 2, // 仙族
			Machine = 3, // 机巧
			Animal = 4, // 兽族
			Dragon = 5, // 龙族
		};

		public enum PartnerQualityType : int
		{// 军团品质
			Green = 0, // 绿色
			Blue = 1, // 蓝色
			Purple = 2, // 紫色
			Golden = 3, // 金色
		};

		public enum EquipSlot : int
		{// 装备类别
			Weapon = 1, // 武器
			Head = 2, // 头
			Body = 3, // 身体
			Leg = 4, // 腿
			Shoe = 5, // 鞋
			Ring = 6, // 戒指
			Necklace = 7, // 项链
			Ear = 8, // 耳环
			Bracelet = 9, // 手镯
		};

		public enum EquipType : int
		{// 装备类型
			EquipWeapon = 0, // 武器
			EquipArmor = 1, // 防具
			EquipJewelry = 2, // 饰品
		};

		public enum ItemType : int
		{// 道具类型
			IT_Material = 1, // 物料
			IT_Equipment = 2, // 装备
			IT_Enchant = 3, // 附魔
			IT_Treasure = 4, // 聚宝
			IT_Consum = 5, // 消耗
			IT_Mission = 6, // 任务
			IT_Merge = 7, // 碎片
			IT_SkillBook = 8, // 技能书
			IT_MOUNTS = 9, // 坐骑
			IT_PARTNER = 10, // 伙伴
			IT_PARTNER_CHIP = 11, // 伙伴碎片
			IT_Talisman = 12, // 法宝
		};

		/// <summary>
		/// Values jump from AUTO_BATTLE_CD_TIME at 6 to EXPLORE_START_INDEX at 10, leaving 7–9
		/// undefined.
		/// </summary>
		public enum PairType : int
		{// 配对类型
			CULTURE_ATTR_RMB_MAX = 1, // 培养属性人民币上限
			CULTURE_ATTR_RMB_MIN = 2, // 培养属性人民币下限
			CULTURE_ATTR_MONEY_MAX = 3, // 培养属性金钱上限
			CULTURE_ATTR_MONEY_MIN = 4, // 培养属性金钱下限
			SHOP_LIMIT_BUY_CD_TIME = 5, // 商店限时物品抢购后，冷却的时间
			AUTO_BATTLE_CD_TIME = 6, // 自动战斗每次战斗的时间间隔
			EXPLORE_START_INDEX = 10, // 快速探索系数1
			EXPLORE_QUESTION_INDEX = 11, // 快速探索系数2
			EXPLORE_ANSWER_INDEX = 12, // 快速探索系数3
			ISLAND_ClEAR_INDEX = 13, // 热点 间隔时间
			ISLAND_START_INDEX = 14, // 热点出现几率 开始阶段
			ISLAND_END_INDEX = 15, // 热点出现几率 结束阶段
			ISLAND_CD_TIME = 16, // 热点 冷却时间(CD)
		};

		public enum BattleReminders : int
		{// 战力红点提示
			BATTLE_REMINDERS_PARTNER_NUM = 1, // 军团数量限定
			BATTLE_REMINDERS_EQUIP_WEAR = 2, // 装备穿戴
			BATTLE_REMINDERS_SKILL_USE = 3, // 技能使用
			BATTLE_REMINDERS_EQUIP_ENHANCE = 4, // 装备强化
			BATTLE_REMINDERS_SKILL_UPGRADE = 5, // 技能学习
			BATTLE_REMINDERS_ANIMAL = 6, // 灵兽探索
			BATTLE_REMINDERS_MOUNTS = 7, // 坐骑
			BATTLE_REMINDERS_CULTURE = 8, // 培养
			BATTLE_REMINDERS_TALENT = 9, // 天赋
			BATTLE_REMINDERS_TALISMAN = 10, // 法宝孕养
			BATTLE_REMINDERS_EQUIP_ENCHANT = 11, // 装备附魔
			BATTLE_REMINDERS_IMMORTAL = 12, // 仙术
		};
	}
}
namespace SerializedRecords
{
	/// <summary>
	/// Same shape as GameConstants2: the constructors run Initialize, and the byte[] constructor
	/// calls Deserialize, whose reader overload reads nothing.
	/// </summary>
	public class ActivityRecord : Runtime2.MessageBase
	{
		int code;
		public int GetCode() { return code; }
		public ActivityRecord() {
			Bootstrapper.Bootstrap3.Initialize();
		}public ActivityRecord(byte[] data) {
			Bootstrapper.Bootstrap3.Initialize();Deserialize(data);
		}
		public byte[] Serialize() {
			MemoryStream stream = new MemoryStream();BinaryWriter writer = new BinaryWriter(stream);Serialize(writer);return stream.ToArray();
		}
		public void Serialize(BinaryWriter writer) {
		}
		public void Deserialize(byte[] data) {
			BinaryReader reader = new BinaryReader(new MemoryStream(data));Deserialize(reader, data.Length);
		}
		public void Deserialize(BinaryReader reader, int remaining) {
		}
	}
}
namespace SerializedValues
{
	/// <summary>
	/// Same empty message shape as ActivityRecord, with a flags field exposed through GetFlags.
	/// </summary>
	public class EventRecord : Runtime2.MessageBase
	{
		int flags;
		public int GetFlags() { return flags; }
		public EventRecord() {
			Bootstrapper.Bootstrap3.Initialize();
		}public EventRecord(byte[] data) {
			Bootstrapper.Bootstrap3.Initialize();Deserialize(data);
		}
		public byte[] Serialize() {
			MemoryStream stream = new MemoryStream();BinaryWriter writer = new BinaryWriter(stream);Serialize(writer);return stream.ToArray();
		}
		public void Serialize(BinaryWriter writer) {
		}
		public void Deserialize(byte[] data) {
			BinaryReader reader = new BinaryReader(new MemoryStream(data));Deserialize(reader, data.Length);
		}
		public void Deserialize(BinaryReader reader, int remaining) {
		}
	}
}
namespace SerializedFlags
{
	/// <summary>
	/// Same empty message shape as ActivityRecord, with a level field exposed through GetLevel.
	/// </summary>
	public class ItemRecord : Runtime2.MessageBase
	{
		int level;
		public int GetLevel() { return level; }
		public ItemRecord() {
			Bootstrapper.Bootstrap3.Initialize();
		}public ItemRecord(byte[] data) {
			Bootstrapper.Bootstrap3.Initialize();Deserialize(data);
		}
		public byte[] Serialize() {
			MemoryStream stream = new MemoryStream();BinaryWriter writer = new BinaryWriter(stream);Serialize(writer);return stream.ToArray();
		}
		public void Serialize(BinaryWriter writer) {
		}
		public void Deserialize(byte[] data) {
			BinaryReader reader = new BinaryReader(new MemoryStream(data));Deserialize(reader, data.Length);
		}
		public void Deserialize(BinaryReader reader, int remaining) {
		}
	}
}
// 数据类型
namespace Shops
{
	public class ShopEntry : Runtime2.MessageBase
	{
		/// <summary>
		/// Holds the cached result of ComputeSize. A value of 0 means "not yet computed", which is
		/// why the id property and every Set method reset it to 0.
		/// </summary>
		int cachedSize;
		/// <summary>
		/// id is a property while the other fields use Get/Set methods, but both write paths clear
		/// cachedSize in the same way.
		/// </summary>
		public int id {
			get { return idValue; }
			set {
				idValue = value;
				cachedSize = 0;
			}
		}
		int idValue;
		GameDefinitions.GameConstants2.ShopType shopType;
		public GameDefinitions.GameConstants2.ShopType GetShopType() { return shopType; }
		public void SetShopType(GameDefinitions.GameConstants2.ShopType value) {
			shopType = value;
			cachedSize = 0;
		}
		int firstValue;
		public int GetFirstValue() { return firstValue; }
		public void SetFirstValue(int value) {
			firstValue = value;
			cachedSize = 0;
		}
		int secondValue;
		public int GetSecondValue() { return secondValue; }
		public void SetSecondValue(int value) {
			secondValue = value;
			cachedSize = 0;
		}
		int thirdValue;
		public int GetThirdValue() { return thirdValue; }
		public void SetThirdValue(int value) {
			thirdValue = value;
			cachedSize = 0;
		}
		int fourthValue;
		public int GetFourthValue() { return fourthValue; }
		public void SetFourthValue(int value) {
			fourthValue = value;
			cachedSize = 0;
		}
		public ShopEntry() {
			Bootstrapper.Bootstrap3.Initialize();
		}public ShopEntry(byte[] data) {
			Bootstrapper.Bootstrap3.Initialize();Deserialize(data);
		}
		/// <summary>
		/// Sums the varint sizes of the six tag/value pairs in the same order Serialize writes
		/// them, and caches the total until a setter clears it. Any change to the fields needs
		/// matching edits here, in Serialize and in Deserialize's switch, or the size will disagree
		/// with the bytes written.
		/// </summary>
		public int ComputeSize() {
			if (cachedSize == 0) {
				// Each tag constant is the field number shifted left by three, with the low bits
				// zero: 8 = 1 << 3 for id, 16 = 2 << 3 for the shop type, up to 48 = 6 << 3 for
				// the fourth value. Deserialize undoes this with tag >> 3.
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8); // key id
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(id);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16); // key type
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int)GetShopType());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetFirstValue());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(32);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetSecondValue());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(40);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetThirdValue());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(48);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetFourthValue());
			} return cachedSize;
		}
		public byte[] Serialize() {
			MemoryStream stream = new MemoryStream();BinaryWriter writer = new BinaryWriter(stream);Serialize(writer);return stream.ToArray();
		}
		/// <summary>
		/// Writes all six fields unconditionally, zero values included, each as a tag varint
		/// followed by a value varint; the shop type is written as its int value.
		/// </summary>
		public void Serialize(BinaryWriter writer) {
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // key id
			App.Net.Codec.VarintCodec.WriteVarint32(writer, id);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 16); // key type
			App.Net.Codec.VarintCodec.WriteVarint32(writer, (int)GetShopType());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetFirstValue());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 32);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetSecondValue());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 40);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetThirdValue());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 48);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetFourthValue());
		}
		public void Deserialize(byte[] data) {
			BinaryReader reader = new BinaryReader(new MemoryStream(data));Deserialize(reader, data.Length);
		}
		/// <summary>
		/// Loops while remaining is positive, subtracting the count that each ReadVarint32 returns,
		/// once for the tag and once for the value. remaining must therefore start as the length of
		/// the encoded message, which Deserialize(byte[]) arranges with data.Length. Fields may
		/// arrive in any order, and a repeated field number overwrites the earlier value.
		/// </summary>
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
				// Shifting drops the low three bits of the tag, so a tag of 40 gives field 5, the
				// third value.
				byte fieldNumber = (byte)(tag>>3);
				int enumValue;
				switch (fieldNumber) {
					case 1:
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out idValue));
						break;
					case 2:
						// The value goes through the int enumValue because an out argument must
						// match its parameter type exactly. The cast accepts numbers outside
						// ShopType too, so 9 becomes an unnamed ShopType value.
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out enumValue));
						shopType = (GameDefinitions.GameConstants2.ShopType)enumValue;
						break;
					case 3:
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out firstValue));
						break;
					case 4:
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out secondValue));
						break;
					case 5:
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out thirdValue));
						break;
					case 6:
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out fourthValue));
						break;
				}
			}
		}
	}
}
namespace Conditions
{
	public class ConditionEntry : Runtime2.MessageBase
	{
		/// <summary>
		/// Follows the same rule as ShopEntry: 0 means the size is uncomputed, and the number
		/// property and both Set methods reset it.
		/// </summary>
		int cachedSize;
		int numberValue;
		public int number {
			get { return numberValue; }
			set {
				numberValue = value;
				cachedSize = 0;
			}
		}
		GameDefinitions.GameConstants2.ConditionType conditionType;
		public GameDefinitions.GameConstants2.ConditionType GetConditionType() { return conditionType; }
		public void SetConditionType(GameDefinitions.GameConstants2.ConditionType value) {
			conditionType = value;
			cachedSize = 0;
		}
		int threshold;
		public int GetThreshold() { return threshold; }
		public void SetThreshold(int value) {
			threshold = value;
			cachedSize = 0;
		}
		public ConditionEntry() {
			Bootstrapper.Bootstrap3.Initialize();
		}public ConditionEntry(byte[] data) {
			Bootstrapper.Bootstrap3.Initialize();Deserialize(data);
		}
		/// <summary>
		/// Sums three tag/value pairs: tag 8 for number, 16 for the condition type and 24 for the
		/// threshold, which are fields 1 to 3 after tag &gt;&gt; 3.
		/// </summary>
		public int ComputeSize() {
			if (cachedSize == 0) {
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(8); // key number
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(number);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(16); // key type
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32((int)GetConditionType());
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(24);
				cachedSize += App.Net.Codec.VarintCodec.VarintSize32(GetThreshold());
			} return cachedSize;
		}
		public byte[] Serialize() {
			MemoryStream stream = new MemoryStream();BinaryWriter writer = new BinaryWriter(stream);Serialize(writer);return stream.ToArray();
		}
		/// <summary>
		/// Writes in the same order ComputeSize measures. The condition type is written as its int
		/// value, so CONDITION_LV goes out as 101.
		/// </summary>
		public void Serialize(BinaryWriter writer) {
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 8); // key number
			App.Net.Codec.VarintCodec.WriteVarint32(writer, number);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 16); // key type
			App.Net.Codec.VarintCodec.WriteVarint32(writer, (int)GetConditionType());
			App.Net.Codec.VarintCodec.WriteVarint32(writer, 24);
			App.Net.Codec.VarintCodec.WriteVarint32(writer, GetThreshold());
		}
		public void Deserialize(byte[] data) {
			BinaryReader reader = new BinaryReader(new MemoryStream(data));Deserialize(reader, data.Length);
		}
		/// <summary>
		/// Uses the same loop as ShopEntry.Deserialize, over three fields. The condition type
		/// arrives through enumValue and is cast, so an unknown number is kept as it is rather than
		/// rejected.
		/// </summary>
		public void Deserialize(BinaryReader reader, int remaining) {
			while (remaining > 0) {
				int tag;
				remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out tag));
				byte fieldNumber = (byte)(tag>>3);
				int enumValue;
				switch (fieldNumber) {
					case 1:
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out numberValue));
						break;
					case 2:
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out enumValue));
						conditionType = (GameDefinitions.GameConstants2.ConditionType)enumValue;
						break;
					case 3:
						remaining -= (App.Net.Codec.VarintCodec.ReadVarint32(reader, out threshold));
						break;
				}
			}
		}
	}
}
