/*
 * Finds where a profile object crosses the objects of a map layer and returns those crossings as
 * points with distances along the profile. GetObjectIntersections copies the profile into a
 * MapBasic object variable and selects the layer rows that intersect it. For each row it overlays
 * the row object's nodes onto the profile, and ExtraPoints keeps the nodes that were not already
 * in the profile, with their running distances. Region-like objects can also add an entry at the
 * profile's first vertex with distance 0. CompareIntersectionDistance lets callers sort the
 * results by distance.
 */
using System;
using System.Collections.Generic;
using Galrono.Core.Geometry;

namespace Galrono.Drillholes {
	public struct Intersection {
		public string ID;
		public double X;
		public double Y;
		public double Distance;
		public double ProfileValue;
		public ObjectType Type;
		public System.Drawing.Color Color;
		public bool Used;
		public bool IsContourTable;

		public Intersection(string id, double x, double y, ObjectType type, System.Drawing.Color color, double distance, double profileValue, bool contourIntersection) {
			ID = id;
			X = x;
			Y = y;
			Distance = distance;
			Type = type;
			Color = color;
			Used = false;
			ProfileValue = profileValue;
			IsContourTable = contourIntersection;
		}

		/// <summary>
		/// Ascending order by Distance for use as a sort comparison; a NaN distance compares equal
		/// to every value.
		/// </summary>
		public static int CompareIntersectionDistance(Intersection x, Intersection y) {
			if (x.Distance > y.Distance) {
				return 1;
			} else if (x.Distance < y.Distance) {
				return -1;
			} else {
				return 0;
			}
		}

		public static Intersection[] GetObjectIntersections(string distanceUnit, string layerName, string layerIDField, string profObj, bool addNodesToObj, bool contourLayer) {
			List<Intersection> intersections = new List<Intersection>();
			MIConnection mapInfo = MIConnection.Instance;

			string query;
			string tempIndex = "_IntersectingObjs";
			string tempResultObj = "_ResultObj";
			string tempObj = "_IntersectObj";
			string tempProfObj = "_ProfObjBase";

			query = string.Format("SELECT * FROM {0} WHERE Obj INTERSECTS {1}", layerName, tempProfObj);

			double[] profX;
			double[] profY;
			double[] inX;
			double[] inY;
			double[] extraDist;

			// The profile is stored in a named object variable so the query built above can refer
			// to it, which means this assignment must come before CreateTableQuery.
			mapInfo.DoRaw(string.Format("Dim {0} As Object", tempProfObj));
			mapInfo.DoRaw(string.Format("{0} = {1}", tempProfObj, profObj));
			// An empty ID field name is treated like null, so each row index becomes the ID.
			if (layerIDField != null && layerIDField.Length < 1) { layerIDField = null; }

			if (mapInfo.CreateTableQuery(query, tempIndex)) {
				string id;
				int count = mapInfo.GetTableRowCount(tempIndex);
				ObjectType type;
				System.Drawing.Color color;
				// Stays NaN for non-contour layers; for contour layers it is read from the first
				// column of each row.
				double profileValue = double.NaN;

                // Profile vertices are read once from the copy, and ptID stays 0, so the
                // containment test always uses the first vertex.
                mapInfo.GetObjectPoints(tempProfObj, out profX, out profY);
				int ptID = 0;
				
				for (int i = 0; i < count; i++) {
					mapInfo.SetTableCurrentRec(tempIndex, i);
					mapInfo.LoadObject(tempObj, tempIndex, false);
					
					if (layerIDField == null) {
						id = i.ToString();
					} else {
						id = mapInfo.GetTableFieldValue(tempIndex, layerIDField);
					}

					if (mapInfo.OverlayNodes(tempProfObj, tempObj, tempResultObj)) {						
						if (mapInfo.GetObjectPoints(tempResultObj, out inX, out inY) >= 1) {
							if (contourLayer) {
								profileValue = Statistics.ToDouble(mapInfo.GetTableFieldValue(tempIndex, 0));
								color = System.Drawing.Color.Transparent;
							} else {
								// Forces full opacity on the colour read from the object.
								color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(mapInfo.GetObjectColor(tempObj)));
							}

							Point2D[] extra = ExtraPoints(distanceUnit, profX, profY, inX, inY, out extraDist);

							type = mapInfo.GetObjectType(tempObj);
							switch (type) {
							case ObjectType.Region:
							case ObjectType.RoundRect:
							case ObjectType.Ellipse:
							case ObjectType.Arc:
								double[] objX;
								double[] objY;

								mapInfo.GetObjectPoints(tempObj, out objX, out objY);
								// Uses a tolerance of 0.001 and adds a distance-0 entry only when
								// the test returns 1.
								if(Polygon2D.PointInPolygon(profX[ptID], profY[ptID], objX, objY, 0, objX.Length - 1, 0.001) == 1) {
									intersections.Add(new Intersection(id, profX[ptID], profY[ptID], type, color, 0, profileValue, contourLayer));	
								}
								break;
							// Line-type objects contribute only their overlay nodes.
							case ObjectType.PolyLine:
							case ObjectType.Rect:
							case ObjectType.Line:
								break;
							}

							for (int j = 0; j < extra.Length; j++) {
								intersections.Add(new Intersection(id, extra[j].X, extra[j].Y, type, color, extraDist[j], profileValue, contourLayer));
							}
							
							// Writes the overlay back into profObj; later rows still use
							// tempProfObj and the profX/profY read before the loop.
							if (addNodesToObj) { mapInfo.OverlayNodes(profObj, tempObj, profObj); }
						}
					}
				}
				mapInfo.CloseTable(tempIndex);
			}		
			return intersections.ToArray();
		}

		/// <summary>
		/// Walks the overlaid nodes with a cursor oi into the original nodes. A node equal to the
		/// original at oi advances the cursor; any other node is recorded with its running
		/// distance. For example, original (0,0),(10,0) and new (0,0),(4,0),(10,0) give the single
		/// extra point (4,0), at whatever GetDistance returns for the first step.
		/// </summary>
		private static Point2D[] ExtraPoints(string distanceUnit, double[] origX, double[] origY, double[] newX, double[] newY, out double[] extraDistances) {
			List<Point2D> points = new List<Point2D>();
			List<double> dists = new List<double>();
			int oi = 0;
			double tempDist = 0;
			MIConnection mapInfo = MIConnection.Instance;

			for (int i = 0; i < newX.Length; i++) {
				// Distance accumulates over every consecutive pair, including original nodes, so
				// it is measured from the first node.
				if(i > 0) { tempDist += mapInfo.GetDistance(newX[i], newY[i], newX[i-1], newY[i-1], distanceUnit); }
				if (origX[oi] != newX[i] || origY[oi] != newY[i]) {
					points.Add(new Point2D(newX[i], newY[i]));
					dists.Add(tempDist);
				} else {
					oi++;
				}
			}
			extraDistances = dists.ToArray();
			return points.ToArray();
		}
	}
}
