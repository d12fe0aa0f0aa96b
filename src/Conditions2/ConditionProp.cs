/*
 * Condition2 reads a string as an operand name with an optional leading ! for negation, always
 * with an Equal comparison against true; any non-string throws NotSupportedException. IfBlock
 * holds such a condition with its true and false values.
 */
using System;

namespace Conditions2
{
	public class Condition2
	{
		public enum ConditionType
		{
			Less,
			LessEqual,
			Equal,
			GreaterEqual,
			Greater,
		}
		public bool Negated;
		public ConditionType Comparison;
		public string Operand;
		public object ExpectedValue;


		public Condition2(object value)
		{
			if (value is string)
			{
				ParseFromString(value.ToString());
				return;
			}
			else
			{
				throw new NotSupportedException("unsupported condition value");
			}
		}

		private void ParseFromString(string value)
		{
			value = value.Trim();
			// Example: " !flag " trims to !flag and sets Negated and Operand flag; an empty or
			// all-space string throws IndexOutOfRangeException here.
			if (value[0] == '!')
			{
				Negated = true;
				value = value.Substring(1);
			}
			Operand = value;
			Comparison = ConditionType.Equal;
			ExpectedValue = true;
		}
	}
}

namespace Conditionals
{
	using Conditions2;

	class IfBlock
	{
		public Condition2 Condition;
		public object TrueValue;
		public object FalseValue;
	}
}
