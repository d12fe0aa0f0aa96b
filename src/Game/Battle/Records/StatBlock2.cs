/*
 * Holds eight public integer fields; SkillTable.GetEntryValues reads valueA, valueB and valueC.
 */
namespace Game.Battle.Records
{
	public class StatBlock2
	{
		public int statA;
		public int statB;
		public int statC;
		public int statD;
		public int statE;
		public int valueA;
		public int valueB;
		public int valueC;
		
		public StatBlock2()
		{
		}
	}
}
