/*
 * Builds a profile of values along a polyline and stores each sample as a row of distance, value,
 * map X and Y, colour and layer/field text in a DataTable that it adds to the caller's DataSet.
 * Update clears the rows and rebuilds them: it samples a grid table every cell width along the
 * plotline, or it interpolates values between contour crossings taken from Intersections. It then
 * optionally smooths the values and, for a two-point baseline, colours the rows by line of sight.
 * Intersections come from the static GetObjectIntersections, and they drive the colours and layer
 * info of the rows. Points and PointsLineCrossing build graph point sets lazily from the rows and
 * intersections and cache them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Profiler
{
	public class Profile
	{
		/* private fields */
		List<double> _origValueCache = new List<double>();
		/// <summary>
		/// Saved colour and intersection index for each area object (ellipse, region, rect, round
		/// rect) the grid walk is inside, so that leaving the innermost one restores the enclosing
		/// state.
		/// </summary>
		Stack<Color> _currentColorStack = new Stack<Color>();
		Stack<int> _currentIntersectionIndexStack = new Stack<int>();
		/// <summary>
		/// Taken from the bin manager's count at construction; identifies this profile's bins in
		/// every GetBin and GetCollection call.
		/// </summary>
		int _tableIndex;
		/// <summary>
		/// One-level saved state for a line, point or other non-area crossing; the next
		/// GetIntersectionColor call restores it, so such a crossing colours only one sample.
		/// </summary>
		Color _revertIntersetionColor;
		int _revertCurrentIntersectionIndex;
		/// <summary>
		/// Size and symbol passed for every line-crossing bin in CreatePointsLineCrossing.
		/// </summary>
		float _lineIntersectionSize = 4;
		int _lineIntersectionSymbol = -1;
		float _horizontalScaling = 1;
		float _verticalExaggeration = 1;
		string _name = string.Empty;
		string _gridTable = string.Empty;
		Galrono.Graph.PointData.BinData _bin;
		/// <summary>
		/// Only set by the Plotline setter, in the mapper distance units of _winID.
		/// </summary>
		double _length;
		Galrono.Core.Geometry.Point2D[] _baseline;
		Galrono.Core.Geometry.Point2D[] _plotline;
		Intersection[] _intersections;
		System.Data.DataTable _readings;
		int _winID;
		string _coordSys;
		bool _customColorSet;
		Galrono.Graph.PointData.Points _points;
		Galrono.Graph.PointData.Points _pointsLineCrossing;
		double _offset;
		double _scaling = 1;
		bool _smooth;
		/// <summary>
		/// Weights for SmoothReadings, divided by their sum; with {1,5,1} each value becomes (left
		/// + 5*centre + right) / 7.
		/// </summary>
		double[] _smoothFilter = {1.0, 5.0, 1.0};
		bool _showLOS;
		double _heightLOS;

		/* public properties */
		public float HorizontalScaling
		{
			get
			{
				return _horizontalScaling;
			}
			set
			{
				_horizontalScaling = value;
			}
		}
		public float VerticalExaggeration
		{
			get
			{
				return _verticalExaggeration;
			}
			set
			{
				_verticalExaggeration = value;
			}
		}		
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		public Galrono.Graph.PointData.BinData Bin
		{
			get
			{
				return _bin;
			}
		}
		public double Length
		{
			get
			{
				return _length;
			}
		}
		public Galrono.Core.Geometry.Point2D[] BaseLine
		{
			get
			{
				return _baseline;
			}
			set
			{
				_baseline = value;
			}
		}
		public Galrono.Core.Geometry.Point2D[] Plotline
		{
			get
			{
				return _plotline;
			}
			// Null is stored as is, and arrays of zero or one point are kept unchanged; longer
			// arrays drop each point equal to the one before it, so [A, A, B] becomes [A, B].
			set
			{
				if (value == null)
				{
					_plotline = null;
				}
				else
				{
					int count = value.Length;
					if (count > 1)
					{
						List<Galrono.Core.Geometry.Point2D> list = new List<Galrono.Core.Geometry.Point2D>();

						list.Add(value[0]);
						for (int i = 1; i < count; i++)
						{
							if (!value[i].EqualsPoint(value[i - 1]))
							{
								list.Add(value[i]);
							}
						}
						_plotline = list.ToArray();
					}
					else
					{
						_plotline = value;
					}
				}
				// Length uses WinID's distance units, so WinID has to be set before the plotline
				// for Length to be in the right units.
				_length = GetLineLength(_plotline);
			}
		}
		public Intersection[] Intersections
		{
			get
			{
				return _intersections;
			}
			set
			{
				_intersections = value;
			}
		}
		public System.Data.DataTable Readings
		{
			get
			{
				return _readings;
			}
		}
		public string GridTable
		{
			get
			{
				return _gridTable;
			}
			set
			{
				_gridTable = value;
			}
		}
		public int WinID
		{
			get
			{
				return _winID;
			}
			set
			{
				_winID = value;
			}
		}
		public string CoordSys
		{
			get
			{
				return _coordSys;
			}
			set
			{
				_coordSys = value;
			}
		}
		public bool CustomColorSet
		{
			get
			{
				return _customColorSet;
			}
			set
			{
				_customColorSet = value;
			}
		}
		/// <summary>
		/// Reads and writes the default bin's colour; CreatePoints may change it when a row colour
		/// matches it.
		/// </summary>
		public System.Drawing.Color Color
		{
			get
			{
				return _bin.Color;
			}
			set
			{
				_bin.Color = value;
			}
		}
		public Galrono.Graph.PointData.Points Points
		{
			// Built on first read and kept until Update or ClearPoints clears it, so
			// VerticalExaggeration or Color changes show only after one of those.
			get
			{
				if (_points == null)
				{
					_points = CreatePoints();
				}
				return _points;
			}
		}
		public Galrono.Graph.PointData.Points PointsLineCrossing
		{
			// Cleared only by Update; ClearPoints leaves this cache in place.
			get
			{
				if (_pointsLineCrossing == null)
				{
					_pointsLineCrossing = CreatePointsLineCrossing();
				}
				return _pointsLineCrossing;
			}
		}
		public double Offset
		{
			get
			{
				return _offset;
			}
			set
			{
				_offset = value;
			}
		}
		public double Scaling
		{
			get
			{
				return _scaling;
			}
			set
			{
				_scaling = value;
			}
		}
		public bool Smooth
		{
			get
			{
				return _smooth;
			}
			// Takes effect at once: true smooths the current values (again, if they are already
			// smoothed) and false restores the cached raw values.
			set
			{
				_smooth = value;
				SmoothReadings(_smooth, _smoothFilter);
			}
		}

		public bool ShowLOS
		{
			get
			{
				return _showLOS;
			}
			set
			{
				_showLOS = value;
			}
		}

		public double HeightLOS
		{
			get
			{
				return _heightLOS;
			}
			set
			{
				_heightLOS = value;
			}
		}

		public double[] SmoothFilter 
		{ 
			get
			{
				return _smoothFilter;
			}
			// A new filter is used by the next Smooth assignment or Update.
			set
			{
				_smoothFilter = value;
			}
		} 

		/* constructor */
		public Profile(System.Data.DataSet dataset)
		{
			// The bin at this index serves as the default bin for rows with a transparent colour.
			_tableIndex = Galrono.Graph.PointData.BinManager.Instance.Count;
			_bin = Galrono.Graph.PointData.BinManager.GetBin(_tableIndex);
			CreateSchema(dataset);
		}

		/* public methods */
		public void ClearPoints()
		{
			// Forces Points to rebuild from the current rows on its next read.
			_points = null;
		}

		/* private methods */
		private void CreateSchema(System.Data.DataSet dataset)
		{			
			// Named "Table" plus one more than the current table count, with underscores appended
			// until unique; with two tables and "Table3" taken this gives "Table3_".
			string tableName = string.Format("Table{0}", dataset.Tables.Count + 1);
			while (dataset.Tables.Contains(tableName))
			{
				tableName += "_";
			}
			_readings = new System.Data.DataTable(tableName);
			// The column order matters: other methods reach distance, value, X, Y and colour by
			// the indexes 0 to 4, and AddReading fills rows by position.
			_readings.Columns.Add(Profiler.Properties.Resources.LabelColumnDistance, typeof(System.Double));
			_readings.Columns.Add(Profiler.Properties.Resources.LabelColumnValue, typeof(System.Double));
			_readings.Columns.Add(Profiler.Properties.Resources.LabelColumnXLocation, typeof(System.Double));
			_readings.Columns.Add(Profiler.Properties.Resources.LabelColumnYLocation, typeof(System.Double));
			_readings.Columns.Add(Profiler.Properties.Resources.LabelColumnColor, typeof(System.Drawing.Color));
			// info columns
			_readings.Columns.Add(Profiler.Properties.Resources.LabelLayerName, typeof(System.String));
			_readings.Columns.Add(Profiler.Properties.Resources.LabelFieldName, typeof(System.String));
			_readings.Columns.Add(Profiler.Properties.Resources.LabelFieldValue, typeof(System.String));
			dataset.Tables.Add(_readings);
		}

		// If result is > 0, then counterclockwise.  If <0 then clockwise.  If 0, then p0, p1, and p2 line up exactly.
		private int ccw(Galrono.Core.Geometry.Point2D p0, Galrono.Core.Geometry.Point2D p1, Galrono.Core.Geometry.Point2D p2)
		{
			double dx1 = p1.X - p0.X;
			double dy1 = p1.Y - p0.Y;

			double dx2 = p2.X - p0.X;
			double dy2 = p2.Y - p0.Y;
			if (dx1 * dy2 > dy1 * dx2) {return +1;};
			if (dx1 * dy2 < dy1 * dx2) {return -1;};
			// For collinear points: -1 when p2 lies behind p0, +1 when p2 lies beyond p1, and 0
			// when p2 lies on the segment p0–p1.
			if ((dx1 * dx2 < 0) || (dy1 * dy2 < 0)) {return -1;};
			if ((dx1 * dx1 + dy1 * dy1) < (dx2 * dx2 + dy2 * dy2)) {return +1;};
			return 0;
		}

		/// <summary>
		/// True when the checked point is on or to the left of the sightline from the viewer
		/// through the last visible point, in the distance/value plane; viewer (0,10), last visible
		/// (10,5) and point (20,2) give -80 &gt;= -100, so visible; (20,-1) gives -110, hidden.
		/// </summary>
		private bool IsPointVisible(
			double ptViewX, double ptViewY, 
			double ptLastVisibleX, double ptLastVisibleY, 
			double ptToCheckedX, double ptToCheckedY)		
		{
			// Calc Directional vector "to view"
			double toViewX      = ptLastVisibleX -  ptViewX;
			double toViewY      = ptLastVisibleY -  ptViewY;
			// Calc Directional vector "to checked point"
			double toCheckedPtX = ptToCheckedX   -  ptViewX;
			double toCheckedPtY = ptToCheckedY   -  ptViewY;
			// Scalar product (perpendicular (rotated ToView) and ToCheckedPt)
			return toViewX * toCheckedPtY >= toViewY * toCheckedPtX;
		}

		public double GetAngle(double ax, double ay, double bx, double by)
		{
			// Radians of the vector from a to b plus a quarter turn; a=(0,0), b=(1,0) gives π/2.
			return System.Math.Atan2(by - ay, bx - ax) + (System.Math.PI / 2);
		}

		private Galrono.Core.Geometry.Point2D GetIntersectPoint(double x0, double y0, double x1, double y1, double ax, double ay, double bx, double by)
		{
			Galrono.Core.Geometry.Line2D   lineSight = new Galrono.Core.Geometry.Line2D(new Galrono.Core.Geometry.Point2D(x0, y0), new Galrono.Core.Geometry.Point2D(x1, y1)); 
			Galrono.Core.Geometry.Line2D      lineIn = new Galrono.Core.Geometry.Line2D(new Galrono.Core.Geometry.Point2D(ax, ay), new Galrono.Core.Geometry.Point2D(bx, by)); 
			Galrono.Core.Geometry.Point2D   newPoint = lineSight.IntersectionWith(lineIn);
			
			// The crossing is clamped per coordinate to the bounding box of a–b, so a point beyond
			// the segment is pulled onto its extent.
			if (newPoint.X < System.Math.Min(ax, bx)) newPoint.X = System.Math.Min(ax, bx);
			if (newPoint.X > System.Math.Max(ax, bx)) newPoint.X = System.Math.Max(ax, bx);
			if (newPoint.Y < System.Math.Min(ay, by)) newPoint.Y = System.Math.Min(ay, by);
			if (newPoint.Y > System.Math.Max(ay, by)) newPoint.Y = System.Math.Max(ay, by);
			return newPoint;
		}

		private Galrono.Core.Geometry.Point2D GetIntersectLocation(double percentage, double ax, double ay, double bx, double by)
		{
			// Linear interpolation: 0 gives a, 1 gives b, and 0.25 between (0,0) and (8,4) gives
			// (2,1).
			return new Galrono.Core.Geometry.Point2D(ax + (bx - ax) * percentage, ay + (by - ay) * percentage);
		}

		//Add Extra row where boundaries occur for colouring in LOs
		public void UpdateLOSColour(double losHeight)
		{
			// No rows means no viewer, so nothing is coloured.
			if (_readings.Rows.Count == 0)
			{
				return;
			}
			// The viewer stands on the first reading, raised by losHeight; distance serves as X
			// and value as Y.
			double ptViewX     = (double)_readings.Rows[0][0];
			double ptViewY     = (double)_readings.Rows[0][1] + losHeight;

			Stack<Object[]> stack = new Stack<Object[]>();
			object[] newRecord;
			System.Data.DataRow newRow;

			// True while the previous row was visible; the first row always counts as visible.
			bool boundaryFound = true;
			int j, k;
			_readings.Rows[0][4] = Color.Green;

			int countTot = _readings.Rows.Count;	// Total Count of Row
			int ptLastVisible = 0;					// Last Visible Point

			for (j = 1; j < countTot; j++)
			{
				// The test runs against the sightline through the last visible row, not the
				// previous row, so a hidden stretch does not move the sightline.
				if (IsPointVisible(ptViewX, ptViewY, (double)_readings.Rows[ptLastVisible][0], (double)_readings.Rows[ptLastVisible][1], (double)_readings.Rows[j][0], (double)_readings.Rows[j][1]))
				{
					_readings.Rows[j][4] = Color.Green;
					if (boundaryFound == false)
					{
						// Hidden to visible: the boundary is where the sightline through the last
						// visible row crosses the segment from row j-1 to row j.
						var intersectionPoint    = GetIntersectPoint(ptViewX, ptViewY, (double)_readings.Rows[ptLastVisible][0], (double)_readings.Rows[ptLastVisible][1], (double)_readings.Rows[j][0], (double)_readings.Rows[j][1], (double)_readings.Rows[j-1][0], (double)_readings.Rows[j-1][1]);
						// The boundary's fraction of the distance from row j-1 to row j is used to
						// interpolate map X and Y; distances 10 and 20 with the crossing at 14
						// give 0.4.
						var intersectionPointPro = GetIntersectLocation((intersectionPoint.X - (double)_readings.Rows[j-1][0]) / ((double)_readings.Rows[j][0] - (double)_readings.Rows[j - 1][0]), (double)_readings.Rows[j-1][2], (double)_readings.Rows[j-1][3], (double)_readings.Rows[j][2], (double)_readings.Rows[j][3]);
						newRecord    = new object[9];
						newRecord[0] = intersectionPoint.X;
						newRecord[1] = intersectionPoint.Y;
						newRecord[2] = intersectionPointPro.X;
						newRecord[3] = intersectionPointPro.Y;
						newRecord[4] = Color.Red;
						newRecord[5] = "LOS";
						newRecord[6] = "1";
						newRecord[7] = "Invisible -> Visible";
						newRecord[8] = j;
						// Each boundary pushes a pair at the same index. Popping inserts the
						// second record first, so the table ends with record 1 then record 2, and
						// the colour changes at the boundary.
						stack.Push(newRecord);

						newRecord    = new object[9];
						newRecord[0] = intersectionPoint.X;
						newRecord[1] = intersectionPoint.Y;
						newRecord[2] = intersectionPointPro.X;
						newRecord[3] = intersectionPointPro.Y;
						newRecord[4] = Color.Green;
						newRecord[5] = "LOS";
						newRecord[6] = "2";
						newRecord[7] = "Invisible -> Visible";
						newRecord[8] = j;
						stack.Push(newRecord);

					}
					boundaryFound = true;
					ptLastVisible = j;
				}
				else
				{
					_readings.Rows[j][4] = Color.Red;
					// Visible to hidden: the pair copies row j-1, the last visible row, and goes
					// in before row j.
					if (boundaryFound == true)
					{
						newRecord    = new object[9];
						newRecord[0] = _readings.Rows[j - 1][0];
						newRecord[1] = _readings.Rows[j - 1][1];
						newRecord[2] = _readings.Rows[j - 1][2];
						newRecord[3] = _readings.Rows[j - 1][3];
						newRecord[4] = Color.Green;
						newRecord[5] = "LOS";
						newRecord[6] = "1";
						newRecord[7] = "Visible -> Invisible";
						newRecord[8] = j;
						stack.Push(newRecord);

						newRecord    = new object[9];
						newRecord[0] = _readings.Rows[j - 1][0];
						newRecord[1] = _readings.Rows[j - 1][1];
						newRecord[2] = _readings.Rows[j - 1][2];
						newRecord[3] = _readings.Rows[j - 1][3];
						newRecord[4] = Color.Red;
						newRecord[5] = "LOS";
						newRecord[6] = "2";
						newRecord[7] = "Visible -> Invisible";
						newRecord[8] = j;
						stack.Push(newRecord);
					}


					boundaryFound = false;
				}
			}
			// New rows are inserted only after the walk, at indexes of the original rows. The
			// stack pops the highest index first, so inserting at later positions never shifts the
			// earlier target indexes.
			if (stack.Count > 0)
			{
				while (stack.Count > 0)
				{
					newRecord = stack.Pop();
					countTot = newRecord.Length - 1;
					newRow = _readings.NewRow();
					for (k = 0; k < countTot; k++)
					{
						newRow[k] = newRecord[k];
					}
					_readings.Rows.InsertAt(newRow, (int)newRecord[countTot]);
					// The raw-value cache gets an entry at the same index, so a later un-smooth
					// stays aligned row for row.
					_origValueCache.Insert((int)newRecord[countTot], (double)newRecord[1]);
				}
			}

		}

		public void Update(Galrono.IProgressCallback progress)
		{
			Galrono.MIConnection mapInfo = Galrono.MIConnection.Instance;

			// All rows, cached raw values and both point caches are cleared before rebuilding.
			_origValueCache.Clear();
			_readings.Rows.Clear();
			_points = null;
			_pointsLineCrossing = null;
			// A grid table is sampled cell by cell; any other table is read from the contour
			// crossings in _intersections.
			if (mapInfo.IsGridTable(_gridTable))
			{
				UpdateGrid(mapInfo, _gridTable, progress);
			}
			else
			{
				UpdateContour2(mapInfo, _gridTable, progress);
			}
			// Smoothing runs before line of sight, so visibility is judged on the smoothed values.
			if (_smooth) 
			{ 
				SmoothReadings(true, _smoothFilter);
			}

			// Runs only for a baseline of exactly two points, and it adds rows after smoothing.
			if (_showLOS && _baseline.Length == 2) 
			{
				UpdateLOSColour(_heightLOS);
			}
		}

		private void SmoothReadings(bool smooth, double[] filter)
		{
			if (smooth)
			{
				double filterTotal = 0;
				double cellSum;
				double i;

				// Half the filter width rounded down; a 3-weight filter gives 1.
				int halfFilterWidth = (int)System.Math.Floor((double)filter.Length / 2);
				for (i = 0; i < filter.Length; i++)
				{
					filterTotal += filter[(int)i];
				}
				// Rows within half a filter width of either end keep their values. Smoothing works
				// in place, so each window reads rows already smoothed: 7,0,7,0 becomes
				// 7,2,37/7,0.
				for (i = halfFilterWidth; i < _readings.Rows.Count - halfFilterWidth; i++)
				{
					cellSum = 0;
					for (int j = -halfFilterWidth; j <= halfFilterWidth; j++)
					{
						double value = (double)_readings.Rows[(int)i + j][1];
						// A NaN neighbour adds nothing, while the divisor stays the full weight
						// sum.
						if (!Double.IsNaN(value))
						{
							cellSum += (value * filter[j + halfFilterWidth]);
						}
					}
					cellSum /= filterTotal;
					_readings.Rows[(int)i][1] = cellSum;
				}
			}
			else
			{
				// Restores from the cache by index; the cache holds each value as it was before
				// AddReading replaced NaN, so NaN comes back into such rows.
				for (int i = 0; i < _readings.Rows.Count; i++)
				{
					_readings.Rows[i][1] = _origValueCache[i];
				}
			}
		}

		private void AddReading(double distance, double cellValue, double X, double Y, System.Drawing.Color color, string layerName, string fieldName, string keyValue)
		{			
			// The raw value is cached before the NaN check so that un-smoothing restores what was
			// sampled.
			_origValueCache.Add(cellValue);
			// The check on the value's string form turns a NaN reading into 0 in the table.
			if ((cellValue.ToString() == "") || (cellValue.ToString() == null) || (cellValue.ToString() == "NaN"))
			{
				cellValue = 0.0;
			}
			_readings.Rows.Add(new object[] { distance, cellValue, X, Y, color, layerName, fieldName, keyValue });
		}

		private void UpdateGrid(Galrono.MIConnection mapInfo, string gridTable, Galrono.IProgressCallback progress)
		{
			// Steps along the segments are in map units, while the distance column and progress
			// use the mapper distance units of _winID.
			string distanceUnits = mapInfo.GetMapperDistanceUnits(_winID);
			double segDistance;							// using map units
			double currentDistance = 0;					// using map units
			double currentValue;
			double totalLength = Length;
			double accumLength;
			double plotIncrement = 0;
			int xSize = 0, ySize = 0;
			double minX = Double.NaN, minY = Double.NaN, maxX = Double.NaN, maxY = Double.NaN, cellWidth = Double.NaN, cellHeight = Double.NaN;
			Galrono.Core.Geometry.LineSegment2D lineSegment;
			System.Drawing.Color currentColor = Color.Transparent;
			int currentIntersectionIndex = -1;
			// A crossing matches a sample within this distance; the limit of half the smallest
			// cell keeps two adjacent samples from matching the same crossing.
			double tolerance = 0.1;	// using map units
			string tablePath = mapInfo.GetTablePath(gridTable);
			string imageFile = mapInfo.GetTabImageFile(tablePath, true);
			IntPtr hGrid = Galrono.Grid.OpenAnyGridEx(imageFile, tablePath);

			// If the grid does not open, no rows are added and progress is never begun.
			if (hGrid != IntPtr.Zero)
			{
				Galrono.Core.Geometry.Point2D point;
				double increment;

				InitIntersectionUsage();
				Galrono.Grid.GetAnyGridSize(hGrid, ref xSize, ref ySize);
				Galrono.Grid.GetImageRego(tablePath, xSize, ySize, ref minX, ref minY, ref maxX, ref maxY, ref cellWidth, ref cellHeight);
				double minCell = System.Math.Min(cellWidth, cellHeight);
				if (tolerance > (minCell / 2))
				{
					tolerance = minCell / 2;
				}
				if (progress != null)
				{
					progress.Begin(0, (int)totalLength);
				}
				for (int i = 1; i < _plotline.Length; i++)
				{
					// For each segment: the start point, then a sample every minCell map units,
					// then the end point. A 10-unit segment with 3-unit cells gives samples at 0,
					// 3, 6, 9 and 10.
					lineSegment = new Galrono.Core.Geometry.LineSegment2D(_plotline[i - 1], _plotline[i]);
					accumLength = lineSegment.SegmentLength;
					segDistance = mapInfo.GetDistance(lineSegment.StartPoint.X, lineSegment.StartPoint.Y, lineSegment.EndPoint.X, lineSegment.EndPoint.Y, distanceUnits);
					currentValue = GetGridValue(hGrid, lineSegment.StartPoint);
					// At each sample the crossing state is updated first, and a matched crossing
					// records the grid value there for the line-crossing plot.
					GetIntersectionColor(lineSegment, lineSegment.StartPoint, tolerance, ref currentColor, ref currentIntersectionIndex);
					if (currentIntersectionIndex != -1)
					{
						_intersections[currentIntersectionIndex].ProfileValue = currentValue;
						AddReading(currentDistance, currentValue, lineSegment.StartPoint.X, lineSegment.StartPoint.Y, currentColor, _intersections[currentIntersectionIndex].LayerName, _intersections[currentIntersectionIndex].FieldName, _intersections[currentIntersectionIndex].FieldValue);
					}
					else
					{
						AddReading(currentDistance, currentValue, lineSegment.StartPoint.X, lineSegment.StartPoint.Y, currentColor, "", "", "");
					}
					for (double segLength = minCell; segLength < accumLength; segLength += minCell)
					{
						point = lineSegment.PointAlongLine(segLength);
						currentValue = GetGridValue(hGrid, point);
						GetIntersectionColor(lineSegment, point, tolerance, ref currentColor, ref currentIntersectionIndex);
						if (currentIntersectionIndex != -1)
						{
							_intersections[currentIntersectionIndex].ProfileValue = currentValue;
						}
						increment = mapInfo.GetDistance(lineSegment.StartPoint.X, lineSegment.StartPoint.Y, point.X, point.Y, distanceUnits);
						if (currentIntersectionIndex != -1)
						{
							AddReading(currentDistance + increment, currentValue, point.X, point.Y, currentColor, _intersections[currentIntersectionIndex].LayerName, _intersections[currentIntersectionIndex].FieldName, _intersections[currentIntersectionIndex].FieldValue);
						}
						else
						{
							AddReading(currentDistance + increment, currentValue, point.X, point.Y, currentColor, "", "", "");
						}
						if (progress != null)
						{
							progress.StepTo((int)(currentDistance + increment));
						}
					}
					plotIncrement += accumLength;
					currentDistance += segDistance;
					// The end point gets its own row, and the next segment's start adds another
					// row at the same distance and place.
					currentValue = GetGridValue(hGrid, lineSegment.EndPoint);
					GetIntersectionColor(lineSegment, lineSegment.EndPoint, tolerance, ref currentColor, ref currentIntersectionIndex);
					if (currentIntersectionIndex != -1)
					{
						_intersections[currentIntersectionIndex].ProfileValue = currentValue;
						AddReading(currentDistance, currentValue, lineSegment.EndPoint.X, lineSegment.EndPoint.Y, currentColor, _intersections[currentIntersectionIndex].LayerName, _intersections[currentIntersectionIndex].FieldName, _intersections[currentIntersectionIndex].FieldValue);
					}
					else
					{
						AddReading(currentDistance, currentValue, lineSegment.EndPoint.X, lineSegment.EndPoint.Y, currentColor, "", "", "");
					}
				}
				Galrono.Grid.CloseAnyGrid(hGrid);
				if (progress != null)
				{
					progress.End();
				}
			}
		}

		private void InitIntersectionUsage()
		{
			// Clears the Used flags and both stacks, so a new walk can match each crossing once.
			if (_intersections != null && _intersections.Length > 0)
			{
				for (int i = 0; i < _intersections.Length; i++)
				{
					_intersections[i].Used = false;
				}
			}
			_currentColorStack.Clear();
			_currentIntersectionIndexStack.Clear();
		}

		private void GetIntersectionColor(Galrono.Core.Geometry.LineSegment2D lineSegment, Galrono.Core.Geometry.Point2D point, double tolerance, ref Color currentColor, ref int currentIntersectionIndex)
		{
			if (_intersections != null && _intersections.Length > 0)
			{
				int i;
				// First handle leaving the crossing that currently sets the colour.
				if (currentIntersectionIndex != -1)
				{
					Galrono.ObjectType type = _intersections[currentIntersectionIndex].Type;
					switch (type)
					{
						// A non-area crossing colours only the sample where it was met, so the
						// next call restores the saved state.
						case Galrono.ObjectType.Arc:
						case Galrono.ObjectType.Line:
						case Galrono.ObjectType.PolyLine:
						case Galrono.ObjectType.Point:
						case Galrono.ObjectType.Text:
							currentIntersectionIndex = _revertCurrentIntersectionIndex;
							currentColor = _revertIntersetionColor;
							break;
						case Galrono.ObjectType.Ellipse:
						case Galrono.ObjectType.Region:
						case Galrono.ObjectType.Rect:
						case Galrono.ObjectType.RoundRect:
							// An area is left at an unused crossing of the same object ID within
							// tolerance; the saved colour and index are popped, and transparent
							// and -1 are used when the stacks are empty.
							for (i = 0; i < _intersections.Length; i++)
							{
								if (!_intersections[i].Used
									&& _intersections[i].ID == _intersections[currentIntersectionIndex].ID
									&& point.DistanceTo(_intersections[i].X, _intersections[i].Y) < tolerance
									)
								{
									currentIntersectionIndex = i;
									if (_currentColorStack.Count > 0)
									{
										currentColor = _currentColorStack.Pop();
									}
									else
									{
										currentColor = Color.Transparent;
									}
									_intersections[i].Used = true;
									if (_currentIntersectionIndexStack.Count > 0)
									{
										currentIntersectionIndex = _currentIntersectionIndexStack.Pop();
									}
									else
									{
										currentIntersectionIndex = -1;
									}
									return;
								}
							}
							break;
					}
				}
				// Then look for a new crossing; the same call can restore from a line crossing and
				// enter another one.
				for (i = 0; i < _intersections.Length; i++)
				{
					if (!_intersections[i].Used && point.DistanceTo(_intersections[i].X, _intersections[i].Y) < tolerance)
					{
						switch (_intersections[i].Type)
						{
							case Galrono.ObjectType.Ellipse:
							case Galrono.ObjectType.Region:
							case Galrono.ObjectType.Rect:
							case Galrono.ObjectType.RoundRect:
								// Entering an area saves the current state on the stacks, so areas
								// may nest.
								_currentColorStack.Push(currentColor);
								_currentIntersectionIndexStack.Push(currentIntersectionIndex);
								currentColor = _intersections[i].Color;
								currentIntersectionIndex = i;
								_intersections[i].Used = true;
								break;
							case Galrono.ObjectType.Line:
							case Galrono.ObjectType.Point:
							default:
								// Other types overwrite the one-level revert state rather than
								// stacking it.
								_revertIntersetionColor = currentColor;
								_revertCurrentIntersectionIndex = currentIntersectionIndex;
								currentColor = _intersections[i].Color;
								currentIntersectionIndex = i;
								_intersections[i].Used = true;
								break;
						}
						// Only the first unused crossing within tolerance is taken at each sample.
						break;
					}
				}
			}
		}

		private double GetLineLength(Galrono.Core.Geometry.Point2D[] line)
		{
			// Sum of the mapper distances between consecutive points; null or a single point gives
			// 0.
			double currentDistance = 0;
			double increment = 0;

			if (line == null)
			{
				return currentDistance;
			}

			Galrono.MIConnection mapInfo = Galrono.MIConnection.Instance;
			string distanceUnits = mapInfo.GetMapperDistanceUnits(_winID);
			for (int i = 1; i < line.Length; i++)
			{
				increment = mapInfo.GetDistance(line[i].X, line[i].Y, line[i - 1].X, line[i - 1].Y, distanceUnits);
				currentDistance += increment;
			}
			return currentDistance;
		}

		public static Intersection[] GetObjectIntersections(int nWinID, KeyValuePair<string, LayerFieldInfo> pair, string profObj, bool addNodesToObj, bool contourLayer)
		{
			string fileTable = pair.Key;
			string fieldTable = pair.Value.FieldName;
			List<Intersection> listIntersections = new List<Intersection>();
			Galrono.MIConnection mapInfo = Galrono.MIConnection.Instance;
			string iObjs = "_IntersectingObjs";
			string resultObj = "_ResultObj";
			string intersectObj = "_IntersectObj";
			string profObjBase = "_ProfObjBase";

			// The query selects the layer's objects that intersect the profile object, held in a
			// declared MapBasic object variable.
			string strSQL = string.Format("SELECT * FROM {0} WHERE Obj INTERSECTS {1}", fileTable, profObjBase);

			mapInfo.DoRaw(string.Format("Dim {0} As Object", profObjBase));
			mapInfo.DoRaw(string.Format("{0} = {1}", profObjBase, profObj));
			if (mapInfo.CreateTableQuery(strSQL, iObjs))
			{
				int intersections = mapInfo.GetTableRowCount(iObjs);
				double[] origX, origY;
				mapInfo.GetObjectPoints(profObjBase, out origX, out origY);
				double[] newX, newY, extraDistances;
				Galrono.Core.Geometry.Point2D[] extraPoints;
				Galrono.ObjectType type;
				Color currentColor;
				int nextOrigPoint;
				double profileValue = double.NaN;
				for (int i = 0; i < intersections; i++)
				{
					mapInfo.SetTableCurrentRec(iObjs, i);
					mapInfo.LoadObject(intersectObj, iObjs, false);
					string fieldValue = "";
					if (!string.IsNullOrEmpty(fieldTable))
					{
						fieldValue = mapInfo.EvalRaw(fileTable + "." + fieldTable);
					}
					// Overlaying the object's nodes onto a copy of the profile adds a node at each
					// crossing; ExtraPoints then tells these new nodes from the original ones.
					if (mapInfo.OverlayNodes(profObjBase, intersectObj, resultObj) && mapInfo.GetObjectPoints(resultObj, out newX, out newY) >= 1)
					{
						// For a contour layer the value comes from the field and the colour stays
						// transparent; otherwise profileValue stays NaN and the colour is the
						// object's, made fully opaque.
						if (contourLayer)
						{
							profileValue = Galrono.Statistics.ToDouble(mapInfo.GetTableFieldValue(iObjs, pair.Value.FieldName));
							currentColor = Color.Transparent;
						}
						else
						{
							currentColor = Color.FromArgb(255, Color.FromArgb(mapInfo.GetObjectColor(intersectObj)));
						}
						extraPoints = ExtraPoints(nWinID, origX, origY, newX, newY, out extraDistances);

						type = mapInfo.GetObjectType(intersectObj);
						switch (type)
						{
							case Galrono.ObjectType.Ellipse:
							case Galrono.ObjectType.Region:
							case Galrono.ObjectType.Rect:
							case Galrono.ObjectType.RoundRect:
								// When the profile starts inside an area object, a crossing at
								// distance 0 is added so that the grid walk starts inside it.
								if (mapInfo.CreatePoint("_firstPoint", origX[0], origY[0]))
								{
									if (mapInfo.GetIsObjectContained("_firstPoint", intersectObj))
									{
										listIntersections.Add(new Intersection(i, origX[0], origY[0], type, currentColor, 0, profileValue, contourLayer, fileTable, fieldTable, fieldValue));
									}
									mapInfo.DestroyObjectVariable("_firstPoint");
								}
								break;
						}

						// Every crossing carries the query row index as its ID, which is how
						// GetIntersectionColor pairs entry and exit of the same object.
						for (nextOrigPoint = 0; nextOrigPoint < extraPoints.Length; nextOrigPoint++)
						{
							listIntersections.Add(new Intersection(i, extraPoints[nextOrigPoint].X, extraPoints[nextOrigPoint].Y, type, currentColor, extraDistances[nextOrigPoint], profileValue, contourLayer, fileTable, fieldTable, fieldValue));
						}

						// Writes the crossing nodes into the profile object itself.
						if (addNodesToObj)
						{
							mapInfo.OverlayNodes(profObj, intersectObj, profObj);
						}
					}
				}
				mapInfo.CloseTable(iObjs);
			}
			return listIntersections.ToArray();
		}

		private static Galrono.Core.Geometry.Point2D[] ExtraPoints(int nWinID, double[] origX, double[] origY, double[] newX, double[] newY, out double[] extraDistances)
		{
			List<Galrono.Core.Geometry.Point2D> extraPoints = new List<Galrono.Core.Geometry.Point2D>();
			List<double> extraDistancesList = new List<double>();
			// Walks the overlaid nodes, summing distance along them. A node equal to the next
			// expected original node only advances that pointer; any other node is a crossing.
			// Original [A, B] and new [A, P, B] give P at distance |AP|.
			int nextOrigPoint = 0;
			double currentValue = 0;
			Galrono.MIConnection mapInfo = Galrono.MIConnection.Instance;
			string distanceUnits = mapInfo.GetMapperDistanceUnits(nWinID);
			for (int i = 0; i < newX.Length; i++)
			{
				if (i > 0)
				{
					currentValue += mapInfo.GetDistance(newX[i], newY[i], newX[i - 1], newY[i - 1], distanceUnits);
				}
				// Matching uses exact coordinate equality.
				if (origX[nextOrigPoint] != newX[i] || origY[nextOrigPoint] != newY[i])
				{
					extraPoints.Add(new Galrono.Core.Geometry.Point2D(newX[i], newY[i]));
					extraDistancesList.Add(currentValue);
				}
				else
				{
					nextOrigPoint++;
				}
			}
			extraDistances = extraDistancesList.ToArray();
			return extraPoints.ToArray();
		}

		private double GetGridValue(IntPtr hGrid, Galrono.Core.Geometry.Point2D location)
		{
			double cellValue = double.NaN;
			long longBound = 1;
			// Returns the cell value only when the call returns nonzero and longBound comes back
			// 0; otherwise NaN.
			if (Galrono.Grid.GetAnyGridLocationValue(hGrid, location.X, location.Y, ref cellValue, ref longBound) != 0)
			{
				if (longBound == 0)
				{
					return cellValue;
				}
				else
				{
					return double.NaN;
				}
			}
			else
			{
				return double.NaN;
			}
		}

		private Galrono.Graph.PointData.Points CreatePoints()
		{
			Galrono.Graph.PointData.Points points = null;

			// Returns null when there is no readings table.
			if (_readings != null)
			{
				int colorColumnIndex = _readings.Columns.IndexOf(Profiler.Properties.Resources.LabelColumnColor);
				Galrono.Graph.PointData.IPointData pointData;
				int i;
				Color currentColor, whiteColor = Color.FromArgb(255, Color.White), blackColor = Color.FromArgb(255, Color.Black);
				// Clears the default bin and every bin of this table index before assigning rows
				// to bins again.
				_bin.Clear();
				List<Galrono.Graph.PointData.BinData> listBins = new List<Galrono.Graph.PointData.BinData>();
				Galrono.Graph.PointData.BinData[] arrayBins;
				foreach (Galrono.Graph.PointData.BinData binData in Galrono.Graph.PointData.BinManager.Instance.GetCollection(_tableIndex).Items)
				{
					listBins.Add(binData);
				}
				arrayBins = listBins.ToArray();
				for (i = listBins.Count - 1; i >= 0; i--)
				{
					arrayBins[i].Clear();
				}
				points = Graphing.PointsFactory.CreatePoints(_readings.TableName);
				int rowsCount = _readings.Rows.Count;
				float minY = Single.MaxValue;
				// The minimum value is the anchor for vertical exaggeration and is only needed
				// when the factor is not 1.
				if (_verticalExaggeration != 1)
				{
					for (i = 0; i < rowsCount; i++)
					{
						double value = (double)_readings.Rows[i][Profiler.Properties.Resources.LabelColumnValue];
						if (value < minY)
						{
							minY = (float)value;
						}
					}
				}
				for (i = 0; i < rowsCount; i++)
				{
					pointData = new Galrono.Graph.PointData.RowPointData(i, _readings.Rows[i], _tableIndex);
					if (_verticalExaggeration != 1)
					{
						// Stretches about the minimum: minimum 100, value 110 and factor 3 give
						// 100 + 10*3 = 130.
						pointData.Y -= minY;
						pointData.Y *= _verticalExaggeration;
						pointData.Y += minY;
					}
					currentColor = (Color)_readings.Rows[i][colorColumnIndex];
					// Transparent rows go to the default bin; other colours get a bin per colour.
					if (currentColor == Color.Transparent)
					{
						pointData.Bin = _bin;
					}
					else
					{
						// When a row colour equals the default bin colour, the default bin is
						// changed so the two stay apart: black becomes dark gray, and any other
						// colour loses 50 alpha.
						if (currentColor == _bin.Color)
						{
							if (_bin.Color == blackColor)
							{
								_bin.Color = Color.FromArgb(255, Color.DarkGray);
							}
							else
							{
								_bin.Color = Color.FromArgb(_bin.Color.A - 50, _bin.Color);
							}
						}
						// White is drawn as light gray in both the profile points and the crossing
						// points.
						if (currentColor == whiteColor)
						{
							currentColor = Color.FromArgb(255, Color.LightGray);
						}
						pointData.Bin = Galrono.Graph.PointData.BinManager.GetBin(currentColor, _tableIndex);
					}
					points.Add(pointData);
				}
			}
			return points;
		}

		private Galrono.Graph.PointData.Points CreatePointsLineCrossing()
		{
			Galrono.Graph.PointData.Points points = null;
			// Returns null when no crossing qualifies; the point set is created on the first one.
			if (_intersections != null && _intersections.Length > 0)
			{
				Galrono.Graph.PointData.IPointData pointData;
				Color currentColor, whiteColor = Color.FromArgb(255, Color.White);
				for (int j = 0; j < _intersections.Length; j++)
				{
					// Only arc, line and polyline crossings are plotted.
					switch (_intersections[j].Type)
					{
						case Galrono.ObjectType.Arc:
						case Galrono.ObjectType.Line:
						case Galrono.ObjectType.PolyLine:
							break;
						default:
							continue;
					}
					if (points == null)
					{
						points = Graphing.PointsFactory.CreatePoints(string.Format(Profiler.Properties.Resources.LabelProfileLineCrossings_0, _readings.TableName));
					}
					currentColor = _intersections[j].Color;
					if (currentColor == whiteColor)
					{
						currentColor = Color.FromArgb(255, Color.LightGray);
					}
					// X is the crossing's distance along the profile and Y its ProfileValue, which
					// the grid walk sets when it matches the crossing.
					pointData = new Galrono.Graph.PointData.DetachedPointData(j, (float)_intersections[j].Distance, (float)_intersections[j].ProfileValue);
					pointData.Bin = Galrono.Graph.PointData.BinManager.GetBin(currentColor, _lineIntersectionSize, _lineIntersectionSymbol, _tableIndex, null);
					points.Add(pointData);
				}
			}
			return points;
		}

		private static int CompareIntersectionDistance(Intersection x, Intersection y)
		{
			// Ascending by distance; NaN distances compare as equal.
			if (x.Distance > y.Distance)
			{
				return 1;
			}
			else if (x.Distance < y.Distance)
			{
				return -1;
			}
			return 0;
		}

		private void UpdateContour2(Galrono.MIConnection mapInfo, string contourTable, Galrono.IProgressCallback progress)
		{
			double currCellValue = Double.NaN,
				   prevCellValue = Double.NaN;
			Color currentColor = Color.Transparent;
			if (progress != null)
			{
				// Assumes _intersections is set. Progress is begun and ended but never stepped.
				progress.Begin(0, _intersections.Length);
			}
			// An exception ends the build quietly, and rows added before it remain.
			try
			{
				// Sorting by distance gives the path order; the colour pass then orders crossings
				// that share a distance.
				List<Intersection> listIntersections = new List<Intersection>(_intersections);
				listIntersections.Sort(CompareIntersectionDistance);
				SortIntersectionListByColor(listIntersections);
				int beginIndex = 0;
				// Leading crossings without a value are skipped; the colour of the last one
				// skipped carries into the first row.
				for (; beginIndex < listIntersections.Count; beginIndex++)
				{
					if (!Double.IsNaN(listIntersections[beginIndex].ProfileValue))
					{
						prevCellValue = listIntersections[beginIndex].ProfileValue;
						break;
					}
					else
					{
						currentColor = listIntersections[beginIndex].Color;
					}
				}
				for (int i = beginIndex; i < listIntersections.Count; i++)
				{
					// A crossing with a value is used as it is; one without is interpolated by
					// distance between the previous value and the next known one, and its colour
					// becomes the current colour.
					if (!Double.IsNaN(listIntersections[i].ProfileValue))
					{
						currCellValue = listIntersections[i].ProfileValue;
					}
					else
					{
						currCellValue = CalculateProfileValue(i, prevCellValue, listIntersections);
						// With no known value further on, the remaining crossings add no rows.
						if (Double.IsNaN(currCellValue))
						{
							break;
						}
						else
						{
							currentColor = listIntersections[i].Color;
						}
					}
					prevCellValue = currCellValue;
					AddReading(listIntersections[i].Distance, currCellValue, listIntersections[i].X, listIntersections[i].Y, currentColor, listIntersections[i].LayerName, listIntersections[i].FieldName, listIntersections[i].FieldValue);
				}
			}
			catch (Exception)
			{
			}
			if (progress != null)
			{
				progress.End();
			}
		}

		private void SortIntersectionListByColor(List<Intersection> listIntersections)
		{
			// For each crossing without a value, the next such crossing should have the same
			// colour. If it does not, a same-coloured crossing at the same distance (within 0.001)
			// further on is swapped into its place.
			Color prevIntersectColor = Color.Transparent;
			Intersection tt;
			for (int i = 0; i < listIntersections.Count; i++)
			{
				if (Double.IsNaN(listIntersections[i].ProfileValue))
				{
					prevIntersectColor = listIntersections[i].Color;
					for (int j = i + 1; j < listIntersections.Count; j++)
					{
						if (Double.IsNaN(listIntersections[j].ProfileValue))
						{
							if (prevIntersectColor != listIntersections[j].Color)
							{
								// The search stops at the first crossing with a value or at a
								// different distance. For example, red at 10, blue at 50 and red
								// at 50 become red, red, blue.
								for (int k = j + 1; k < listIntersections.Count && Double.IsNaN(listIntersections[k].ProfileValue) && Math.Abs(listIntersections[k].Distance - listIntersections[j].Distance) < 0.001; k++)
								{
									if (prevIntersectColor == listIntersections[k].Color)
									{
										tt = listIntersections[k];
										listIntersections[k] = listIntersections[j];
										listIntersections[j] = tt;
										break;
									}
								}
							}
							// A matched pair is skipped as a unit, so the outer loop resumes after
							// the pair's second crossing.
							if (prevIntersectColor == listIntersections[j].Color)
							{
								i = j;
							}
							break;
						}
					}
				}
			}
		}

		private double CalculateProfileValue(int nPoint, double prevCellValue, List<Intersection> listIntersections)
		{
			// Needs nPoint >= 1, because it measures from crossing nPoint-1, whose value
			// prevCellValue holds. It returns NaN when no later crossing has a value.
			for (int i = nPoint + 1; i < listIntersections.Count; i++)
			{
				if (!Double.IsNaN(listIntersections[i].ProfileValue))
				{
					double distanceCnt = listIntersections[i].Distance - listIntersections[nPoint - 1].Distance;
					double distanceDif = listIntersections[nPoint].Distance - listIntersections[nPoint - 1].Distance;
					// Linear by distance: previous value 50 at 100, this crossing at 130 and the
					// next known value 70 at 200 give 50 + 20*30/100 = 56.
					return prevCellValue + ((listIntersections[i].ProfileValue - prevCellValue) * distanceDif / distanceCnt);
				}
			}
			return Double.NaN;
		}
	}
}
