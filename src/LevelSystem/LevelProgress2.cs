using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace LevelSystem {
/// <summary>
/// Login-tier data; most accessors read the profile row for the current level.
/// </summary>
public class LevelProgress2: AbstractModels.ModelBase {
	private const int MIN_LOGIN_STRIP_LV = 1;

	private int _Lv;
	private int _Exp;
	
	public List<Profiles.Layout2> RewardItems;
	public Protocol.Stats.StatBlock2 Source;
	public int Sequence;
	// The VIP panel names the reward list ApplyRewards stores its charge rules.
	public List<Profiles.Layout2> ChargeRules { get { return RewardItems; } }
	
	public int Level
	{
		get { return _Lv; }
	}
	
	public int Exp
	{
		get { return _Exp; }
	}

	// Callers name Level Lv.
	public int Lv
	{
		get { return _Lv; }
	}
	
	/// <summary>
	/// The VIP level the player was last shown: set by the first currency info and by the
	/// recharge notice once its level-up box is confirmed.
	/// </summary>
	public int VipLevel;

	/// <summary>
	/// The recharge the last currency info added: its exp minus the exp before it (0 for the
	/// first one after login).
	/// </summary>
	public int RechargeAmount
	{
		get { return rechargeAmount; }
	}

	private int rechargeAmount;
	private bool progressLoaded;

	public LevelProgress2()
	{
		RewardItems = new List<Profiles.Layout2>();
	}

	/// <summary>
	/// Looks up by level, so LoadProgress must run first for the row to exist.
	/// </summary>
	private App.Config.Profiles.ProfileStats GetLoginStrip()
	{
		return App.GameGlobals.Instance().GetDataManager().GetProfileTable().GetItem(_Lv).Value;
	}

	public bool IsFirstFlagSet()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat03() == 1;
	}

	public bool IsSecondFlagSet()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat04() == 1;
	}

	public bool HasPositiveCount()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat13() >= 1;
	}

	public bool IsFourthFlagSet()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat08() == 1;
	}
	
	public void LoadProgress(Protocol.Stats.StatBlock2 argv)
	{
		Source = argv;
		int previousExp = _Exp;
		_Exp = argv.Value2();
		rechargeAmount = progressLoaded ? _Exp - previousExp : 0;
		ItemWrappers.ItemRef<App.Config.Profiles.ProfileStats> currRow = App.GameGlobals.Instance().GetDataManager().GetProfileTable().FindByExp(_Exp);
		// The level comes from the row matched by exp, not from the payload directly.
		_Lv = currRow.Value.GetStat01();
		if (!progressLoaded)
		{
			VipLevel = _Lv;
			progressLoaded = true;
		}
	}
	
	public void ApplyRewards(Protocol.Items.ItemList2 argv)
	{
		RewardItems = argv.Entries();
	}
	
	public int GetThresholdA()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat09();
	}
	
	/// <summary>
	/// Defaults to 10; rows of group 6004 whose requirement the level meets overwrite it in table
	/// order, so the last qualifying row wins.
	/// </summary>
	public int GetSpecialLimit()
	{
		int maxLv = 10;
		List<ItemWrappers.ItemRef<App.Net.Pairs.RankedEntry>> rows = App.GameGlobals.Instance().GetDataManager().GetRankedEntryTable().GetItemsByGroup(6004);
		for(int i=0; i<rows.Count; i++)
		{
			if(_Lv >= rows[i].Value.GetExtraInt2())
			{
				maxLv = rows[i].Value.GetExtraInt3();
			}
		}
		return maxLv;
	}
	
	public int GetBonusValue()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat11();
	}

	public bool IsFlagSeven()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat14() == 1;
	}

	public bool IsFlagEight()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat15() == 1;
	}

	/// <summary>
	/// Scans levels up to 11 for the first with a higher threshold; -1 if none.
	/// </summary>
	public int FindNextLevel()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		for (int i = Level + 1; i < 12; ++i)
		{
			ItemWrappers.ItemRef<App.Config.Profiles.ProfileStats> nextRow = App.GameGlobals.Instance().GetDataManager().GetProfileTable().GetItem(i);
			if (nextRow != null)
			{
				if (nextRow.Value.GetStat09() > row.GetStat09())
				{
					return i;
				}
			}
		}
		return -1;
	}

	public bool IsFlagNine()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat16() == 1;
	}

	public bool IsFlagTen()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat12() == 1;
	}
	
	// How many boosts the island battle allows at this VIP level: a column of the VIP row that no
	// other reader names (the column is chosen; nothing in the code tells which it is).
	public int GetMaxInspireCount()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat05();
	}

	public int GetCountValue()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat13();
	}
	
	public int GetTotalValue()
	{
		App.Config.Profiles.ProfileStats row = GetLoginStrip();
		return row.GetStat18();
	}

	/// <summary>
	/// The largest bag the player can reach: the level's base capacity (GetTotalValue, which the
	/// currency info makes the bag's capacity before bought places are added) plus one place for
	/// each bag expansion the table offers, as the partner warehouse grows by one per expansion.
	/// </summary>
	public int GetMaxBagSize()
	{
		return GetTotalValue() + App.GameGlobals.Instance().GetDataManager().BagExtend().Count;
	}
	
	public int GetValueForCurrentLevel(int lv)
	{
		return GetValueForLevel(lv, Level);
	}

	public int GetMaxThreshold(int lv)
	{
		ItemWrappers.ItemRef<App.Net.Events.TimedEvent> rsp = App.GameGlobals.Instance().GetDataManager().GetTimedEventTable().GetItem(lv);
		if(rsp == null)
		{
			return 0;
		}
		
		List<ItemWrappers.ItemRef<App.Net.Pairs.RankedEntry>> rows = App.GameGlobals.Instance().GetDataManager().GetRankedEntryTable().GetItemsByGroup(lv);
		int val = 0;
		foreach( ItemWrappers.ItemRef<App.Net.Pairs.RankedEntry> row in rows )
		{
			// Ties also overwrite, leaving the largest requirement; 0 when the group is empty.
			if(row.Value.GetExtraInt2() >= val)
			{
				val = row.Value.GetExtraInt2();
			}
		}
		
		return val;
	}

	/// <summary>
	/// Exact match returns its value; otherwise the row before the first higher one; the base value
	/// when the first row is already higher. Assumes rows ascend by requirement.
	/// </summary>
	public static int GetValueForLevel(int lv, int valueLv)
	{
		ItemWrappers.ItemRef<App.Net.Events.TimedEvent> rsp = App.GameGlobals.Instance().GetDataManager().GetTimedEventTable().GetItem(lv);
		if(rsp == null)
		{
			return 0;
		}
		int exper = rsp.Value.GetExtraInt5();
		
		List<ItemWrappers.ItemRef<App.Net.Pairs.RankedEntry>> rows = App.GameGlobals.Instance().GetDataManager().GetRankedEntryTable().GetItemsByGroup(lv);
		if(rows == null)
		{
			return exper;
		}
		
		ItemWrappers.ItemRef<App.Net.Pairs.RankedEntry> upRow = null;
		for(int i = 0; i < rows.Count(); ++i)
		{
			ItemWrappers.ItemRef<App.Net.Pairs.RankedEntry> row = rows[i];
			if(row.Value.GetExtraInt2() == valueLv)
			{
				return row.Value.GetExtraInt3();
			}
			
			if(row.Value.GetExtraInt2() > valueLv)
			{
				if(upRow != null)
				{
					return upRow.Value.GetExtraInt3();
				}
				
				return exper;
			}
			
			upRow = row;
		}
		
		// Past every row the last row's value is returned; the base value only when there are no rows.
		if(upRow != null)
		{
			return upRow.Value.GetExtraInt3();
		}
		return exper;
	}

	// Whether this VIP level grants the third (ultra) battle speed: the battle round panel's
	// speed button and battle tips read it. The flag column is chosen (the one flag of the row,
	// IsFlagTen, that no other reader names); nothing in the code tells which it is.
	public bool CanUseUltraSpeed()
	{
		return IsFlagTen();
	}

	public bool UseUltraSpeed()
	{
		return CanUseUltraSpeed();
	}
}
}
