/*
 * Copies a character's attributes into a 32-entry secondary stat array at construction; the
 * 10-entry primary array stays all zeros. The values are copied as ints, so later changes to the
 * character are not reflected. GetStatArrays hands out both arrays by reference, so a caller's
 * writes change this snapshot.
 */
namespace Game.Battle.Units
{
	public class UnitSnapshot : App.Holders.Holder<App.Characters3.Character>
	{
		private int[] primaryStats;
		private int[] secondaryStats;
		
		public UnitSnapshot(App.Characters3.Character character) : base(character)
		{
			this.primaryStats = new int[10];
			this.secondaryStats = new int[32];
			// Slots 0–16 take attributes 14–30 in order, slots 17–26 take gear and equipment
			// values, and 27–29 take revision, speed and luck. Slots 30 and 31 stay 0.
			var stats = this.secondaryStats;
			stats[0] = character.GetAttribute14();
			stats[1] = character.GetAttribute15();
			stats[2] = character.GetAttribute16();
			stats[3] = character.GetAttribute17();
			stats[4] = character.GetAttribute18();
			stats[5] = character.GetAttribute19();
			stats[6] = character.GetAttribute20();
			stats[7] = character.GetAttribute21();
			stats[8] = character.GetAttribute22();
			stats[9] = character.GetAttribute23();
			stats[10] = character.GetAttribute24();
			stats[11] = character.GetAttribute25();
			stats[12] = character.GetAttribute26();
			stats[13] = character.GetAttribute27();
			stats[14] = character.GetAttribute28();
			stats[15] = character.GetAttribute29();
			stats[16] = character.GetAttribute30();
			stats[17] = character.GetPrimaryGear().GetIntValue();
			stats[18] = character.GetSecondaryGear().GetIntValue();
			stats[19] = character.GetMount().GetIntValue();
			stats[20] = character.GetPet().GetIntValue();
			stats[21] = character.GetWeapon().GetIntValue();
			stats[22] = character.GetArmor().GetIntValue();
			stats[23] = character.GetHelmet().GetIntValue();
			stats[24] = character.GetBoots().GetIntValue();
			stats[25] = character.GetGloves().GetIntValue();
			stats[26] = character.GetRing().GetIntValue();
			stats[27] = character.GetRevision();
			stats[28] = character.speed;
			stats[29] = character.GetLuck();
		}
		
		public void GetStatArrays(out int[] primary, out int[] secondary)
		{
			primary = this.primaryStats;
			secondary = this.secondaryStats;
		}
		
		public int GetSpeedTier()
		{
			return this.GetValue().GetVitality();
		}
		
		public int GetActiveSlot()
		{
			
			// The first nonzero of attributes 15 to 19, which are secondary slots 1 to 5, gives 1
			// to 5. If all are zero the result is 0.
			if (this.GetValue().GetAttribute15() != 0)
			{
				return 1;
			}
			
			if (this.GetValue().GetAttribute16() != 0)
			{
				return 2;
			}
			
			if (this.GetValue().GetAttribute17() != 0)
			{
				return 3;
			}
			
			if (this.GetValue().GetAttribute18() != 0)
			{
				return 4;
			}
			
			return (this.GetValue().GetAttribute19() == 0) ? 0 : 5;
		}
	}
}
