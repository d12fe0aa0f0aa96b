/*
 * Builds three buff tables from a player state once, in the constructor: rate buffs (key to a pair
 * of floats), percent buffs (stat key to a float) and flag buffs (key to an int). A source adds an
 * entry only when Tuning2.HasPoints reports points for it, or when its int value is nonzero. Any
 * added entry clears noBuffs. The constructor also copies tier and region and picks one trigger
 * kind by a fixed priority. The getters hand out the live dictionaries, so a caller that edits
 * them edits this object.
 */
namespace Game.Battle.Buffs
{
	using System.Collections.Generic;
	using App.Tuning;

	public class BuffState : App.Holders.Holder<Gameplay2.PlayerState>
	{
		/// <summary>
		/// Keys 1 and 2 each hold a two-element array, first source value then second; the entry is
		/// only written when both sources have points.
		/// </summary>
		private Dictionary<int, float[]> rateBuffs;
		/// <summary>
		/// Internal as well as exposed by GetPercentBuffs, so code in the assembly can read the
		/// dictionary directly.
		/// </summary>
		internal Dictionary<int, float> percentBuffs;
		/// <summary>
		/// Most values are 1 as a presence marker; key 4 holds the raw win count instead.
		/// </summary>
		private Dictionary<int, int> flagBuffs;
		/// <summary>
		/// Stays 0 when none of the six stats checked at the end of the constructor is nonzero.
		/// </summary>
		private int triggerKind;
		/// <summary>
		/// Used as a boolean: 1 means no rate, percent or flag entry was added, 0 means at least
		/// one was.
		/// </summary>
		private int noBuffs;
		private int tier;
		private int region;
		
		public BuffState(Gameplay2.PlayerState state) : base(state)
		{
			this.rateBuffs = new Dictionary<int, float[]>();
			this.percentBuffs = new Dictionary<int, float>();
			this.flagBuffs = new Dictionary<int, int>();
			// Starts at 1 and each block below that adds an entry resets it to 0; tier, region and
			// triggerKind do not affect it.
			this.noBuffs = 1;
			
			// Paired sources: if only one of the two has points, nothing is stored under that key.
			if (Tuning2.HasPoints(state.GetHome()) && Tuning2.HasPoints(state.GetBackpack()))
			{
				this.rateBuffs[1] = new float[] { state.GetHome().GetFloatValue(), state.GetBackpack().GetFloatValue() };
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetEquipment()) && Tuning2.HasPoints(state.GetPets()))
			{
				this.rateBuffs[2] = new float[] { state.GetEquipment().GetFloatValue(), state.GetPets().GetFloatValue() };
				this.noBuffs = 0;
			}
			
			// Single sources each write under their own fixed key, so the order of these blocks
			// does not change the result. When a percent dictionary goes through Fighter's buff
			// appliers, keys of 50 and above become percentage buffs on stat key − 50 (62 → index
			// 12), and lower keys become flat buffs.
			if (Tuning2.HasPoints(state.GetTrades()))
			{
				this.percentBuffs[50] = state.GetTrades().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetRewards()))
			{
				this.percentBuffs[17] = state.GetRewards().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetRankings()))
			{
				this.percentBuffs[18] = state.GetRankings().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetTitles()))
			{
				this.percentBuffs[19] = state.GetTitles().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetCosmetics()))
			{
				this.percentBuffs[20] = state.GetCosmetics().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetMaps()))
			{
				this.percentBuffs[21] = state.GetMaps().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetWaypoints()))
			{
				this.percentBuffs[22] = state.GetWaypoints().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetEmotes()))
			{
				this.percentBuffs[6] = state.GetEmotes().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetVehicles()))
			{
				this.percentBuffs[7] = state.GetVehicles().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetCompanions()))
			{
				this.percentBuffs[8] = state.GetCompanions().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetRelics()))
			{
				this.percentBuffs[9] = state.GetRelics().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetKeys()))
			{
				this.percentBuffs[10] = state.GetKeys().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetMissions()))
			{
				this.percentBuffs[11] = state.GetMissions().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetFriends()))
			{
				this.percentBuffs[12] = state.GetFriends().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetGuild()))
			{
				this.percentBuffs[13] = state.GetGuild().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetMail()))
			{
				this.percentBuffs[14] = state.GetMail().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetAchievements()))
			{
				this.percentBuffs[15] = state.GetAchievements().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetSkills()))
			{
				this.percentBuffs[16] = state.GetSkills().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetLogs()))
			{
				this.percentBuffs[25] = state.GetLogs().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetSessions()))
			{
				this.percentBuffs[26] = state.GetSessions().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetSpells()))
			{
				this.percentBuffs[61] = state.GetSpells().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetBuffs()))
			{
				this.percentBuffs[62] = state.GetBuffs().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetDebuffs()))
			{
				this.percentBuffs[63] = state.GetDebuffs().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (Tuning2.HasPoints(state.GetShops()))
			{
				this.percentBuffs[64] = state.GetShops().GetFloatValue();
				this.noBuffs = 0;
			}
			
			if (state.GetBadge() != 0)
			{
				this.flagBuffs[1] = 1;
				this.noBuffs = 0;
			}
			
			if (state.GetZone() != 0)
			{
				this.flagBuffs[2] = 1;
				this.noBuffs = 0;
			}
			
			if (state.GetQuest() != 0)
			{
				this.flagBuffs[3] = 1;
				this.noBuffs = 0;
			}
			
			// Unlike the other flags this keeps the count itself, e.g. 7 wins stores 7; HasFlag
			// still reads any nonzero count as set.
			if (state.GetWins() != 0)
			{
				this.flagBuffs[4] = state.GetWins();
				this.noBuffs = 0;
			}
			
			if (state.GetKills() != 0)
			{
				this.flagBuffs[5] = 1;
				this.noBuffs = 0;
			}
			
			if (state.GetLosses() != 0)
			{
				this.flagBuffs[6] = 1;
				this.noBuffs = 0;
			}
			
			if (state.GetDeaths() != 0)
			{
				this.flagBuffs[7] = 1;
				this.noBuffs = 0;
			}
			
			if (state.GetLuck() != 0)
			{
				this.flagBuffs[8] = 1;
				this.noBuffs = 0;
			}
			
			// The field defaults to 0, so this guarded copy has the same effect as an
			// unconditional one.
			if (state.GetTier() != 0)
			{
				this.tier = state.GetTier();
			}
			
			if (state.GetRegion() != 0)
			{
				this.region = state.GetRegion();
			}
			
			// First nonzero stat wins, in this order: defense 6, attack 4, mana 5, gold 1,
			// experience 2, stamina 3. Example: attack 3 and gold 10 give 4, because attack is
			// checked first.
			if (state.GetDefense() != 0)
			{
				this.triggerKind = 6;
			}
			else if (state.GetAttack() != 0)
			{
				this.triggerKind = 4;
			}
			else if (state.GetMana() != 0)
			{
				this.triggerKind = 5;
			}
			else if (state.GetGold() != 0)
			{
				this.triggerKind = 1;
			}
			else if (state.GetExperience() != 0)
			{
				this.triggerKind = 2;
			}
			else if (state.GetStamina() != 0)
			{
				this.triggerKind = 3;
			}
		}
		
		public bool HasShield()
		{
			return this.GetValue().GetScore() != 0;
		}
		
		public bool HasRage()
		{
			return this.GetValue().GetSpeed() != 0;
		}
		
		public int GetTriggerKind()
		{
			return this.triggerKind;
		}
		
		public int GetNoBuffs()
		{
			return this.noBuffs;
		}
		
		public Dictionary<int, float> GetPercentBuffs()
		{
			return this.percentBuffs;
		}
		
		public Dictionary<int, int> GetFlagBuffs()
		{
			return this.flagBuffs;
		}
		
		/// <summary>
		/// A missing key and a stored 0 both give false; checking ContainsKey first avoids the
		/// KeyNotFoundException the indexer would throw.
		/// </summary>
		public bool HasFlag(int key)
		{
			return this.GetFlagBuffs().ContainsKey(key) && this.GetFlagBuffs()[key] != 0;
		}
		
		public Dictionary<int, float[]> GetRateBuffs()
		{
			return this.rateBuffs;
		}
	}
}
