/*
 * Builds and caches per-level arrays for a weapon: a 10-entry skill array and a 32-entry stat
 * array. Each is computed on the first request for a level and reused after that. It also picks a
 * round count by comparing the weapon's secondary type with a requested type.
 */
namespace Game.Battle.Stats
{
	using System.Collections.Generic;

	public class LevelStatsCache : App.Holders.Holder<Game.Weapons.WeaponData>
	{
		public Dictionary<int, int[]> levelSkills;
		public Dictionary<int, int[]> levelStats;
		
		public LevelStatsCache(Game.Weapons.WeaponData weapon) : base(weapon)
		{
			this.levelSkills = new Dictionary<int, int[]>();
			this.levelStats = new Dictionary<int, int[]>();
		}
		
		/// <summary>
		/// The cached arrays are returned by reference, so a caller's writes persist in the cache
		/// for later calls at that level.
		/// </summary>
		public void GetLevelStats(int level, out int[] skills, out int[] stats)
		{
			if (!this.levelSkills.TryGetValue(level, out skills))
			{
				skills = new int[10];
				// Each of these four base values grows by one per level above 1; level 1 gives the
				// base values unchanged.
				skills[0] = this.GetValue().GetWeight() + level - 1;
				skills[1] = this.GetValue().GetTier() + level - 1;
				skills[2] = this.GetValue().GetSlot() + level - 1;
				skills[3] = this.GetValue().GetRank() + level - 1;
				this.levelSkills.Add(level, skills);
			}
			
			if (!this.levelStats.TryGetValue(level, out stats))
			{
				stats = new int[32];
				// Grows by 10 per level: level 3 gives the base price + 20.
				stats[28] = this.GetValue().GetPrice() + (level - 1) * 10;
				stats[19] = this.GetValue().GetAttachment1().GetIntValue();
				stats[20] = this.GetValue().GetAttachment2().GetIntValue();
				stats[17] = this.GetValue().GetAttachment3().GetIntValue();
				stats[18] = this.GetValue().GetAttachment4().GetIntValue();
				stats[21] = this.GetValue().GetAttachment5().GetIntValue();
				stats[22] = this.GetValue().GetAttachment6().GetIntValue();
				stats[23] = this.GetValue().GetAttachment7().GetIntValue();
				stats[24] = this.GetValue().GetAttachment8().GetIntValue();
				// These entries come from the registry item for this level number rather than from
				// the weapon.
				var item = App.Registry.Registry2.Instance().GetItem2(level);
				stats[0]  = item.GetValue().GetStartTime();
				stats[11] = item.GetValue().GetEndTime();
				stats[12] = item.GetValue().GetScore();
				stats[13] = item.GetValue().GetLevel();
				stats[14] = item.GetValue().GetCombo();
				stats[27] = item.GetValue().GetRank();
				this.levelStats.Add(level, stats);
			}
		}
		
		public int GetActiveRounds()
		{
			return this.GetRoundsFor(0);
		}
		
		public int GetRoundsFor(int type)
		{
			// A matching type returns the weapon's range, any other type its damage;
			// GetActiveRounds asks for type 0.
			if ((int)this.GetValue().GetSecondaryType() == type)
			{
				return this.GetValue().GetRange();
			}
			else
			{
				return this.GetValue().GetDamage();
			}
		}
	}
}
