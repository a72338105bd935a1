/*
 * Defines plain data for one grid layout: output files, map-to-local placement, peg and line
 * numbering and spacing, and the target window. Neither type computes or checks any value.
 */
namespace LocalGrid
{
	/// <summary>
	/// The integer values are set explicitly, so numbers that are stored or passed around map back
	/// to the same direction.
	/// </summary>
	internal enum GridDirection
	{
		Right = 0,
		Left = 1,
		Both = 2
	}

	internal class LocalGridLayoutOptions
	{
		public string GridPointFile;
		public string GridLineFile;

		public string CoordSysClause;
		public string PegSymbolStyle;

		public bool BaseLine;
		public double XMap;
		public double YMap;
		public double XLocal;
		public double YLocal;
		public double Angle;
		public double ScaleFactor;
		public GridDirection RightLeft;

		public string PegNoPrefix;
		public string PegNoSuffix;
		public double PegSpacing;
		public int NumberOfPegs;
		public int FirstPegNumber;
		public int PegNumberIncrement;

		public int NumberOfLines;
		public double LineSpacing;
		public double LineLength;
		public int FirstLineNumber;

		public bool CreateLineFile;

		public double StartX;
		public double StartY;

		public bool PegNumberUpDown;
		public double Offset;

		public bool AddToCurrentMapperWindow;
		public int MapperWinID;

	}
}
