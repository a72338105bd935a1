using System;

namespace Leveling
{
	/// <summary>
	/// One level field's raw and levelled value in a row, for the summary columns. Sorts with the
	/// largest levelled value first, so the entries above the threshold lead the list.
	/// </summary>
	internal class SummaryInfo : IComparable<SummaryInfo>
	{
		public string LevelFieldName;
		public string LevelOutputFieldName;
		public double LevelFieldValue;
		public double LevelOutputValue;

		public int CompareTo(SummaryInfo other)
		{
			return other.LevelOutputValue.CompareTo(this.LevelOutputValue);
		}
	}
}
