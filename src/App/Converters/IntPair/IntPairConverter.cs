/*
 * Parses "w,h" text into a GridCell with Width and Height.
 */
using App.Layout.GridPanel;
using App.Converters;
using System;

namespace App.Converters.IntPair
{
	class IntPairConverter : ITypeConverter
	{
		public object ConvertValue(string valueText)
		{
			string[] numbers = valueText.Split(',');

			GridCell span = new GridCell();
			span.Width = int.Parse(numbers[0]);
			// A single number such as "2" sets only Width and leaves Height unset; extra parts
			// after the second are ignored.
			if (numbers.Length > 1) span.Height = int.Parse(numbers[1]);

            return span;
		}

		public Type ConvertType
		{
			get { return typeof(GridCell); }
		}
	}

}
