/*
 * Holds one combatant's battle state: identity, grid position, energy, skills and a layered stat
 * pipeline. Secondary totals are built as secBaseStats + flatBonuses (+ an optional extra array),
 * and each final stat is (total + secBonus + secBuff) × (1 + secBasePer + secBonusPer +
 * secBuffPer), truncated to int. Buff dictionaries add into secBuff or secBuffPer and recompute
 * only the stats they touch. Timed effects and counters live in an EffectBook2 built around this
 * fighter. SetSecBaseTotals must run before ComputeSecTotals, which reads secBaseStats.
 */
namespace Game.Battle.Fighters
{
	using System.Collections.Generic;
	using System.Linq;
	using App.Data;
	using Game.Battle.Config;
	using App.Keys;
	using Battle3;
	using App.Tuning;
	using App.EffectBook;
	using Game.Battle.Units;
	using Game.Battle.Effects;
	using App.Effects2;
	using Game.Battle.Buffs;

	public class Fighter
	{
		private int fighterId;
		private int level;
		private int unitId;
		private int spare1 = 0;
		private int spare2;
		private int kind;
		private string spareText;
		private int hp;
		private int energyCost;
		private int normalSkillId;
		private int skillId;
		private int skillActiveChance;
		private int skillActiveCd;
		/// <summary>
		/// Maps a skill id to a two-element array of active chance then cooldown.
		/// </summary>
		private Dictionary<int, int[]> skillRules;
		private int energyThreshold;
		private int attack;
		private int defense;
		private int actionType;
		private int[] spareStats;
		/// <summary>
		/// Base for ComputeSecTotals; stays null until SetSecBaseTotals runs.
		/// </summary>
		private int[] secBaseStats;
		private SkillTable skillTable;
		private int[] primaryBase;
		private int[] primaryBonus;
		private int[] primaryTotal;
		private int[] flatBonuses;
		/// <summary>
		/// The sec* arrays each have 32 slots indexed by stat. Arrays ending in Per hold fractions
		/// (0.25 = +25%); the others hold flat amounts.
		/// </summary>
		private float[] secBuff;
		private float[] secBuffPer;
		private float[] secBasePer;
		private int[] secBaseTotal;
		private int[] secBonus;
		private float[] secBonusPer;
		/// <summary>
		/// Index 0 is maximum HP, as read by ResetFinalStats, GetHpRate and GetFinalHp.
		/// </summary>
		private int[] finalStats;
		private int fighterIndex;
		private int groupIndex;
		private Game.Battle.Effects.TargetRef target;
		private EffectBook2 effectManager;
		private int currentEnergy;
		private int extraEnergy;
		private int targetSlot;
		private int initiative;
		private int roundCount;
		private int rowPosition;
		private int columnPosition;
		private int laneIndex;
		private int teamId;
		private bool isSummon;
		
		public Fighter(int index, int team, int attackValue, int defenseValue, int fighterKind)
		{
			this.skillRules = new Dictionary<int, int[]>();
			// -1 means no target slot is chosen; 99 is the initiative that ResetState also
			// restores.
			this.targetSlot = -1;
			this.initiative = 99;
			this.fighterIndex = index;
			this.teamId = team;
			this.attack = attackValue;
			this.defense = defenseValue;
			this.kind = fighterKind;
			this.primaryBase = new int[10];
			this.primaryBonus = new int[10];
			this.primaryTotal = new int[10];
			this.flatBonuses = new int[32];
			this.secBuff = new float[32];
			this.secBuffPer = new float[32];
			this.secBasePer = new float[32];
			this.secBaseTotal = new int[32];
			this.secBonus = new int[32];
			this.secBonusPer = new float[32];
			this.finalStats = new int[32];
			this.groupIndex = 0;
			this.target = new Game.Battle.Effects.TargetRef(0, default(ItemKey));
			// The effect manager is created with a reference to this fighter.
			this.effectManager = new EffectBook2(this);
			this.currentEnergy = 0;
			this.extraEnergy = 0;
			this.targetSlot = -1;
			this.initiative = 99;
		}
		
		public Fighter(int id, SkillTable table = null, int valueA = 0, int valueB = 0)
		{
			this.skillRules = new Dictionary<int, int[]>();
			this.targetSlot = -1;
			this.initiative = 99;
			throw new System.NotSupportedException();
		}
		
		public override string ToString()
		{
			return "[Fighter " + this.fighterIndex + "(" + this.fighterId + ")]";
		}
		
		/// <summary>
		/// Every final stat becomes 100 and HP is then set to finalStats[0], so HP also ends at
		/// 100.
		/// </summary>
		public void ResetFinalStats()
		{
			for (var i = 0; i < this.finalStats.Length; i++)
			{
				this.finalStats[i] = 100;
			}
			
			this.SetHp(this.GetFinalStats()[0]);
		}
		
		/// <summary>
		/// A null tick resets the action type to 0 rather than leaving the old value.
		/// </summary>
		public void SetActionTypeFrom(BattleTick tick)
		{
			if (tick != null)
			{
				this.actionType = tick.GetDuration();
			}
			else
			{
				this.actionType = 0;
			}
		}
		
		public void RecalcSecondaryStats()
		{
			this.ComputeSecTotals(null);
		}
		
		/// <summary>
		/// If given, extra needs at least 32 entries. Example: base 50, flat 10, extra 5 give a
		/// total of 65. Final stats are not recomputed here.
		/// </summary>
		public void ComputeSecTotals(int[] extra)
		{
			if (extra != null)
			{
				for (var i = 0; i < 32; i++)
				{
					this.secBaseTotal[i] = this.secBaseStats[i] + this.flatBonuses[i] + extra[i];
				}
			}
			else
			{
				for (var i = 0; i < 32; i++)
				{
					this.secBaseTotal[i] = this.secBaseStats[i] + this.flatBonuses[i];
				}
			}
		}
		
		public void SetSecBaseTotals(IList<int> secBaseTotal)
		{
			this.secBaseTotal = secBaseTotal.ToArray();
			
			// Array.Resize fills a shorter list with zeros and drops entries past 32.
			if (this.secBaseTotal.Length != 32)
			{
				System.Array.Resize(ref this.secBaseTotal, 32);
			}
			// The totals given are the base the secondary totals are recomputed from (RecalcSecondaryStats).
			this.secBaseStats = (int[])this.secBaseTotal.Clone();
		}
		
		/// <summary>
		/// Ratios are in units of 1/10000: 2500 becomes 0.25, which adds 25% in the final-stat
		/// formula. The list is padded or cut to 32 entries the same way as the totals.
		/// </summary>
		public void SetSecBaseRatios(IList<int> secBasePer)
		{
			var ratios = secBasePer.ToArray();

			if (ratios.Length != 32)
			{
				System.Array.Resize(ref ratios, 32);
			}
			
			this.secBasePer = new float[ratios.Length];
			
			for (var i = 0; i < this.secBasePer.Length; i++)
			{
				this.secBasePer[i] = ratios[i] / 10000.0f;
			}
		}
		
		public void SetEffectValue(int value)
		{
			// Adds to effect counter 15 rather than replacing it.
			this.GetEffectManager().AddCount(15, value);
		}
		
		/// <summary>
		/// Kinds 0, 3 and 4 cost a fixed 6. Kind 2 reads the cost from the unit's passive entry in
		/// the registry, and kind 1 from the unit's stats entry. Any other kind leaves energyCost
		/// unchanged.
		/// </summary>
		public void LoadSkillEnergyCost()
		{
			if (this.kind == 4 || this.kind == 3)
			{
				this.energyCost = 6;
				return;
			}
			
			if (this.kind == 0)
			{
				this.energyCost = 6;
				return;
			}
			
			if (this.kind == 2)
			{
				var snapshot = App.Registry.Registry2.Instance().GetPassive(this.unitId);
				this.energyCost = (int)snapshot.GetValue().GetEthnicity();
				return;
			}

			if (this.kind == 1)
			{
				var stats = App.Registry.Registry2.Instance().GetStats(this.unitId);
				this.energyCost = (int)stats.GetValue().GetEthnicityType();
			}
		}
		
		/// <summary>
		/// The first nonzero of finalStats[1] to finalStats[5] picks action type 1 to 5. If all
		/// five are zero, the previous action type stays.
		/// </summary>
		public void UpdateActionType()
		{
			if (this.finalStats[1] != 0)
			{
				this.actionType = 1;
				return;
			}
			
			if (this.finalStats[2] != 0)
			{
				this.actionType = 2;
				return;
			}
			
			if (this.finalStats[3] != 0)
			{
				this.actionType = 3;
				return;
			}
			
			if (this.finalStats[4] != 0)
			{
				this.actionType = 4;
				return;
			}
			
			if (this.finalStats[5] != 0)
			{
				this.actionType = 5;
				return;
			}
		}
		
		internal void RecalculateFinalStats()
		{
			this.RecalculateFinalStat(-1);
		}
		
		/// <summary>
		/// -1 recomputes all 32 stats; any other value must be a valid index. Example: total 100,
		/// bonus 20, buff 0, ratios 0.10 + 0.05 + 0 give 120 × 1.15 = 138. The math runs in double
		/// and the cast truncates toward zero, so 137.9 becomes 137.
		/// </summary>
		internal void RecalculateFinalStat(int index)
		{
			if (index == -1)
			{
				for (var i = 0; i < 32; i++)
				{
					this.finalStats[i] = (int)(((double)this.secBaseTotal[i] + this.secBonus[i] + this.secBuff[i]) * (1d + this.secBasePer[i] + this.secBonusPer[i] + this.secBuffPer[i]));
				}
				
				return;
			}

			this.finalStats[index] = (int)(((double)this.secBaseTotal[index] + this.secBonus[index] + this.secBuff[index]) * (1d + this.secBasePer[index] + this.secBonusPer[index] + this.secBuffPer[index]));
		}
		
		internal void ThrowUnsupported()
		{
			throw new System.NotSupportedException("DO NOT CALL!");
		}
		
		/// <summary>
		/// skillRules is replaced, not merged. Dictionary.Add throws ArgumentException when skillId
		/// equals defaultSkillId, because both go in as keys.
		/// </summary>
		public void SetSkillState(int defaultSkillId, int defaultActiveChance, int defaultActiveCD, int skillId, int skillActiveChance, int skillActiveCD)
		{
			this.normalSkillId = defaultSkillId;
			this.skillId = skillId;
			this.skillActiveChance = skillActiveChance;
			this.skillActiveCd = skillActiveCD;
			Battle3.BattleSimulator.Log.Invoke(this.GetFighterIndex() + "  normalSkill: " + this.normalSkillId + "  skill " + this.skillId);
			this.skillRules = new Dictionary<int, int[]>();
			this.skillRules.Add(this.skillId, new int[] { this.skillActiveChance, this.skillActiveCd });
			this.skillRules.Add(this.normalSkillId, new int[] { defaultActiveChance, defaultActiveCD });
		}
		
		/// <summary>
		/// Clears per-battle state only. The base and bonus arrays, extraEnergy and finalStats are
		/// kept, so finalStats still include the old buffs until RecalculateFinalStats runs.
		/// </summary>
		internal void ResetState()
		{
			this.effectManager.Reset();
			this.groupIndex = 0;
			this.fighterIndex = 0;
			this.target = new Game.Battle.Effects.TargetRef(0, new ItemKey(null, 0));
			this.currentEnergy = 0;
			this.secBuff = new float[32];
			this.secBuffPer = new float[32];
			this.targetSlot = -1;
			this.initiative = 99;
		}
		
		/// <summary>
		/// A slot applies only when Tuning2.ParentLinks[linkIndex] contains its Count. Its first
		/// target id picks the audience: 2 means every fighter, 1 means fighter ids 100001 to
		/// 109999, anything else means the fighter id must appear in TargetIds. TargetIds must have
		/// at least one element.
		/// </summary>
		internal void ApplyBuffs(List<Slot2> ebuffs, int linkIndex)
		{
			if (ebuffs == null || ebuffs.Count == 0)
			{
				return;
			}

			foreach (var ebuff in ebuffs)
			{
				var buffState = App.Registry.Registry2.Instance().GetSkill(ebuff.Index);
				var buffs = buffState.percentBuffs;
				if (Tuning2.ParentLinks[linkIndex].Contains(ebuff.Count))
				{
					if (ebuff.TargetIds[0] == 2)
					{
						this.ApplySkillBuffs(buffs);
					}
					else if (ebuff.TargetIds[0] == 1)
					{
						if (100001 <= this.fighterId && this.fighterId <= 109999)
						{
							this.ApplySkillBuffs(buffs);
						}
					}
					else if (ebuff.TargetIds.Contains(this.fighterId))
					{
						this.ApplySkillBuffs(buffs);
					}
				}
			}
		}
		
		/// <summary>
		/// Each value is scaled by rates[0] + rates[1] from StatRates, looked up with the key
		/// before 50 is subtracted. Example: key 62, value 0.1, rates {1, 0.5} add 0.15 to
		/// secBuffPer[12], then stat 12 is recomputed. Keys must be in 0–31 or 50–81 to fit the
		/// 32-slot arrays.
		/// </summary>
		private void ApplySkillBuffs(Dictionary<int, float> buffDict)
		{
			foreach (var kvp in buffDict)
			{
				var key = kvp.Key;
				var val = kvp.Value;
				var rates = Tuning2.StatRates[key];
				val = (rates[0] + rates[1]) * val;
				if (key >= 50)
				{
					key -= 50;
					this.AddSecBuffValue(key, val, true);
				}
				else
				{
					this.AddSecBuff(key, val);
				}
				this.RecalculateFinalStat(key);
			}
		}
		
		private void AddSecBuff(int index, float value)
		{
			this.AddSecBuffValue(index, value, false);
		}

		/// <summary>
		/// Adds to the existing value, so repeated buffs stack.
		/// </summary>
		private void AddSecBuffValue(int index, float value, bool isPer)
		{
			if (isPer)
			{
				this.secBuffPer[index] += value;
				Battle3.BattleSimulator.Log.Invoke(string.Format("set m_secBuffPer[{0}] = {1}", index, this.secBuffPer[index]));
				return;
			}
			this.secBuff[index] += value;
			Battle3.BattleSimulator.Log.Invoke(string.Format("set m_secBuff[{0}] = {1}", index, this.secBuff[index]));
		}
		
		internal List<int> AddBuff(Fighter source, int endRound, int round, int buffId, int value, bool flagA, bool flagB = false)
		{
			Battle3.BattleSimulator.Log.Invoke(this + " addBuff: " + buffId + ", endRound: " + endRound);
			// Activation is left entirely to the effect manager, and its returned list is passed
			// back unchanged.
			return this.GetEffectManager().Activate(source, endRound, round, buffId, value, flagA, flagB);
		}
		
		/// <summary>
		/// Same path as ApplySkillBuffs, except each int value is turned into a float before the
		/// StatRates scaling.
		/// </summary>
		internal void ApplyIntBuffs(Dictionary<int, int> buffDict)
		{
			foreach (var kvp in buffDict)
			{
				var key = kvp.Key;
				float val = kvp.Value;
				var rates = Tuning2.StatRates[key];
				val = (rates[0] + rates[1]) * val;
				if (key >= 50)
				{
					key -= 50;
					this.AddSecBuffValue(key, val, true);
				}
				else
				{
					this.AddSecBuff(key, val);
				}
				this.RecalculateFinalStat(key);
			}
		}
		
		/// <summary>
		/// No StatRates scaling here. Because the add is additive, applying a dictionary a second
		/// time with isSub set takes the amounts it added back out.
		/// </summary>
		internal void ApplyBuffsSigned(Dictionary<int, float> buffDict, bool isSub = false)
		{
			foreach (var kvp in buffDict)
			{
				var key = kvp.Key;
				var val = kvp.Value;
				if (isSub)
				{
					val = -val;
				}
				if (key >= 50)
				{
					key -= 50;
					this.AddSecBuffValue(key, val, true);
				}
				else
				{
					this.AddSecBuff(key, val);
				}
				this.RecalculateFinalStat(key);
			}
		}
		
		internal void AddEffect(ActiveEffect skl)
		{
			this.effectManager.Remove(skl);
		}
		
		internal int GetEffectValue(int key)
		{
			return this.effectManager.GetCount(key);
		}
		
		internal int GetDefaultEffectValue()
		{
			// The default effect value is counter key 4.
			return this.GetEffectValue(4);
		}
		
		public int GetDefense()
		{
			return this.defense;
		}
		
		public void SetDefense(int value)
		{
			this.defense = value;
		}
		
		internal int GetInitiative()
		{
			return this.initiative;
		}
		
		internal void SetInitiative(int value)
		{
			this.initiative = value;
		}
		
		internal int GetTargetSlot()
		{
			return this.targetSlot;
		}
		
		internal void SetTargetSlot(int value)
		{
			this.targetSlot = value;
		}
		
		public int GetFighterId()
		{
			return this.fighterId;
		}
		
		public int GetFighterIndex()
		{
			return this.fighterIndex;
		}
		
		public void SetFighterIndex(int value)
		{
			this.fighterIndex = value;
		}
		
		public int GetAttack()
		{
			return this.attack;
		}
		
		public void SetAttack(int value)
		{
			this.attack = value;
		}
		
		public int GetHp()
		{
			return this.hp;
		}
		
		public void SetHp(int value)
		{
			this.hp = value;
		}
		
		public int GetHpRate()
		{
			// The result is in units of 1/10000: 500 HP out of 2000 gives 2500. finalStats[0] must
			// be nonzero for the result to mean anything.
			return (int)(this.hp * 10000d / this.GetFinalStats()[0]);
		}
		
		public int GetFinalHp()
		{
			return this.finalStats[0];
		}
		
		public int[] GetFinalStats()
		{
			return this.finalStats;
		}
		
		public void SetFinalStats(int[] stats)
		{
			// The array is stored by reference without a copy; it needs 32 entries because
			// RecalculateFinalStats writes that many.
			this.finalStats = stats;
		}
		
		internal int GetRowPosition()
		{
			return this.rowPosition;
		}
		
		internal void SetRowPosition(int value)
		{
			this.rowPosition = value;
		}
		
		internal int GetColumnPosition()
		{
			return this.columnPosition;
		}
		
		internal void SetColumnPosition(int value)
		{
			this.columnPosition = value;
		}
		
		internal int GetLaneIndex()
		{
			return this.laneIndex;
		}
		
		internal void SetLaneIndex(int value)
		{
			this.laneIndex = value;
		}
		
		internal SkillTable GetSkillTable()
		{
			return this.skillTable;
		}
		
		public int GetSkillId()
		{
			return this.skillId;
		}

		public int energy
		{
			get
			{
				return this.currentEnergy;
			}
			set
			{
				this.currentEnergy = value;
			}
		}
		
		public int GetExtraEnergy()
		{
			return this.extraEnergy;
		}
		
		public void SetExtraEnergy(int value)
		{
			this.extraEnergy = value;
		}
		
		internal EffectBook2 GetEffectManager()
		{
			return this.effectManager;
		}
		
		internal int[] GetFlatBonuses()
		{
			return this.flatBonuses;
		}
		
		internal int GetGroupIndex()
		{
			return this.groupIndex;
		}
		
		internal void SetGroupIndex(int value)
		{
			this.groupIndex = value;
		}
		
		internal int GetTeamId()
		{
			return this.teamId;
		}
		
		internal void SetTeamId(int value)
		{
			this.teamId = value;
		}
		
		public int GetEnergyThreshold()
		{
			return this.energyThreshold;
		}
		
		public void SetEnergyThreshold(int value)
		{
			this.energyThreshold = value;
		}
		
		internal bool IsEnergyReady()
		{
			return this.currentEnergy >= this.energyThreshold;
		}
		
		internal bool IsActionReady()
		{
			// Ready when the target kind is 0, 4 or 6.
			return this.target.kind == 0 || this.target.kind == 4 || this.target.kind == 6;
		}
		
		internal bool CanUseSkill()
		{
			// With IsActionReady required and kinds 4 and 6 ruled out, a skill can only be used
			// when the target kind is 0, skillId is nonzero and energy has reached the threshold.
			if (this.skillId != 0 && this.IsEnergyReady() && this.IsActionReady() && this.target.kind != 6 && this.target.kind != 4)
			{
				return true;
			}
			return false;
		}
		
		internal Game.Battle.Effects.TargetRef GetTarget()
		{
			return this.target;
		}
		
		internal void SetTarget(Game.Battle.Effects.TargetRef value)
		{
			this.target = value;
		}
		
		internal bool HasStatusFlag(bool flag)
		{
			// true checks effect 7 and false checks effect 8.
			var skillId = 0;
			if (flag)
			{
				skillId = 7;
			}
			else
			{
				skillId = 8;
			}
			return this.HasEffect(skillId);
		}
		
		internal bool HasEffect(int skillId)
		{
			// Only presence in the counts matters, not the count's value.
			return this.effectManager.GetCounts().ContainsKey(skillId);
		}
		
		public bool IsSpecialKind()
		{
			return this.kind == 3 || this.kind == 4;
		}

		public int GetKind()
		{
			return this.kind;
		}

		public int Level
		{
			get
			{
				return this.level;
			}
			set
			{
				this.level = value;
			}
		}
		
		public Dictionary<int, int[]> GetSkillRules()
		{
			return this.skillRules;
		}
		
		internal int GetActionType()
		{
			return this.actionType;
		}
		
		internal int GetEnergyCost()
		{
			return this.energyCost;
		}
		
		public int GetNormalSkillId()
		{
			return this.normalSkillId;
		}
		
		public void SetNormalSkillId(int value)
		{
			this.normalSkillId = value;
		}
		
		public int GetRoundCount()
		{
			return this.roundCount;
		}
		
		public void SetRoundCount(int value)
		{
			this.roundCount = value;
		}
		
		public bool IsEmpty()
		{
			// A fighter id of 0 counts as an empty slot.
			return this.fighterId == 0;
		}
		
		public bool IsBoss()
		{
			return Tuning2.IsRangeA(this.fighterId);
		}
		
		public int GetUnitId()
		{
			return this.unitId;
		}
		
		public void SetUnitId(int value)
		{
			this.unitId = value;
		}
		
		public int GetSkillValueA()
		{
			// Returns the active chance stored by SetSkillState.
			return this.skillActiveChance;
		}
		
		public Dictionary<int, List<ActiveEffect>> GetEffectsByKind()
		{
			return this.effectManager.GetEffectsByKey();
		}
		
		public bool GetIsSummon()
		{
			return this.isSummon;
		}
		
		public void SetIsSummon(bool value)
		{
			this.isSummon = value;
		}
	}
}
