/*
 * Holds a list of reward count entries and a wallet summary, both created empty by the constructor
 * so neither starts null.
 */
using AbstractModels;
using System.Collections.Generic;
using Models.RewardCounts;
using Models.WalletSummary;

namespace Models.ResultBundle
{
	public class ResultBundle2 : ModelBase
	{
		public List<RewardCounts2> Entries;

		public WalletSummary2 Summary;

		public ResultBundle2()
		{
			this.Entries = new List<RewardCounts2>();
			this.Summary = new WalletSummary2();
		}
	}
}
