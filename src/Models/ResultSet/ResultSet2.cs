/*
 * Pairs a total with a result bundle that the constructor creates up front.
 */
using AbstractModels;
using Models.ResultBundle;

namespace Models.ResultSet
{
	public class ResultSet2 : ModelBase
	{
		public int Total;

		public ResultBundle2 Bundle;

		public ResultSet2()
		{
			this.Bundle = new ResultBundle2();
		}
	}
}
