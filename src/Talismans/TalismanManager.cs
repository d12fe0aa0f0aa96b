/*
 * Keeps a table of talisman entries keyed by index, built from catalog responses, and derives
 * lists, sort orders, a power figure and display texts from it and the config tables.
 * UpdateTalismans must run first: it stores the response that the count getters read, and applies
 * its removals and entries to the table. The list methods filter entries by GetPower (1 or 2) and
 * by GetExp, then sort them or map them to config items or item records. CalculateTalismanPower
 * totals the records of heroes standing in two formation slots.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Talismans;

namespace Talismans{
public class TalismanManager:AbstractModels.ModelBase {
	private Messages.Catalog2.Catalog3 _TalismanDetailResponse;
	/// <summary>
	/// Keyed by each entry's index field.
	/// </summary>
	private Dictionary<int,Talisman2> _TalismanInfo;
	
	public TalismanManager()
	{
		_TalismanInfo = new Dictionary<int, Talisman2>();

	}

	public void UpdateTalismans(Messages.Catalog2.Catalog3 rsp)
	{
		_TalismanDetailResponse = rsp;
		
		// Removals run before the upserts, so an index that is both listed for removal and present
		// in the entries ends up present, holding the new entry.
		foreach( int key in _TalismanDetailResponse.GetCodes() )
		{
			if(_TalismanInfo.ContainsKey(key))
			{
				_TalismanInfo.Remove(key);
			}
		}
		
		foreach( Talisman2 tlm in _TalismanDetailResponse.GetEntries() )
		{
			if(!_TalismanInfo.ContainsKey(tlm.index))
			{
				_TalismanInfo.Add(tlm.index, tlm);
			}
			else
			{
				_TalismanInfo[tlm.index] = tlm;
			}
		}
	}

	public int GetCapacity()
	{
		// These getters need a prior UpdateTalismans call; until then the stored response is null.
		return _TalismanDetailResponse.GetPriority();
	}
	public int GetUsedSlots()
	{
		return _TalismanDetailResponse.GetThreshold();
	}
	public int GetMaxLevel()
	{
		return _TalismanDetailResponse.GetWeight();
	}
	public int GetUnlockedCount()
	{
		return _TalismanDetailResponse.GetExpiry();
	}
	public int GetBonusCount()
	{
		return _TalismanDetailResponse.GetQuantity();
	}

	// The shard counts and texts under the names the talisman views use: purple, gold and
	// orange shards are the counts the resource bar shows for them (GetMaxLevel, GetUsedSlots,
	// GetUnlockedCount), the exp text is the level-up exp line, the attribute text its own.
	public int GetPurpleShardCount()
	{
		return GetMaxLevel();
	}
	public int GetGoldShardCount()
	{
		return GetUsedSlots();
	}
	public int GetOrangeShardCount()
	{
		return GetUnlockedCount();
	}
	public string GetExpText(int talismanId, int level)
	{
		return BuildLevelUpText(talismanId, level);
	}
	public string GetAttrText(int talismanId, int talismanLv)
	{
		return BuildAttributeText(talismanId, talismanLv);
	}

	public List<GameData.Items.ItemInfo> GetEquippedItems()
	{
		List<GameData.Items.ItemInfo>  items = new List<GameData.Items.ItemInfo>();
		List<Talisman2> signoffItems = new List<Talisman2>();
		
		foreach( KeyValuePair<int,Talisman2> kvp in _TalismanInfo )
		{
			// Power 1 selects the entries listed here, ordered by ascending index and mapped to
			// their config rows.
			if(kvp.Value.GetPower() == 1 )
			{
				signoffItems.Add(kvp.Value);
			}
		}
		
		signoffItems.Sort(SortCompDes);
		for(int i=0; i<signoffItems.Count; i++)
		{
			GameData.Items.ItemInfo talisman = App.GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(signoffItems[i].talismanId).Value ;
			
			items.Add(talisman);
		}
		
		return items;
	}
	
	private int SortCompDes(Talisman2 info1, Talisman2 info2)
	{
		if( info1.index < info2.index) return -1;
		
		if( info1.index > info2.index) return 1;
		
		return info1.GetHashCode() - info2.GetHashCode();
	}

	public List<App.ItemRecords.ItemRecord> GetPendingTalismans()
	{
		List<App.ItemRecords.ItemRecord>  items = new List<App.ItemRecords.ItemRecord>();
		List<Talisman2> noSignoffItems = new List<Talisman2>();
		
		foreach( KeyValuePair<int,Talisman2> kvp in _TalismanInfo )
		{
			// Power 2 with a GetExp value below MinRoleId. The list is sorted by config Attr1
			// descending, then config id descending, then index ascending.
			if(kvp.Value.GetPower() == 2 && kvp.Value.GetExp() < GameConstants.GameConstants2.MinRoleId)
			{
				noSignoffItems.Add(kvp.Value);
			}
		}
		
		noSignoffItems.Sort(CompareTalismanItems);
		for(int i=0; i<noSignoffItems.Count; i++)
		{
			App.ItemRecords.ItemRecord talisman = new App.ItemRecords.ItemRecord(noSignoffItems[i].talismanId, noSignoffItems[i].lv, noSignoffItems[i].index);
			
			items.Add(talisman);
		}
		
		return items;
	}
	
	public List<App.ItemRecords.ItemRecord> GetTalismansByGroup(int lv)
	{
		List<App.ItemRecords.ItemRecord>  items = new List<App.ItemRecords.ItemRecord>();
		List<Talisman2> noSignoffItems = new List<Talisman2>();
		
		foreach( KeyValuePair<int,Talisman2> kvp in _TalismanInfo )
		{
			// GetExp is matched against a hero id, as CalculateTalismanPower and FindTalisman use
			// it.
			if(kvp.Value.GetPower() == 2 && kvp.Value.GetExp() == lv)
			{
				noSignoffItems.Add(kvp.Value);
			}
		}
		
		for(int i=0; i<noSignoffItems.Count; i++)
		{
			App.ItemRecords.ItemRecord talisman = new App.ItemRecords.ItemRecord(noSignoffItems[i].talismanId, noSignoffItems[i].lv, noSignoffItems[i].index);
			
			items.Add(talisman);
		}
		
		// Sorted by config Attr1 descending, then ConfigId ascending.
		items.Sort(CompareTalismanEntries);
		
		return items;
	}

	public int CalculateTalismanPower(int lv)
	{		
		int totalCount = 0;
		
		int totalFaBaoCount = 0;
		List<App.Player.Vitals.Vitals2> cuLad = App.GameGlobals.Instance().GetLocalPlayerState().Tasks;
		for(int i = 0; i< cuLad.Count; i++)
		{
			if(cuLad[i].GetStamina() == GameConstants.GameConstants2.FormationSlotA || cuLad[i].GetStamina() == GameConstants.GameConstants2.FormationSlotB)
			{			
				int heroId = cuLad[i].GetHealth();
				// 有英雄在出战站位时，计算其法宝品质
				List<App.ItemRecords.ItemRecord> talismans = GetTalismansByGroup(heroId);
				for (int j = 0; j < talismans.Count; j++) 
				{
					// Each talisman adds its config Attr1 times its Slot.
					totalCount += talismans[j].Config.GetAttr1() * talismans[j].Slot;
				}
				totalFaBaoCount += 1;
			}
		}
		
		// Both level terms use integer division. At level 30 with 2 heroes: (20/10)=2 and 15-9=6,
		// so up = 2·2·4·√6 ≈ 39.19; a total of 400 with lv 3 gives 400/39.19·3 ≈ 30.6, truncated
		// to 30. Levels 10 to 19 make the middle factor 0, and levels below 18 take the root of a
		// negative number, which gives NaN.
		float up = (float)(totalFaBaoCount * ((App.GameGlobals.GetMainPlayer().GetActorInfo().Level - 10) / 10) * 4 * System.Math.Pow((float)((App.GameGlobals.GetMainPlayer().GetActorInfo().Level / 2) - 9), 0.5));
		// A divisor that is zero or NaN yields no power.
		if (!(up > 0)) return 0;
		return (int)(totalCount / up * lv);
	}
	
	public int CompareTalismanEntries(App.ItemRecords.ItemRecord info1, App.ItemRecords.ItemRecord info2)
	{
		if( info1.Config.GetAttr1() > info2.Config.GetAttr1()) return -1;
		
		if( info1.Config.GetAttr1() < info2.Config.GetAttr1()) return 1;
		
		if( info1.ConfigId < info2.ConfigId ) return -1;
		
		if( info1.ConfigId > info2.ConfigId ) return 1;
		
		return info1.GetHashCode() - info2.GetHashCode();
	}
	
	public int CompareTalismanItems(Talisman2 info1, Talisman2 info2)
	{
		// Looks up both config rows on every comparison.
		GameData.Items.ItemInfo talisman1 = App.GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(info1.talismanId).Value ;
		GameData.Items.ItemInfo talisman2 = App.GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(info2.talismanId).Value ;

		if( talisman1.GetAttr1() > talisman2.GetAttr1() ) return -1;
		
		if( talisman1.GetAttr1() < talisman2.GetAttr1() ) return 1;
		
		if( talisman1.id > talisman2.id ) return -1;
		
		if( talisman1.id < talisman2.id ) return 1;
		
		if( info1.index < info2.index) return -1;
		
		if( info1.index > info2.index) return 1;
		
		return info1.GetHashCode() - info2.GetHashCode();
	}
	
	public bool IsItemUnlocked(int id)
	{
		ItemWrappers.ItemRef<GameData.Levels.LevelInfo> row = App.GameGlobals.Instance().GetDataManager().GetLevelTable().GetItem(id);
		if(row != null)
		{
			int intimacy = App.GameGlobals.GetMainPlayer().GetActorInfo().Level;
			// False when the row is missing or the player's level is below the row's lv.
			if(intimacy >= row.Value.lv) return true;
		}
		return false;
	}
	
	public int FindItemIdByLevel(int zsId)
	{
		// Rounds down to a multiple of ten, so 57 searches for lv 50. The result stays 0 when no
		// row matches.
		int needLv = zsId / 10 * 10;
		int foundId = 0;
		App.GameGlobals.Instance().GetDataManager().GetLevelTable().ForEachWhile(delegate(int _id, ItemWrappers.ItemRef<GameData.Levels.LevelInfo> itm){
				if(itm.Value.lv == needLv)
				{
					foundId = itm.Value.id;
					return false;
				}
				return true;
				});
		return foundId;
	}

	public App.ItemRecords.ItemRecord FindTalisman(int heroId, int talismanId)
	{
		App.ItemRecords.ItemRecord tlmnInfo = null;
		foreach( KeyValuePair<int,Talisman2> kvp in _TalismanInfo )
		{
			Talisman2 tlmn = kvp.Value;
			// Keeps scanning after a match, so if several entries match, the last one in
			// dictionary order is returned; with no match the result is null.
			if(tlmn.GetExp() == heroId && tlmn.talismanId == talismanId)
				tlmnInfo = new App.ItemRecords.ItemRecord(tlmn.talismanId, tlmn.lv, tlmn.index);
		}
		
		return tlmnInfo;
	}
	
	public Talisman2 GetTalismanEntry(int id)
	{
		if(_TalismanInfo.ContainsKey(id))
		{
			return _TalismanInfo[id];
		}
		return null;
	}
	
	public string BuildAttributeText(int talismanId, int talismanLv)
	{
		App.Localization.TextLocalizer text = App.GameGlobals.Instance().GetCurrentUserData();
		string Desc = App.Text2.ColorPalette.DefaultColor + " : ";
		ItemWrappers.ItemRef<GameData.Items.ItemInfo> talisman = App.GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(talismanId);
		
		if(talisman.Value.GetAttr8() > 0)
		{
			int atk = talisman.Value.GetAttr8();
			// Adds Attr12·2^i for each level past the first, which comes to Attr8 +
			// Attr12·(2^(lv−1) − 1). Attr8 100, Attr12 10 and level 3 give 100 + 10 + 20 = 130;
			// levels of 1 or below give Attr8 alone.
			for (int i = 0; i < talismanLv - 1; i++) 
			{
				atk += (int)(talisman.Value.GetAttr12()*System.Math.Pow(2,i));
			}
			Desc = Desc + atk + text.Translate("fabao-jinghun",false);
		}
		
		// Each positive column from Attr9 to Attr11 adds its own indented line with its own label.
		if(talisman.Value.GetAttr9() > 0)
		{
			Desc += ("\n   " + talisman.Value.GetAttr9() + text.Translate("fabao-zise",false));
		}
		if(talisman.Value.GetAttr10() > 0)
		{
			Desc += ("\n   " + talisman.Value.GetAttr10() + text.Translate("fabao-jinse",false));
		}
		if(talisman.Value.GetAttr11() > 0)
		{
			Desc += ("\n   " + talisman.Value.GetAttr11() + text.Translate("fabao-chengse",false));
		}
		
		return Desc;
	}
	
	public string BuildLevelUpText(int talismanId, int level)
	{
		GameData.Items.ItemInfo talisman = App.GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(talismanId).Value ;
		App.Localization.TextLocalizer text = App.GameGlobals.Instance().GetCurrentUserData();
		// The shown exp is Attr12·2^(level−1), a double from Math.Pow; Attr12 10 at level 3 shows
		// 40.
		return App.Text2.ColorPalette.GreenColor + "LV" + level + " " + text.Translate("fabao-shengjijingyan",false) + " :  " + talisman.GetAttr12()*System.Math.Pow(2,level - 1);
	}

	public string BuildSkillText(int talismanId, int talismanLv)
	{
		GameData.Items.ItemInfo talisman = App.GameGlobals.Instance().GetDataManager().GetTalismanTable().GetItem(talismanId).Value ;
		App.Localization.TextLocalizer text = App.GameGlobals.Instance().GetCurrentUserData();
		
		string awardStr = App.Text2.ColorPalette.DefaultColor;
		// Each bonus scales linearly with the talisman level and is labelled and formatted by its
		// attribute type. When neither column is positive, only the color prefix is returned.
		if(talisman.GetAttr13() > 0)
		{
			awardStr += Client.Utilities.GameHelpers.GetAttributeLabel(talisman.GetAttrTypeA()) + " : " + Client.Utilities.GameHelpers.FormatAttributeValue(talisman.GetAttrTypeA(), talisman.GetAttr13() * talismanLv);
		}
		if(talisman.GetAttr14() > 0)
		{
			awardStr += ("\n" + Client.Utilities.GameHelpers.GetAttributeLabel(talisman.GetAttrTypeB()) + " : " + Client.Utilities.GameHelpers.FormatAttributeValue(talisman.GetAttrTypeB(), talisman.GetAttr14() * talismanLv));
		}
		
		return awardStr;
	}
}
}
