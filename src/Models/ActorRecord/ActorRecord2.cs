/*
 * Plain data record for one actor and its numeric attributes; Tags starts as an empty list, so it
 * is non-null after construction.
 */
using AbstractModels;
using System.Collections.Generic;
using Actor;

namespace Models.ActorRecord
{
	public class ActorRecord2 : ModelBase
	{
		public ActorController Unit;

		public int Level;

		public int Rank;

		public int Power;

		public int Cost;

		public int Slot;

		public int Turn;

		public string Key;

		public string Label;

		public int Tier;

		public List<string> Tags;

		public ActorRecord2()
		{
			this.Tags = new List<string>();
		}
	}
}
