/*
 * Holds one skill's configuration in public fields, with lookups for a three-value entry and for a
 * per-key multiplier.
 */
namespace Game.Battle.Config
{
	using System.Collections.Generic;

	public class SkillTable
	{
		public int id;
		public int kind;
		public string name;
		public int rank;
		public Dictionary<int, Game.Battle.Records.StatBlock2> entries;
		public int defaultValueA;
		public int defaultValueB;
		public int defaultValueC;
		public int extraA;
		public int extraB;
		public int extraC;
		public Dictionary<int, float> multipliers;
		
		/// <summary>
		/// Key 0 returns the default triple without touching entries. The constructor does not
		/// create entries, so it must be assigned before a nonzero key is used; a key that is not
		/// present throws KeyNotFoundException.
		/// </summary>
		public void GetEntryValues(int key, out int valueA, out int valueB, out int valueC)
		{
			if (key == 0) {
				valueA = this.defaultValueA;
				valueB = this.defaultValueB;
				valueC = this.defaultValueC;
			} else {
				var entry = this.entries[key];
				valueA = entry.valueA;
				valueB = entry.valueB;
				valueC = entry.valueC;
			}
		}
		
		/// <summary>
		/// A missing key yields 0, because TryGetValue sets the out value to default(float) when it
		/// fails.
		/// </summary>
		public float GetMultiplier(int key)
		{
			var multiplier = 0.0f;
			this.multipliers.TryGetValue(key, out multiplier);
			return multiplier;
		}
		
		public SkillTable() {
			this.multipliers = new Dictionary<int, float>();
		}
	}
}
