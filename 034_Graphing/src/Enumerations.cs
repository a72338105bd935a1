namespace Graphing
{
	#region Enumerations
	/// <summary>
	/// Defines where a point in 3D space lies relative to the edges of the viewable field.
	/// </summary>
	public enum FrustumIntersection : int
	{
		/// <summary>
		/// The point lies inside viewable space.
		/// </summary>
		Inside = 0,
		
		/// <summary>
		/// The point lies outside viewable space.
		/// </summary>
		Outside = 1,

		/// <summary>
		/// The point lies on or intersects the area where viewable and non-viewable space are joined.
		/// </summary>
		Intersects = 2
	}

	/// <summary>
	/// Defines a configurable limit to viewable space vs. non-viewable space.
	/// </summary>
	public enum FrustumMode : int
	{
		/// <summary>
		/// View frustum defined by projection
		/// </summary>
		View = 0,

		/// <summary>
		/// View frustum defined by current block
		/// </summary>
		Block = 1
	}

	/// <summary>
	/// Defines which search order to use when determining if a 3D point lies on either side of a slicing plane.
	/// </summary>
	public enum FrustumPlanes : int
	{
        /// <summary>
        /// Whether the visible field is on the near side of the division.
        /// </summary>
        Near = 0,

		/// <summary>
		/// Whether the visible field is on the far side of the division.
		/// </summary>
		Far = 1,

		/// <summary>
		/// Whether the visible field is on the left side of the division.
		/// </summary>
		Left = 2,

		/// <summary>
		/// Whether the visible field is on the right side of the division.
		/// </summary>
		Right = 3,
		
		/// <summary>
		/// Wether the visible field is on the top half of the screen.
		/// </summary>
		Top = 4,
		
		/// <summary>
		/// Whether the visible field is on the bottom half of the screen.
		/// </summary>
		Bottom = 5
	}

	/// <summary>
	/// Defines a point position relative to the limitations to viewable space.
	/// </summary>
	public enum FrustumPoints : int
	{
		/// <summary>
		/// Bottom left corner of the near plane.
		/// </summary>
		NearLeftBottom = 0,
		
		/// <summary>
		/// Bottom right corner of the near plane.
		/// </summary>
		NearRightBottom = 1,

		/// <summary>
		/// Top left corner of the near plane.
		/// </summary>
		NearLeftTop = 2,

		/// <summary>
		/// Top right corner of the near plane.
		/// </summary>
		NearRightTop = 3,

		/// <summary>
		/// Bottom left corner of the far plane.
		/// </summary>
		FarLeftBottom = 4,

		/// <summary>
		/// Bottom right corner of the far plane.
		/// </summary>
		FarRightBottom = 5,
		
		/// <summary>
		/// Top left corner of the far plane.
		/// </summary>
		FarLeftTop = 6,

		/// <summary>
		/// Top right corner of the far plane.
		/// </summary>
		FarRightTop = 7
	}

	/// <summary>
	/// AlignH, AlignV and AlignP all use 0, 1 and 2 with Center as 1, so the middle choice has the
	/// same value in each.
	/// </summary>
	public enum AlignH : int{
		Left = 0,
		Center = 1,
		Right = 2
	}
	public enum AlignV : int{
		Top = 0,
		Center = 1,
		Bottom = 2
	}
	public enum AlignP : int{	// Align To Position
		Inside = 0,
		Center = 1,
		Outside = 2
	}


	public enum AxisType : int{
		Linear = 0,
		Log = 1,
		Date = 2,
		Text = 3,
		Ordinal = 4
	}

	public enum FillType{
		None = 0,
		Solid = 1,
		Brush = 2,
		/// <summary>
		/// The gradients follow axis order: GradientByX plus an axis offset of 0, 1 or 2 gives X, Y
		/// or Z, e.g. 3 + 2 = GradientByZ.
		/// </summary>
		GradientByX = 3,
		GradientByY = 4,
		GradientByZ= 5
	};

	public enum DateUnit
	{
		/// <summary>
		/// Units run from the longest span to the shortest, so a larger value is a finer unit.
		/// </summary>
		Year    = 0,
		Month   = 1,
		Day     = 2,
		Hour    = 3,
		Minute  = 4,
		Second  = 5,
	}
	#endregion
	
	/// <summary>
	/// Coordinates come back through the out parameters alongside the returned point data.
	/// </summary>
	public delegate Galrono.Graph.PointData.IPointData GetGroupedPointXYZDelegate(int nGroupKey, int nPointKey, out float dX, out float dY, out float dZ);
	internal delegate Galrono.Graph.PointData.BinData GetGroupedPointBinDelegate(int nGroupIndex, int nPointIndex);
	/// <summary>
	/// This returns the colour for one point, chosen by group index and point index.
	/// </summary>
	internal delegate System.Drawing.Color GetGroupedPointColorDelegate (int nGroupIndex, int nPointIndex);
}
