using System;
using System.Collections.Generic;
using System.Drawing;
using Galrono.Core.Geometry;
using Galrono.IO.Drillholes;

namespace Galrono.Drillholes.Desurvey
{
  /// <summary>
  /// One point where a profile line crosses a map object, with its distance along the line and the
  /// colour or contour value used for the section legend.
  /// </summary>
  public class Intersection
  {
    public string ID;
    public double X;
    public double Y;
    public double Distance;
    public double ProfileValue;
    public ObjectType Type;
    public Color Color;
    public bool Used;
    public bool IsContourTable;
    // used to indicate if the intersection is added for a new plane going 
    // through the original
    public int PlaneId;

    public Intersection(string id, double x, double y, ObjectType type, Color color, 
      double distance, double profileValue, bool contourIntersection)
    {
      this.ID = id;
      this.X = x;
      this.Y = y;
      this.Distance = distance;
      this.Type = type;
      this.Color = color;
      this.Used = false;
      this.ProfileValue = profileValue;
      this.IsContourTable = contourIntersection;
      this.PlaneId = 0;
    }

    /// <summary>
    /// Orders by Distance ascending; equal distances compare as 0, so List.Sort gives no guaranteed
    /// order between them.
    /// </summary>
    public static int CompareIntersectionDistance(Intersection x, Intersection y)
    {
      if (x.Distance > y.Distance) return 1;
      else if (x.Distance < y.Distance) return -1;
      else return 0;
    }

    /*
     * tmp1 := Clone of profObj
     * ... for each intersecting object
     * ...   resultObj := OverlayNodes(intersectingObj, tmp1)
     * ...   if resultObj not empty, add intersections and overlay nodes
     */
    /// <param name="addNodesToObj">Add the nodes to the given object</param>
    public static Intersection[] GetObjectIntersections(string distanceUnit, string layerName,
      string layerIDField, string profObj, bool addNodesToObj, bool contourLayer)
    {

      List<Intersection> intersections = new List<Intersection>();
      MIConnection mapInfo = MIConnection.Instance;
      string queryResultTable = "_IntersectingObjs";
      string resultObjVariable = "_ResultObj";
      string intersectObjVariable = "_IntersectObj";
      string profObjVariable = "_ProfObjBase";
      string queryIntersectingObjs = string.Format("SELECT * FROM {0} WHERE Obj INTERSECTS {1}",
        layerName, profObjVariable);

      double[] profObjPointsX;
      double[] profObjPointsY;
      double[] resultPointsX, resultPointsY;
      Point2D[] extraPoints;
      ObjectType type;
      Color objColor;
      int firstIntersectionIndex;

      double contourValue = double.NaN;

      // The profile object is copied into a MapBasic variable so the SELECT below can refer to it
      // by name; the query string uses that variable, not profObj.
      mapInfo.DoRaw(string.Format("Dim {0} As Object", profObjVariable));
      mapInfo.DoRaw(string.Format("{0} = {1}", profObjVariable, profObj));

      // An empty ID field is treated the same as null, so every object from the layer then takes
      // the layer name as its ID.
      if (layerIDField == null || layerIDField.Length < 1) layerIDField = null;

      if (mapInfo.CreateTableQuery(queryIntersectingObjs, queryResultTable))
      {
        string intersectId;
        int rows = mapInfo.GetTableRowCount(queryResultTable);
        mapInfo.GetObjectPoints(profObjVariable, out profObjPointsX, out profObjPointsY);

        // Always 0 here, so the containment test below always checks the first vertex of the
        // profile line.
        firstIntersectionIndex = 0;
        mapInfo.CreateObjectVariable(intersectObjVariable);

        // foreach intersecting object
        for (int i = 0; i < rows; i++)
        {
          mapInfo.SetTableCurrentRec(queryResultTable, i);
          mapInfo.LoadObject(intersectObjVariable, queryResultTable, false, false);

          // intersection ID
          if (string.IsNullOrEmpty(layerIDField) || contourLayer)
            intersectId = layerName;
          else
          {
            intersectId = mapInfo.GetTableFieldValue(queryResultTable, layerIDField);
            if (string.IsNullOrEmpty(intersectId))
              intersectId = "_Galrono_Tmp_" + Guid.NewGuid().ToString();
          }

          // resultObj := OverlayNodes(intersectingObj, tmp1)
          if (!mapInfo.OverlayNodes(profObjVariable, intersectObjVariable, resultObjVariable)
            || mapInfo.GetObjectPoints(resultObjVariable, out resultPointsX, out resultPointsY) < 1)
          {
            // no intersections, get next intersecting object
            continue;
          }

          // fetch intersection values
          if (contourLayer)
          {
            // For contour layers the ID field holds the contour value; Transparent colour marks
            // these intersections so the grouping code skips them.
            contourValue = Statistics.ToDouble(
              mapInfo.GetTableFieldValue(queryResultTable, layerIDField));
            objColor = Color.Transparent;
          }
          else
          {
            // the transparency isn't included in the object color
            objColor = Color.FromArgb(255, Color.FromArgb(mapInfo.GetObjectColor(intersectObjVariable)));
          }

          // get the points from the intersection but removing points that would mess up the %
          // % calculation. For example, a point on a intersection between the profile line and a
          // straight object
          extraPoints = ExtraPoints(distanceUnit, profObjPointsX, profObjPointsY, resultPointsX, resultPointsY, out double[] extraDistances);
          type = mapInfo.GetObjectType(intersectObjVariable);

          switch (type)
          {
            case ObjectType.Region:
            case ObjectType.RoundRect:
            // take the first point in the result, if it is contained by the intersecting object, add it

            // since the profile object is cloned then points from OverlayNodes will *not* be
            // ordered correctly. By matching the first point in the overlain result with the
            // first in the cloned object, we'll then know which direction to move in
            case ObjectType.Rect:
            case ObjectType.Ellipse:
              string firstPoint = "_firstPoint";
              // If the line starts inside an area object, the start itself is an intersection at
              // distance 0; otherwise only the crossing points are recorded.
              bool ptCreated = mapInfo.CreatePoint(firstPoint, profObjPointsX[firstIntersectionIndex], profObjPointsY[firstIntersectionIndex]);
              if (ptCreated)
              {
                if (mapInfo.GetIsObjectContained(firstPoint, intersectObjVariable))
                {
                  intersections.Add(new Intersection(intersectId,
                    profObjPointsX[firstIntersectionIndex], profObjPointsY[firstIntersectionIndex], type,
                    objColor, 0, contourValue, contourLayer));
                }
                mapInfo.DestroyObjectVariable(firstPoint);
              }
              break;

            // Polylines and multipolygons add only the crossing points found by ExtraPoints.
            case ObjectType.PolyLine:
              // nothing we need to do
              break;
            case ObjectType.Collection:
              break;
          }

          for (int p = 0; p < extraPoints.Length; p++)
          {
            intersections.Add(new Intersection(intersectId,
              extraPoints[p].X, extraPoints[p].Y, type, objColor, extraDistances[p], contourValue, contourLayer));
          }

          // add any overlain nodes into the original input object
          if (addNodesToObj)
          {
            // This changes the caller's profile object so later layers see the new nodes; the base
            // copy used for comparison is left as it was.
            mapInfo.OverlayNodes(profObj, intersectObjVariable, profObj);
          }
        } // foreach intersecting object
        // The query table is closed only if the query was created; nothing is closed when
        // CreateTableQuery fails.
        mapInfo.CloseTable(queryResultTable);
      }
      return intersections.ToArray();
    }

    /// <summary>
    /// Returns all of the points in newX which are not present in oldX
    /// newX[i] = a, oldX[i] != a then a = extra point
    /// </summary>
    private static Point2D[] ExtraPoints(string distanceUnit, double[] origX, double[] origY, double[] newX, 
      double[] newY, out double[] extraDistances)
    {
      List<Point2D> extraPtList = new List<Point2D>();
      List<double> extraDistList = new List<double>();
      int points = 0;
      double distance = 0.0;

      MIConnection mapInfo = MIConnection.Instance;
      // Distance is the sum of straight segments between points in the result, so it is measured
      // along the profile from its first vertex.
      for (int i = 0; i < newX.Length; i++)
      {
        // determine the distance along the profile line
        if (i > 0)
        {
          double deltaX = newX[i] - newX[i - 1];
          double deltaY = newY[i] - newY[i - 1];
          distance += Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        }

        // is this point actually new?
        if (origX[points] != newX[i] || origY[points] != newY[i])
        {
          extraPtList.Add(new Point2D(newX[i], newY[i]));
          extraDistList.Add(distance);
        }
        else
        {
          points++;
        }
      }
      extraDistances = extraDistList.ToArray();
      return extraPtList.ToArray();
    }

    public static int IntersectionSorter(Intersection obj1, Intersection obj2)
    {
      if (obj1.Distance < obj2.Distance) return -1;
      if (obj1.Distance > obj2.Distance) return 1;
      return 0;

    }
    
    // we need to do this so that if two objects intersect at the same location,
    // their legends are combined
    public static void GroupLikeIDs(List<Intersection> intersections)
    {
      Intersection tmp;
      int j;
      int i;
      int a;
      
      // A 0.1% tolerance. Example: a next distance of 100.0 also accepts a matching ID up to
      // 100.1.
      double marginOfError = 1.001;

      if (intersections.Count < 2) return;

      // start with the first intersection with an ID
      i = NextMatchingGroup(0, null, intersections, Double.MaxValue);
      if (i < 0) return;

      // get the current ID
      string currentID = intersections[i].ID;

      double distance;

      // check starting with the next point
      for (int n = i; n < (intersections.Count - 1); n++)
      {
        // if the intersection has no color than it is a letter
        if (intersections[n].Color == Color.Transparent){continue;}

        // find the next item in the list with a distance equal to or less 
        // than the current distance
        j = NextMatchingGroup(n + 1, null, intersections, double.MaxValue);
        if (j < 0) return;
        distance = intersections[j].Distance * marginOfError;

        // find the next item in the list with an ID matching their current ID
        a = NextMatchingGroup(n + 1, intersections[n].ID, intersections, distance);
        // No swap when nothing matches, when the match is already next to n, or when it is already
        // at j.
        if ((a != -1) && (a != (n + 1)) && (a != j))
        {
          tmp = intersections[j];
          intersections[j] = intersections[a];
          intersections[a] = tmp;
        }
      }
    }
    
    // assumes sorted in terms of input param
    public static int NextMatchingGroup(int startSearchIndex, string ID, List<Intersection> intersections, double distance)
    {
      int result = -1;
      for (int i = startSearchIndex; i < intersections.Count; i++)
      {
        // don't need to care about letters
        if (intersections[i].Color == Color.Transparent) continue;

        if (intersections[i].Distance <= distance)
        {
          // if matches, or no match attribute set, we're done
          if (ID == null || ID == intersections[i].ID)
          {
            result = i;
            break;
          }
        }
      }
      return result;
    }
  }
}
