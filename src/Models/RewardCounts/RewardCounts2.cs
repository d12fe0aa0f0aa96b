namespace Models.RewardCounts
{
	/// <summary>
	/// One reward line item.
	/// </summary>
	public class RewardCounts2
	{
		public int itemId;

		public int quantity;

		public int bonus;

		public int limit;

		public RewardCounts2()
		{
		}

		// itemId under the name its callers use.
		public int ItemId
		{
			get { return itemId; }
		}
	}
}
