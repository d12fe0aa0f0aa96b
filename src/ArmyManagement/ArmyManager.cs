/*
 * Gathers the player's army-related server records, each stored by its own setter, and exposes
 * them through getters and derived checks. The constructor builds one ArmyUnit per ArmyTech table
 * item. SetTarget and SetLeaderAndRefresh later recompute those units in place.
 * SetLeaderAndRefresh reads the capacity score, so SetCapacity must run before it. Getters that
 * dereference a record without a null check need their setter called first. The null-guarded
 * checks return 0, -1, false or "full" when a record is missing.
 */
using System.Collections.Generic;
using App;
using App.Localization;
using App.Profiles2;
using App.Text2;
using ItemMessages2;
using LevelProgress;
using PlayerInfo;
using PlayerStatus;
using Wire.Cart;
using Wire.Catalog2;
using Wire.Ledger2;
using Wire.Profile2;
using Wire.Roster2;
using Wire.Stamp;

namespace ArmyManagement
{
	public class ArmyManager 
	{
		LedgerBook _group;
		PlayerProfile2 _target;
		CatalogIndex _formation;
		RosterSheet _march;
		ProfileRecord _capacity;
		StampRecord _owner;
		public CartState ArmyLeader;
		/// <summary>
		/// One unit per ArmyTech item, in table order; the list object is never replaced, so
		/// callers of GetUnits see every later refresh.
		/// </summary>
		List<ArmyUnit> _units;
		//单位类型
		BaseArmyType _armyType;
		//设置编制的枚举,用来判断编制的类型
		public enum BaseArmyType
		{
			MyArmy = 0,        	//自己的编制集合
			MyArmySet = 1,		//某个编制
			OtherArmy = 2,		//他人的编制集合
		}

		/// <summary>
		/// Needs the data manager loaded; each unit starts at level 0, and only the kind-1 unit
		/// starts active.
		/// </summary>
		public ArmyManager()
		{
			_units = new List<ArmyUnit>();
			List<ItemInfo> unitInfos = GameGlobals.GetInstance().GetDataManager().ArmyTech().GetItems();
			for (int i = 0; i < unitInfos.Count; i++) {
				_units.Add(new ArmyUnit(unitInfos[i], 0));
			}
		}

		public BaseArmyType GetArmyType()
		{
			return _armyType;
		}

		public void SetArmyType(BaseArmyType armyType)
		{
			_armyType = armyType;
		}

		public void SetGroup(LedgerBook group)
		{
			_group = group;
		}

		/// <summary>
		/// Outside OtherArmy mode the kind-1 unit gets the target's level with tech level 0, so its
		/// Power becomes 0 and its tooltip shows the target level.
		/// </summary>
		public void SetTarget(PlayerProfile2 target)
		{
			_target = target;
			if (GetArmyType() != BaseArmyType.OtherArmy) {
				ArmyUnit s = _units.Find (s1 => s1.Kind == 1);
				if (s != null) {
					s.Refresh(0,target.Level,true);
				}
			}
		}

		public void SetFormation(CatalogIndex formation)
		{
			_formation = formation;
		}

		public void SetMarch(RosterSheet march)
		{
			_march = march;
		}

		/// <summary>
		/// A unit whose kind matches a leader line's server id takes that line's lv as tech level
		/// and exp as level. Any other unit gets the capacity score for both: with score 3 it
		/// becomes Refresh(3, 3, true) and Power reads attribute 8. Every unit ends up active.
		/// Needs leader non-null and _capacity set.
		/// </summary>
		public void SetLeaderAndRefresh(CartState leader)
		{
			ArmyLeader = leader;
			int score = GetCapacityValue();
			foreach (ArmyUnit unit in _units) {
				LevelProgressData tech = leader.GetLines().Find(t => t.GetServerId() == unit.Kind);
				if (tech != null) {
					unit.Refresh(tech.lv, tech.exp, true);
				} else {
					unit.Refresh(score, score, true);
				}
			}
		}

		public void SetCapacity(ProfileRecord capacity)
		{
			_capacity = capacity;
		}

		public void SetOwner(StampRecord owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Dereferences ArmyLeader, so a leader must have been set first.
		/// </summary>
		public int GetLeaderAttack()
		{
			return ArmyLeader.GetDiscount();
		}

		public int GetLeaderDefense()
		{
			if (ArmyLeader != null) {
				return ArmyLeader.GetTotal();
			}
			return 0;
		}

		public List<PlayerStatusData> GetGroupUnits()
		{
			return _group.GetEntries();
		}

		public PlayerProfile2 GetTarget()
		{
			return _target;
		}

		public int GetCapacityValue()
		{
			return _capacity.GetScore();
		}

		public RosterSheet GetMarch()
		{
			return _march;
		}

		public ProfileRecord GetCapacityInfo()
		{
			return _capacity;
		}

		public List<ArmyUnit> GetUnits()
		{
			return _units;
		}

		public List<PlayerInfoData> GetFormationSlots()
		{
			return _formation.GetItems();
		}

		/// <summary>
		/// 0 when no group record has been set.
		/// </summary>
		public int GetGroupCount()
		{
			if (_group != null) {
				return _group.GetSecondary();
			}
			return 0;
		}

		public StampRecord GetOwner()
		{
			return _owner;
		}

		/// <summary>
		/// Full when the tertiary count equals the secondary count; a missing group also reports
		/// full.
		/// </summary>
		public bool IsGroupFull()
		{
			return _group == null || _group.GetTertiary() == _group.GetSecondary();
		}

		public bool IsFormationFull()
		{
			// Same rule as IsGroupFull, applied to the formation catalog.
			return _formation == null || _formation.GetTertiary() == _formation.GetSecondary();
		}

		public bool HasCapacityUsed()
		{
			return _capacity != null && _capacity.GetLevel() != 0;
		}

		// The player's own army under the names the army views use: the capacity record is the
		// army's info (its kind is the army id, a non-zero level means the player is in an army,
		// rank 1 is the leader's title), the march roster lists the members and the target is
		// the army's profile.
		public ProfileRecord GetArmyInfo()
		{
			return GetCapacityInfo();
		}

		public RosterSheet GetMemberInfo()
		{
			return GetMarch();
		}

		public PlayerProfile2 GetProfile()
		{
			return GetTarget();
		}

		public bool HasArmy()
		{
			return HasCapacityUsed();
		}

		public bool IsMyArmy()
		{
			return HasCapacityUsed();
		}

		public bool IsLeader()
		{
			return IsRallyActive();
		}

		public int GetArmyId()
		{
			return _capacity != null ? _capacity.GetKind() : 0;
		}

		public int GetId()
		{
			return GetArmyId();
		}

		/// <summary>
		/// Returns -1 without a capacity record, which keeps that case apart from a real level of
		/// 0.
		/// </summary>
		public int GetCapacityUsed()
		{
			if (_capacity == null) {
				return -1;
			}
			return _capacity.GetLevel();
		}

		/// <summary>
		/// True only with a non-zero level and rank 1; IsRallyStarted applies the identical test.
		/// </summary>
		public bool IsRallyActive()
		{
			return _capacity != null && _capacity.GetLevel() != 0 && _capacity.GetRank() == 1;
		}

		public bool IsRallyStarted()
		{
			return _capacity != null && _capacity.GetLevel() != 0 && _capacity.GetRank() == 1;
		}

		/// <summary>
		/// Titles 1, 2, 3 and 500 map to fixed localization keys; any other value gives an empty
		/// string.
		/// </summary>
		public string GetGuildTitleText(int title)
		{
			TextLocalizer text = GameGlobals.GetInstance().GetCurrentUserData();
			switch (title) {
			case 1:
				return text.Localize("juntuan-tuanzhang");
			case 2:
				return text.Localize("juntuan-futuanzhang");
			case 500:
				return text.Localize("juntuan-rongyuzhanglao");
			case 3:
				return text.Localize("juntuan-chengyuan");
			default:
				return "";
			}
		}

		/// <summary>
		/// One tech table row together with its current levels, derived power and display texts,
		/// all rewritten together by Refresh.
		/// </summary>
		public class ArmyUnit
		{
			public ItemInfo Template;
			public int Kind;
			public int Level;
			public int Power;
			public bool IsActive;
			public int TechLevel;
			public string Tooltip;
			public string Subtitle;

			public ArmyUnit(ItemInfo template, int level = 0)
			{
				Template = template;
				Kind = Template.GetId();
				Refresh(0, level, Kind == 1);
			}

			/// <summary>
			/// TechLevel must be assigned before GetPower runs, because power is read from it. The
			/// tooltip shows Level for kind 1 and TechLevel for other kinds, prefixed with the
			/// green colour.
			/// </summary>
			public void Refresh(int techLevel, int level, bool active)
			{
				Level = level;
				TechLevel = techLevel;
				IsActive = active;
				Power = GetPower();
				TextLocalizer text = GameGlobals.GetInstance().GetCurrentUserData();
				if (Kind == 1) {
					Tooltip = text.Localize("juntuan-dengji") + " : " + text.LocalizeFormat("huoban-dengji", new object[]{"lv", ColorPalette.GreenColor + Level});
				} else {
					Tooltip = text.Localize("juntuan-dengji") + " : " + text.LocalizeFormat("huoban-dengji", new object[]{"lv", ColorPalette.GreenColor + TechLevel});
				}
				Subtitle = GetDescription();
			}

			/// <summary>
			/// Tech level n from 1 to 10 reads attribute n + 5, so level 4 gives attribute 9; 0 and
			/// any other value give 0.
			/// </summary>
			private int GetPower()
			{
				switch (TechLevel) {
				case 1:
					return Template.GetAttribute6();
				case 2:
					return Template.GetAttribute7();
				case 3:
					return Template.GetAttribute8();
				case 4:
					return Template.GetAttribute9();
				case 5:
					return Template.GetAttribute10();
				case 6:
					return Template.GetAttribute11();
				case 7:
					return Template.GetAttribute12();
				case 8:
					return Template.GetAttribute13();
				case 9:
					return Template.GetAttribute14();
				case 10:
					return Template.GetAttribute15();
				default:
					return 0;
				}
			}

			/// <summary>
			/// For id 1, the base description gets a formatted suffix with the leader defense of
			/// the local player's global army, not of this instance, when that army exists.
			/// </summary>
			private string GetDescription()
			{
				string description;
				if (Template.GetId() == 1 && GameGlobals.GetInstance().GetLocalPlayerState().Army != null) {
					description = Template.des + GameGlobals.GetInstance().GetCurrentUserData().LocalizeFormat("juntuan-yinzhuanshangxian", new object[]{"num", GameGlobals.GetInstance().GetLocalPlayerState().Army.GetLeaderDefense()});
				} else {
					description = Template.des;
				}
				return description;
			}
		}
	}
}
