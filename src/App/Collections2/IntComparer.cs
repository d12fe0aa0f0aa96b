/*
 * Compares ints by plain value equality and uses each int as its own hash code; Default creates
 * one shared instance on first access and reuses it.
 */
using System.Collections.Generic;

namespace App.Collections2
{
	internal class IntComparer : IEqualityComparer<int>
	{
		private static IntComparer instance;

		public static IntComparer Default
		{
			get
			{
				if (instance == null)
				{
					instance = new IntComparer();
				}
				return instance;
			}
		}

		public bool Equals(int left, int right)
		{
			return left == right;
		}

		public int GetHashCode(int value)
		{
			return value;
		}
	}
}
