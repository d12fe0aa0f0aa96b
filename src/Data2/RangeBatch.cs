/*
 * Groups a start and end integer with a list of opponent RankRecords, all set by the constructor.
 */
using System.Collections.Generic;
using Game.Rank;
using UnityEngine;


namespace Data2
{
	public class RangeBatch
	{
		public RangeBatch (int start, int end, List<RankRecord> opps)
		{
			Start = start;
			End = end;
			Opponents = opps;
		}
		
		public int Start;

		public int End;

		public List<RankRecord> Opponents;
	}
}
