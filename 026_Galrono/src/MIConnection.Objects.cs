/*
 * Wraps the mapping engine's command language in string-building helpers: each method formats a
 * statement or an expression, sends statements through Do, which returns a success flag, and
 * expressions through Eval, which returns text, then converts the reply. The object methods work
 * on named object variables held by the engine, so callers typically Dim or load a variable first
 * (LoadObject, CreateObjectVariable or a Create method), then query or alter it by name, and UnDim
 * it with DestroyObjectVariable. GetObjectPoints and SetObjectPoints share one flat node layout,
 * so arrays read by the first can be edited and written back by the second. The pen, brush and
 * symbol clause helpers split clause text on parentheses and commas and rebuild it by position.
 * Command text that carries doubles is formatted with US_CULTURE, so decimals are written with a
 * period whatever culture the process runs in.
 */
using System;
using System.Text;
using System.Globalization;

namespace Galrono
{
    public partial class MIConnection
    {
        #region Public Methods

        //
        // Query Methods.
        //
        public double GetDistance(double x1, double y1, double x2, double y2, string strDistUnits, DistanceType distType = DistanceType.Spherical)
        {
            // Every branch of the switch formats the same Distance(x1,y1,x2,y2,"units") call, so
            // distType picks a branch without changing the text sent. US_CULTURE writes 1.5 as
            // "1.5" rather than "1,5" under a comma-decimal culture.
            string strProcedure;
            switch (distType)
            {
                case DistanceType.Cartesian:
                    strProcedure = string.Format(
                        US_CULTURE,
                        "Distance({0},{1},{2},{3},\"{4}\")",
                        x1,
                        y1,
                        x2,
                        y2,
                        strDistUnits
                    );
                    break;
                case DistanceType.Spherical:
                    strProcedure = string.Format(
                        US_CULTURE,
                        "Distance({0},{1},{2},{3},\"{4}\")",
                        x1,
                        y1,
                        x2,
                        y2,
                        strDistUnits
                    );
                    break;
                default:
                    strProcedure = string.Format(
                        US_CULTURE,
                        "Distance({0},{1},{2},{3},\"{4}\")",
                        x1,
                        y1,
                        x2,
                        y2,
                        strDistUnits
                    );
                    break;
            }
            double value;
            // The reply is parsed with only AllowDecimalPoint, so text with a leading sign,
            // thousands separators or an exponent does not parse. Any failed parse, including an
            // empty reply, returns 0 rather than throwing. For example, "12.75" yields 12.75 and
            // "-3.2" yields 0.
            if (!(double.TryParse(Eval(strProcedure), NumberStyles.AllowDecimalPoint, US_CULTURE, out value)))
            {
                value = 0;
            }
            return value;
        }
        #region Set Commands
        /// <summary>
        /// Uses the Do overload that takes a format string and arguments. The unit name is placed
        /// inside double quotes, so callers pass the bare name.
        /// </summary>
        public bool SetDistanceUnits(string units)
        {
            return Do("Set Distance units \"{0}\"", units);
        }

        /// <summary>
        /// Same pattern as SetDistanceUnits, applied to paper units.
        /// </summary>
        public bool SetPaperUnits(string units)
        {
            return Do("Set Paper units \"{0}\"", units);
        }

        /// <summary>
        /// The integer is inserted unquoted, as a number.
        /// </summary>
        public bool SetResolution(int value)
        {
            return Do("Set Resolution {0}", value);
        }
        #endregion

        #region Object Commands
        /// <summary>
        /// Defaults to setting the coordinate system from the table and declaring the variable
        /// before loading.
        /// </summary>
        public bool LoadObject(string strObject, string strTable)
        {
            return LoadObject(strObject, strTable, true);
        }

        /// <summary>
        /// Keeps the caller's bSetCoordSys and always declares the variable.
        /// </summary>
        public bool LoadObject(string strObject, string strTable, bool bSetCoordSys)
        {
            return LoadObject(strObject, strTable, bSetCoordSys, true);
        }

        /// <summary>
        /// Runs up to three statements in a fixed order: coordinate system from the table, Dim of
        /// the variable, then assignment from Table.Obj. The assignment comes last so that it runs
        /// after the variable is declared and the coordinate system is set.
        /// </summary>
        public bool LoadObject(string strObject, string strTable, bool bSetCoordSys, bool bDimVar)
        {
            bool bValue;
            string strProcedure;

            // MapInfo must be using the same coordinate system as the file. If so, no
            // coordinate distortion will take place.
            if (bSetCoordSys)
            {
                strProcedure = string.Format(
                    "Set CoordSys Table {0}",
                    strTable
                );
                // This result is overwritten by the assignment below, so the return value reflects
                // only the final load statement.
                bValue = Do(strProcedure);
            }

            if (bDimVar)
            {
                // Declare variable (bug in 3.5 causes a failure if the variable exists
                // and you try and dim it again. Bug exists in client so this is
                // Galrono's workaround even though the api returns an error.
                strProcedure = string.Format(
                    "Dim {0} As Object",
                    strObject
                );
                // The Dim result is not kept, so whatever Dim reports never reaches the caller.
                Do(strProcedure);
            }

            // Now Load it.
            strProcedure = string.Format(
                "{0} = {1}.Obj",
                strObject,
                strTable
            );
            // The method returns whatever Do reports for this assignment.
            bValue = Do(strProcedure);

            return bValue;
        }

        /// <summary>
        /// Reads a point's coordinates with two ObjectGeography expressions, attribute 1 for X and
        /// attribute 2 for Y. The engine formats each value to ten decimal places before it is
        /// converted here.
        /// </summary>
        public bool GetPointObjectLocation(string strObject, out double dX, out double dY)
        {
            string strProcedure;
            bool bValue = true;
            try
            {
                strProcedure = string.Format(
                    "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                    strObject,
                    1
                );
                dX = Convert.ToDouble(Eval(strProcedure));
                strProcedure = string.Format(
                    "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                    strObject,
                    2
                );
                dY = Convert.ToDouble(Eval(strProcedure));
            }
            catch
            {
                // Both outputs are zeroed on any failure, so callers must check the return value
                // to tell a failure apart from a point at 0,0.
                dX = 0;
                dY = 0;
                bValue = false;
            }
            return bValue;
        }

        /// <summary>
        /// Evaluates "large Contains small", so the operands appear in the reverse of the parameter
        /// order. Only the exact reply "T" counts as true. Any other text, including an empty
        /// reply, gives false.
        /// </summary>
        public bool GetIsObjectContained(string strSmallObject, string strLargeObject)
        {
            string sValue = Eval(string.Format("{0} Contains {1}", strLargeObject, strSmallObject));
            if (sValue == "T")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the object of one table record into the fixed engine variable _CombinedObjName and
        /// reads its centroid. Every call reuses that name, so each call replaces the object loaded
        /// by the previous one.
        /// </summary>
        public bool GetCenterObjectLocation(bool moveRecord, bool setCoordSys, bool dimVariable, string table, int record, ref double x, ref double y)
        {
            try
            {
                string strObject = "_CombinedObjName";
                if (moveRecord)
                {
                    // Moves the table's current record first, so the LoadObject below reads this
                    // record's object. With moveRecord false, whatever record is already current
                    // is used.
                    SetTableCurrentRec(table, record);
                }
                // A false load skips the centroid reads and falls through to return false, leaving
                // x and y unchanged.
                bool ret = LoadObject(strObject, table, setCoordSys, dimVariable);
                if (ret)
                {
                    string strProcedure;
                    strProcedure = string.Format(
                        "Format$(CentroidX({0}), \"0.0000000000\")",
                        strObject
                    );
                    // x is written before y is read, so if the Y conversion throws, x already
                    // holds the new value while the method returns false.
                    x = Convert.ToDouble(Eval(strProcedure));
                    strProcedure = string.Format(
                        "Format$(CentroidY({0}), \"0.0000000000\")",
                        strObject
                    );
                    y = Convert.ToDouble(Eval(strProcedure));
                    return true;
                }
            }
            catch { }
            // Any exception from the record move, the load or the conversions ends here with
            // false.
            return false;
        }

        /// <summary>
        /// Performs the same centroid reads as GetCenterObjectLocation, but on an object variable
        /// the caller already holds, with no record move or load.
        /// </summary>
        public bool GetCenterObjectXY(string strObjectName, ref double x, ref double y)
        {
            try
            {
                string strProcedure;
                strProcedure = string.Format(
                    "Format$(CentroidX({0}), \"0.0000000000\")",
                    strObjectName
                );
                x = Convert.ToDouble(Eval(strProcedure));
                strProcedure = string.Format(
                    "Format$(CentroidY({0}), \"0.0000000000\")",
                    strObjectName
                );
                y = Convert.ToDouble(Eval(strProcedure));
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Returns the node count and fills parallel X and Y arrays in two passes: the first switch
        /// sizes the arrays by object type and the second fills them. Nodes of every PolyLine or
        /// Region part are flattened in part order. Any failure makes the method return 0.
        /// </summary>
        public int GetObjectPoints(string strObject, out double[] xArray, out double[] yArray)
        {
            string strProcedure;
            int nodeCount = 0;
            bool bValue = true;

            try
            {
                double d;
                // The numeric ObjectInfo type drives both passes. A value with no case falls to
                // default and yields 0 with both arrays null.
                ObjectType objType = GetObjectType(strObject);
                int nParts = 1, nPoints = 0, nTotalPoints = 0;
                xArray = null;
                yArray = null;

                switch (objType)
                {
                    case ObjectType.Arc:
                    case ObjectType.Ellipse:
                    case ObjectType.Frame:
                    case ObjectType.Rect:
                    case ObjectType.RoundRect:
                    case ObjectType.Text:
                        // These types come back as a ring of four corners built from two X values
                        // (attributes 1 and 3) and two Y values (attributes 2 and 4), with the
                        // first corner repeated to close the ring, hence 5 entries.
                        nodeCount = 5;
                        break;
                    case ObjectType.Line:
                        // A line has a start node and an end node.
                        nodeCount = 2;
                        break;
                    case ObjectType.PolyLine:
                        strProcedure = string.Format(
                            "ObjectInfo({0}, {1})",
                            strObject,
                            (int)ObjectInfo.NumPoints
                        );
                        // NumPoints gives the total node count across all parts, which sizes the
                        // flat arrays. NumPolygons gives the part count that the fill loop walks.
                        nodeCount = Convert.ToInt32(Eval(strProcedure));
                        nParts = Convert.ToInt32(Eval(string.Format(
                            "ObjectInfo({0}, {1})",
                            strObject,
                            (int)ObjectInfo.NumPolygons
                            )));
                        break;
                    case ObjectType.Region:
                        strProcedure = string.Format(
                            "ObjectInfo({0}, {1})",
                            strObject,
                            (int)ObjectInfo.NumPoints
                        );
                        nodeCount = Convert.ToInt32(Eval(strProcedure));
                        nParts = Convert.ToInt32(Eval(string.Format(
                            "ObjectInfo({0}, {1})",
                            strObject,
                            (int)ObjectInfo.NumPolygons
                            )));
                        break;
                    case ObjectType.Point:
                        nodeCount = 1;
                        break;
                    default:
                        bValue = false;
                        break;
                }
                if (bValue)
                {
                    // The arrays are allocated before the fill. If a later read fails without
                    // throwing, they stay allocated but the returned count is 0.
                    xArray = new double[nodeCount];
                    yArray = new double[nodeCount];

                    switch (objType)
                    {
                        case ObjectType.Arc:
                        case ObjectType.Ellipse:
                        case ObjectType.Frame:
                        case ObjectType.Rect:
                        case ObjectType.RoundRect:
                        case ObjectType.Text:
                            // The corner order is (1,2), (1,4), (3,4), (3,2) and then (1,2) again,
                            // where each pair names the ObjectGeography attributes used for X and
                            // Y. For example, attributes 1=0, 2=0, 3=10, 4=5 give (0,0) (0,5)
                            // (10,5) (10,0) (0,0).
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                1
                            );
                            xArray[0] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                2
                            );
                            yArray[0] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                1
                            );
                            xArray[1] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                4
                            );
                            yArray[1] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                3
                            );
                            xArray[2] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                4
                            );
                            yArray[2] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                3
                            );
                            xArray[3] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                2
                            );
                            yArray[3] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                1
                            );
                            xArray[4] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                2
                            );
                            yArray[4] = Convert.ToDouble(Eval(strProcedure));
                            break;
                        case ObjectType.Line:
                            // Attributes 1 and 2 give the start node; attributes 3 and 4 give the
                            // end node.
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                1
                            );
                            xArray[0] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                2
                            );
                            yArray[0] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                3
                            );
                            xArray[1] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                4
                            );
                            yArray[1] = Convert.ToDouble(Eval(strProcedure));
                            break;
                        case ObjectType.PolyLine:
                            // Parts and nodes are one-based in the engine and zero-based in the
                            // arrays. nTotalPoints marks where the current part starts in the flat
                            // arrays. Example: parts of 3 and 4 nodes fill indices 0 to 2 and then
                            // 3 to 6, 7 nodes in all.
                            for (int x = 0; x < nParts; x++)
                            {
                                // ObjectInfo with code 21 plus the one-based part number returns
                                // that part's node count.
                                nPoints = Convert.ToInt32(Eval(string.Format(
                                    "ObjectInfo({0}, {1})",
                                    strObject,
                                    21 + (x + 1)
                                    )));
                                for (int y = 0; y < nPoints && bValue; y++)
                                {
                                    strProcedure = string.Format(
                                       "Format$(ObjectNodeX({0}, {1}, {2}), \"0.0000000000\")",
                                       strObject,
                                       (x + 1),
                                       (y + 1)
                                    );
                                    // double.TryParse here uses the current culture. A failed
                                    // parse sets bValue false, which stops the inner loop and,
                                    // after the offset update, breaks the outer loop.
                                    if (double.TryParse(Eval(strProcedure), out d))
                                    {
                                        xArray[nTotalPoints + y] = d;
                                    }
                                    else bValue = false;
                                    strProcedure = string.Format(
                                       "Format$(ObjectNodeY({0}, {1}, {2}), \"0.0000000000\")",
                                       strObject,
                                       (x + 1),
                                       (y + 1)
                                    );
                                    if (double.TryParse(Eval(strProcedure), out d))
                                    {
                                        yArray[nTotalPoints + y] = d;
                                    }
                                    else bValue = false;
                                }
                                // The offset advances by the full part size even when the part
                                // stopped early, but a stopped part also ends the outer loop, so
                                // the offset is not used again.
                                nTotalPoints += nPoints;
                                if (!bValue)
                                    break;
                            }
                            break;
                        case ObjectType.Region:
                            // Uses the same flattening as the PolyLine case, so region rings and
                            // polyline sections share one layout.
                            for (int x = 0; x < nParts; x++)
                            {
                                nPoints = Convert.ToInt32(Eval(string.Format(
                                    "ObjectInfo({0}, {1})",
                                    strObject,
                                    21 + (x + 1)
                                    )));
                                for (int y = 0; y < nPoints && bValue; y++)
                                {
                                    strProcedure = string.Format(
                                       "Format$(ObjectNodeX({0}, {1}, {2}), \"0.0000000000\")",
                                       strObject,
                                       (x + 1),
                                       (y + 1)
                                    );
                                    if (double.TryParse(Eval(strProcedure), out d))
                                    {
                                        xArray[nTotalPoints + y] = d;
                                    }
                                    else bValue = false;
                                    strProcedure = string.Format(
                                       "Format$(ObjectNodeY({0}, {1}, {2}), \"0.0000000000\")",
                                       strObject,
                                       (x + 1),
                                       (y + 1)
                                    );
                                    if (double.TryParse(Eval(strProcedure), out d))
                                    {
                                        yArray[nTotalPoints + y] = d;
                                    }
                                    else bValue = false;
                                }
                                nTotalPoints += nPoints;
                                if (!bValue)
                                    break;
                            }
                            break;
                        case ObjectType.Point:
                            // A point has a single node, taken from attributes 1 and 2.
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                1
                            );
                            xArray[0] = Convert.ToDouble(Eval(strProcedure));
                            strProcedure = string.Format(
                                "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")",
                                strObject,
                                2
                            );
                            yArray[0] = Convert.ToDouble(Eval(strProcedure));
                            break;
                        default:
                            bValue = false;
                            break;
                    }
                }
            }
            catch
            {
                // Any exception, such as a non-numeric count, sets both arrays to null.
                bValue = false;
                xArray = null;
                yArray = null;
            }
            if (!bValue)
            {
                // The count is forced to 0 on every failure path, so callers should rely on the
                // return value rather than on the arrays being null.
                nodeCount = 0;
            }
            return nodeCount;
        }

        /// <summary>
        /// Writes nodes back in the same layout GetObjectPoints produces, choosing the commands by
        /// the object's current type. Rectangle-like, line and point objects are altered through
        /// Geography attributes. PolyLine and Region objects are altered through Node Set Position
        /// for each part and node.
        /// </summary>
        public bool SetObjectPoints(string strObject, double[] xArray, double[] yArray)
        {
            ObjectType objType = GetObjectType(strObject);
            string strProcedure;
            int nodeCount = 0;
            bool bValue = true;

            switch (objType)
            {
                case ObjectType.Arc:
                case ObjectType.Ellipse:
                case ObjectType.Frame:
                case ObjectType.Rect:
                case ObjectType.RoundRect:
                case ObjectType.Text:
                    nodeCount = 5;
                    break;
                case ObjectType.Line:
                    nodeCount = 2;
                    break;
                case ObjectType.PolyLine:
                case ObjectType.Region:
                    strProcedure = string.Format(
                        "ObjectInfo({0}, {1})",
                        strObject,
                        (int)ObjectInfo.NumPoints
                    );
                    // The total node count caps how many array entries the node loop below will
                    // write.
                    nodeCount = Convert.ToInt32(Eval(strProcedure));
                    break;
                case ObjectType.Point:
                    nodeCount = 1;
                    break;
                default:
                    bValue = false;
                    break;
            }
            if (bValue)
            {
                switch (objType)
                {
                    case ObjectType.Arc:
                    case ObjectType.Ellipse:
                    case ObjectType.Frame:
                    case ObjectType.Rect:
                    case ObjectType.RoundRect:
                    case ObjectType.Text:
                        // Attributes are written in the same corner order GetObjectPoints reads
                        // them. Several attributes are written more than once, so the last write
                        // wins: attribute 1 comes from xArray[4], 2 from yArray[4], 3 from
                        // xArray[3] and 4 from yArray[2]. For an unchanged ring these equal the
                        // original corners.
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            1,
                            xArray[0]
                        );
                        // Each Do result overwrites bValue, so these branches report only the
                        // outcome of the last command. An earlier failure does not stop the later
                        // commands.
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            2,
                            yArray[0]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                             "Alter Object {0} Geography {1}, {2}",
                             strObject,
                             1,
                             xArray[1]
                         );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            4,
                            yArray[1]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            3,
                            xArray[2]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            4,
                            yArray[2]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            3,
                            xArray[3]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            2,
                            yArray[3]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            1,
                            xArray[4]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            2,
                            yArray[4]
                        );
                        bValue = Do(strProcedure);
                        break;
                    case ObjectType.Line:
                        // The start node goes to attributes 1 and 2, and the end node to
                        // attributes 3 and 4.
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            1,
                            xArray[0]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            2,
                            yArray[0]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            3,
                            xArray[1]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            4,
                            yArray[1]
                        );
                        bValue = Do(strProcedure);
                        break;
                    case ObjectType.PolyLine:
                    case ObjectType.Region:
                    {
                        // Nodes are assigned in part order from a single running index, nodeIndex,
                        // matching the flat layout of GetObjectPoints.
                        int parts = Convert.ToInt32(Eval(string.Format(
                                "ObjectInfo({0}, {1})",
                                strObject,
                                (int)ObjectInfo.NumPolygons
                                )));
                        int nodeIndex = 0;
                        for (int x = 1; x <= parts; x++)
                        {
                            int pointsInPart = Convert.ToInt32(Eval(string.Format(
                                "ObjectInfo({0}, {1})",
                                strObject,
                                21 + x
                                )));
                            // A node position is sent only while nodeIndex is below both nodeCount
                            // and xArray.Length and no earlier command has failed. Once a Do call
                            // fails, the loops keep running but send nothing more, and the method
                            // returns false. Example: a 7-node region with a 5-entry array updates
                            // nodes 0 to 4 only.
                            for (int y = 1; y <= pointsInPart; y++)
                            {
                                // only set the points that are listed 'not any extras'
                                if (nodeIndex < nodeCount)
                                {
                                    if (bValue)
                                    {
                                        if (nodeIndex < xArray.Length)
                                        {
                                            strProcedure = string.Format(US_CULTURE,
                                                "Alter Object {0} Node Set Position {1}, {2} ({3}, {4})",
                                                strObject,
                                                x,
                                                y,
                                                xArray[nodeIndex],
                                                yArray[nodeIndex]
                                            );
                                            // X and Y of each node go out together in one command,
                                            // formatted with US_CULTURE.
                                            bValue = Do(strProcedure);
                                            nodeIndex++;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                    case ObjectType.Point:
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            1,
                            xArray[0]
                        );
                        bValue = Do(strProcedure);
                        strProcedure = string.Format(US_CULTURE,
                            "Alter Object {0} Geography {1}, {2}",
                            strObject,
                            2,
                            yArray[0]
                        );
                        bValue = Do(strProcedure);
                        break;
                    default:
                        bValue = false;
                        break;
                }
            }
            // Exceptions from the ObjectInfo conversions or from array indexing are not caught
            // here; they reach the caller.
            return bValue;
        }

        /// <summary>
        /// Delegates with an empty symbol, so no Symbol clause is appended.
        /// </summary>
        public bool CreatePoint(string strObject, double dX, double dY)
        {
            return CreatePoint(strObject, dX, dY, "");
        }

        /// <summary>
        /// Declares the variable and then creates the point into it. Only the Create result is
        /// returned; the Dim result is not checked.
        /// </summary>
        public bool CreatePoint(string strObject, double dX, double dY, string strSymbol)
        {
            bool bValue;
            string strProcedure;

            /* Create the object that was passed in */
            strProcedure = "Dim " + strObject + " As Object";
            Do(strProcedure);

            string create = string.Format(US_CULTURE,
                "Create Point Into Variable {0} ({1}, {2})",
                strObject,
                dX,
                dY
            );
            // A clause that already starts with "Symbol" is appended as given; otherwise the
            // keyword is added, so "(35,0,12)" becomes " Symbol (35,0,12)". An empty string adds
            // nothing.
            if (strSymbol != "")
            {
                if (strSymbol.StartsWith("Symbol"))
                {
                    create += " " + strSymbol;
                }
                else
                {
                    create += " Symbol " + strSymbol;
                }
            }
            bValue = Do(create);
            return bValue;
        }

        /// <summary>
        /// Returns expression text for use in other commands and sends nothing to the engine.
        /// Quotes are trimmed from both ends of the font name before it is re-quoted, so Arial with
        /// or without surrounding quotes gives MakeFont("Arial",...).
        /// </summary>
        public string CreateFont(string strFontName, int nStyle, int nSize, int nForeColor, int nBackColor)
        {
            // font names could already be in quotations
            return string.Format("MakeFont(\"{0}\",{1},{2},{3},{4})",
                strFontName.Trim('\"'),
                nStyle,
                nSize,
                nForeColor,
                nBackColor
            );
        }

        /// <summary>
        /// Does not declare the variable, and always writes the Font keyword followed by strFont.
        /// strFont must therefore be a bare font expression, such as one from CreateFont, rather
        /// than text that already starts with "Font".
        /// </summary>
        public bool CreateText(string strObject, double dX1, double dY1, double dX2, double dY2, string strText, string strFont)
        {
            bool bValue;
            string strProcedure;
            strProcedure = string.Format(US_CULTURE,
                "Create Text into variable {0} \"{1}\" ({2}, {3}) ({4}, {5}) Font {6}",
                 strObject,
                 strText,
                 dX1,
                 dY1,
                 dX2,
                 dY2,
                 strFont
             );
            bValue = Do(strProcedure);
            return bValue;
        }

        /// <summary>
        /// Unlike the seven-argument overload, this one declares the variable first, makes the font
        /// clause optional and can add center justification.
        /// </summary>
        public bool CreateText(string strObject, double dX1, double dY1, double dX2, double dY2, string strText, string strFont, bool bCenter)
        {
            bool bValue;
            string strProcedure;

            /* Create the object that was passed in */
            strProcedure = "Dim " + strObject + " As Object";
            Do(strProcedure);
            // Placeholder {5} puts the text ahead of the coordinates even though it is the last
            // format argument.
            strProcedure = string.Format(US_CULTURE,
                "Create Text Into Variable {0} \"{5}\" ({1}, {2}) ({3}, {4})",
                strObject,
                dX1,
                dY1,
                dX2,
                dY2,
                strText
            );
            // Font text follows the same prefix rule as the symbol in CreatePoint. It is added as
            // is when it starts with "Font" and prefixed with the keyword otherwise. An empty
            // string adds nothing.
            if (strFont != "")
            {
                if (strFont.StartsWith("Font"))
                {
                    strProcedure += " " + strFont;
                }
                else
                {
                    strProcedure += " Font " + strFont;
                }
            }
            if (bCenter)
            {
                // Justification is appended last, after any font clause.
                strProcedure += " Justify Center";
            }
            bValue = Do(strProcedure);
            return bValue;
        }

        /// <summary>
        /// Declares the variable, then creates an ellipse from the two coordinate pairs. Only the
        /// Create result is returned.
        /// </summary>
        public bool CreateEllipse(String strObject, double dX1, double dY1, double dX2, double dY2)
        {
	        bool bValue;
	        string strProcedure;

	        /* Create the object that was passed in */
	        strProcedure = "Dim " + strObject + " As Object";
	        Do(strProcedure);
	        strProcedure = string.Format(US_CULTURE,
		        "Create Ellipse Into Variable {0} ({1}, {2}) ({3}, {4})",
		        strObject,
		        dX1,
                dY1,
                dX2,
                dY2
	        );
	        bValue = Do(strProcedure);
	        return bValue;
        }

        /// <summary>
        /// Follows the same Dim-then-Create sequence as CreateEllipse, producing a Rect.
        /// </summary>
        public bool CreateRect(String strObject, double dX1, double dY1, double dX2, double dY2)
        {
            bool bValue;
            string strProcedure;

            /* Create the object that was passed in */
            strProcedure = "Dim " + strObject + " As Object";
            Do(strProcedure);
            strProcedure = string.Format(US_CULTURE,
                "Create Rect Into Variable {0} ({1}, {2}) ({3}, {4})",
                strObject,
                dX1,
                dY1,
                dX2,
                dY2
            );
            bValue = Do(strProcedure);
            return bValue;
        }

        /// <summary>
        /// Declares a Font-typed variable and returns the Dim result directly, unlike the Create
        /// methods, which discard it.
        /// </summary>
        public bool CreateFontVariable(String strFont)
        {
	        bool bValue;
	        string strProcedure;

	        /* Create the object that was passed in */
	        strProcedure = "Dim " + strFont + " As Font";
	        bValue = Do(strProcedure);
	        return bValue;
        }

        /// <summary>
        /// Object counterpart of CreateFontVariable. The variable it declares can later be released
        /// with DestroyObjectVariable.
        /// </summary>
        public bool CreateObjectVariable(String strObject)
        {
	        bool bValue;
	        string strProcedure;

	        /* Create the object that was passed in */
	        strProcedure = "Dim " + strObject + " As Object";
	        bValue = Do(strProcedure);
	        return bValue;
        }

        /// <summary>
        /// Releases a variable declared by any of the Dim calls in this class. The result is what
        /// the engine reports for the UnDim.
        /// </summary>
        public bool DestroyObjectVariable(String strObject)
        {
	        bool bValue;
	        string strProcedure;

	        /* Destroy the object so resources are released */
	        strProcedure = "UnDim " + strObject;
	        bValue = Do(strProcedure);
	        return bValue;
        }

        /// <summary>
        /// bVariableExists set to true skips the Dim, so a variable declared earlier, for example
        /// by CreateObjectVariable, can be refilled.
        /// </summary>
        public bool CreateLine(String strObject, double dX1, double dY1, double dX2, double dY2, bool bVariableExists)
        {
	        bool bValue;
	        string strProcedure;

	        /* Create the object that was passed in */
            if (!bVariableExists)
            {
                strProcedure = "Dim " + strObject + " As Object";
                Do(strProcedure);
            }
	        strProcedure = string.Format(US_CULTURE,
                "Create Line Into Variable {0} ({1}, {2}) ({3}, {4})",
		        strObject,
                dX1,
		        dY1,
                dX2,
                dY2
	        );
            bValue = Do(strProcedure);
	        return bValue;
        }

        public bool CreateLine(String strObject, double dX1, double dY1, double dX2, double dY2)
        {
            // Always declares the variable before creating the line.
            return CreateLine(strObject, dX1, dY1, dX2, dY2, false);
        }

        /// <summary>
        /// Builds one statement for a single-polygon region: the 1 is the polygon count and
        /// dX.Length the node count, followed by each node and the current pen. Example: dX={0,1,1}
        /// and dY={0,0,1} for variable r give "Create Region Into Variable r 1 3 (0, 0) (1, 0) (1,
        /// 1)" followed by the pen text.
        /// </summary>
        public bool CreateRegion(string strObject, double[] dX, double[] dY)
        {
	        bool bValue;
	        string strBaseString;

	        StringBuilder sbCreateRegion = new StringBuilder();

	        /* Create the object that was passed in */
	        Do("Dim " + strObject + " As Object");

	        /* Create the region */
	        strBaseString = "Create Region Into Variable {0} {1} {2}";

	        sbCreateRegion.AppendFormat(US_CULTURE, strBaseString, strObject, 1, dX.Length);
	        // dY is indexed alongside dX, so it needs at least dX.Length entries. An empty dX
	        // produces a region text with a node count of zero.
	        for(int x = 0; x < dX.Length; x++)
	        {
                sbCreateRegion.AppendFormat(US_CULTURE, " ({0}, {1})", dX[x], dY[x]);
	        }
	        // The pen is fetched with a separate Eval of CurrentPen() before the create, and its
	        // text is appended unchanged.
	        sbCreateRegion.AppendFormat(" {0}", Eval("CurrentPen()"));
	        bValue = Do(sbCreateRegion.ToString());
	        return bValue;
        }

        public bool CreatePointIntoExistingVariable(string strObject, double dX, double dY, string strSymbol)
        {
            // Builds the same clause as CreatePoint but skips the Dim, for a variable the caller
            // has already declared.
            string create = string.Format(US_CULTURE,
                "Create Point Into Variable {0} ({1}, {2})",
                strObject,
                dX,
                dY
            );
            if (strSymbol != "")
            {
                if (strSymbol.StartsWith("Symbol"))
                {
                    create += " " + strSymbol;
                }
                else
                {
                    create += " Symbol " + strSymbol;
                }
            }
            return Do(create);
        }

        public bool CreatePolyLineIntoExistingVariable(string strObject, double[] dX, double[] dY)
        {
            // Builds a PLine statement with the node count followed by each node, then the current
            // pen, as CreateRegion does. There is no Dim, so the variable must already exist.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(US_CULTURE, "Create PLine Into Variable {0} {1}", strObject, dX.Length);
            for (int i = 0; i < dX.Length; i++)
            {
                sb.AppendFormat(US_CULTURE, " ({0}, {1})", dX[i], dY[i]);
            }
            sb.AppendFormat(" {0}", Eval("CurrentPen()"));
            return Do(sb.ToString());
        }

        /// <summary>
        /// Queries ObjectInfo code 1 and casts the integer directly, so a number with no matching
        /// ObjectType member still becomes that enum value. Only a non-numeric reply maps to
        /// Unknown.
        /// </summary>
        public ObjectType GetObjectType(string strObject)
        {
            ObjectType type;
            string sProc = string.Format(
                "ObjectInfo({0}, {1})",
                strObject,
                1
            );
            int value;
            if (int.TryParse(Eval(sProc), out value))
            {
                type = (ObjectType)value;
            }
            else
            {
                type = ObjectType.Unknown;
            }
            return type;
        }

        /// <summary>
        /// Returns the raw clause text from ObjectInfo code 2 for the pen helpers below to parse.
        /// </summary>
        public string GetObjectPen(string strObject)
        {
            string strPen;
            string sProc = string.Format(
                "ObjectInfo({0}, {1})",
                strObject,
                2
            );
            strPen = Eval(sProc);
            return strPen;
        }

        /// <summary>
        /// The pen helpers split on '(', ',' and ')' and read parts by position: 0 is the prefix, 1
        /// the width, 2 the pattern and 3 the color. Example: "Pen (1,2,0)" splits into "Pen ",
        /// "1", "2", "0" and a trailing empty part, so SetPenWidth with 3 gives "Pen (3,2,0)". A
        /// clause with fewer than four parts throws IndexOutOfRangeException.
        /// </summary>
        public void SetPenWidth(ref string strPenClause, int newWidth)
        {
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strPenClause.Split(delimiters);
            // The rebuild keeps only parts 0 to 3, so anything after the closing parenthesis is
            // dropped.
            strPenClause = string.Format("{0}({1},{2},{3})", parts[0], newWidth, parts[2], parts[3]);
        }

        /// <summary>
        /// Reads the width at position 1. Convert.ToInt32 throws on text that is not an integer.
        /// </summary>
        public int GetPenWidth(string strPenClause)
        {
            int value = 0;
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strPenClause.Split(delimiters);
            value = Convert.ToInt32(parts[1]);
            return value;
        }

        /// <summary>
        /// Replaces the pattern at position 2 and copies the other parts as text.
        /// </summary>
        public void SetPenPattern(ref string strPenClause, int newPattern)
        {
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strPenClause.Split(delimiters);
            strPenClause = string.Format("{0}({1},{2},{3})", parts[0], parts[1], newPattern, parts[3]);
        }

        /// <summary>
        /// Reads the pattern at position 2 and throws on non-integer text.
        /// </summary>
        public int GetPenPattern(string strPenClause)
        {
            int value = 0;
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strPenClause.Split(delimiters);
            value = Convert.ToInt32(parts[2]);
            return value;
        }

        /// <summary>
        /// Replaces the color at position 3 and copies the rest.
        /// </summary>
        public void SetPenColor(ref string strPenClause, int newColor)
        {
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strPenClause.Split(delimiters);
            strPenClause = string.Format("{0}({1},{2},{3})", parts[0], parts[1], parts[2], newColor);
        }

        /// <summary>
        /// Reads the color at position 3 and throws on non-integer text.
        /// </summary>
        public int GetPenColor(string strPenClause)
        {
            int value = 0;
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strPenClause.Split(delimiters);
            value = Convert.ToInt32(parts[3]);
            return value;
        }

        /// <summary>
        /// Returns ObjectInfo code 3 as raw clause text for the brush helpers. These use the same
        /// positional split as the pen helpers: 1 is the pattern, 2 the foreground and 3 the
        /// background.
        /// </summary>
        public string GetObjectBrush(string strObject)
        {
            string strBrush;
            string sProc = string.Format(
                "ObjectInfo({0}, {1})",
                strObject,
                3
            );
            strBrush = Eval(sProc);
            return strBrush;
        }

        /// <summary>
        /// Uses the same split-and-rebuild as SetPenWidth, replacing the pattern at position 1.
        /// </summary>
        public void SetBrushPattern(ref string strBrushClause, int newPattern)
        {
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strBrushClause.Split(delimiters);
            strBrushClause = string.Format("{0}({1},{2},{3})", parts[0], newPattern, parts[2], parts[3]);
        }

        /// <summary>
        /// Reads the pattern at position 1 and throws on non-integer text.
        /// </summary>
        public int GetBrushPattern(string strBrushClause)
        {
            int value = 0;
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strBrushClause.Split(delimiters);
            value = Convert.ToInt32(parts[1]);
            return value;
        }

        /// <summary>
        /// Replaces the foreground at position 2.
        /// </summary>
        public void SetBrushForeground(ref string strBrushClause, int newForeground)
        {
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strBrushClause.Split(delimiters);
            strBrushClause = string.Format("{0}({1},{2},{3})", parts[0], parts[1], newForeground, parts[3]);
        }

        /// <summary>
        /// Reads the foreground at position 2 and throws on non-integer text.
        /// </summary>
        public int GetBrushForeground(string strBrushClause)
        {
            int value = 0;
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strBrushClause.Split(delimiters);
            value = Convert.ToInt32(parts[2]);
            return value;
        }

        /// <summary>
        /// Replaces the background at position 3.
        /// </summary>
        public void SetBrushBackground(ref string strBrushClause, int newBackground)
        {
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strBrushClause.Split(delimiters);
            strBrushClause = string.Format("{0}({1},{2},{3})", parts[0], parts[1], parts[2], newBackground);
        }

        public int GetBrushBackground(string strBrushClause)
        {
            int value = 0;
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strBrushClause.Split(delimiters);
            // This getter, unlike the other brush and pen getters, does not throw on bad text. A
            // background that is not an integer, such as an empty part, returns -1.
            if (!int.TryParse(parts[3], out value))
            {
                value = -1;
            }
            return value;
        }

        /// <summary>
        /// Issues the same ObjectInfo code 2 query as GetObjectPen; here the reply is treated as a
        /// symbol clause.
        /// </summary>
        public string GetObjectSymbol(string strObject)
        {
            string strSymbol;
            string sProc = string.Format(
                "ObjectInfo({0}, {1})",
                strObject,
                2
            );
            strSymbol = Eval(sProc);
            return strSymbol;
        }

        /// <summary>
        /// Writes the new color at position 2 and copies every other part except the trailing empty
        /// one. It puts "(" after part 0, ")" after part Length-2 and "," between the rest.
        /// Example: "Symbol(35,0,12)" splits into five parts ending in an empty one, and color 255
        /// gives "Symbol(35,255,12)".
        /// </summary>
        public string SetSymbolColor(string strSymbolClause, int nColor)
        {
            StringBuilder sbNewSymbol = new StringBuilder();
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(delimiters);
            for (int x = 0; x < parts.Length - 1; x++)
            {
                if (x == 2)
                {
                    sbNewSymbol.Append(nColor.ToString());
                }
                else
                {
                    sbNewSymbol.Append(parts[x]);
                }
                if (x == 0)
                {
                    sbNewSymbol.Append("(");
                }
                else if (x == parts.Length - 2)
                {
                    sbNewSymbol.Append(")");
                }
                else
                {
                    sbNewSymbol.Append(",");
                }
            }
            return sbNewSymbol.ToString();
        }

        /// <summary>
        /// Only the part count decides the answer. Eight parts, the shape of the six-argument
        /// clause GetSymbolAsTrueTypeSymbol builds, means true; any other count means false.
        /// </summary>
        public bool GetSymbolTrueType(string strSymbolClause)
        {
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(delimiters);
            if (parts.Length == 8)
            {
                return true;
            }
            return false;
        }

        public string GetSymbolAsTrueTypeSymbol(string strSymbolClause)
        {
            // Eight-part clauses come back unchanged. Other clauses are rebuilt from the values
            // GetSymbolShape, GetSymbolColor and GetSymbolSize return, with a fixed font name and
            // two zero arguments.
            string toReturn = strSymbolClause;
            if (!GetSymbolTrueType(strSymbolClause))
            {
                // make the Symbol stuff into the True type Symbol
                toReturn = string.Format("Symbol({0},{1},{2},\"MapInfo Symbols\", 0, 0)",
                    GetSymbolShape(strSymbolClause),
                    GetSymbolColor(strSymbolClause),
                    GetSymbolSize(strSymbolClause));
            }
            return toReturn;
        }

        /// <summary>
        /// Converts between the three SymbolType forms, using GetSymbolType to read the source
        /// form. When the source and destination match, or the source form has no case here, the
        /// clause is returned as given.
        /// </summary>
        public string GetSymbolAsType(SymbolType destType, string strSymbolClause)
        {
            string toReturn = strSymbolClause;
            SymbolType symType = GetSymbolType(strSymbolClause);
            switch (symType)
            {
                case SymbolType.MapInfo:
                    if (destType == SymbolType.Bitmap)
                    {
                        // Conversions to Bitmap use a fixed bitmap name, the source color and
                        // size, and GetSymbolStyle for the fourth argument. The source shape is
                        // not carried over.
                        toReturn = string.Format("Symbol(\"{0}\",{1},{2},{3})",
                            "PIN1-32",
                            GetSymbolColor(strSymbolClause),
                            GetSymbolSize(strSymbolClause),
                            GetSymbolStyle(strSymbolClause));
                    }
                    else if (destType == SymbolType.TrueType)
                    {
                        toReturn = string.Format("Symbol({0},{1},{2},\"MapInfo Symbols\", 0, 0)",
                            GetSymbolShape(strSymbolClause),
                            GetSymbolColor(strSymbolClause),
                            GetSymbolSize(strSymbolClause));
                    }
                    break;
                case SymbolType.TrueType:
                    if (destType == SymbolType.Bitmap)
                    {
                        toReturn = string.Format("Symbol(\"{0}\",{1},{2},{3})",
                            "PIN1-32",
                            GetSymbolColor(strSymbolClause),
                            GetSymbolSize(strSymbolClause),
                            GetSymbolStyle(strSymbolClause));
                    }
                    else if (destType == SymbolType.MapInfo)
                    {
                        toReturn = string.Format("Symbol({0},{1},{2})",
                            GetSymbolShape(strSymbolClause),
                            GetSymbolColor(strSymbolClause),
                            GetSymbolSize(strSymbolClause));
                    }
                    break;
                case SymbolType.Bitmap:
                    if (destType == SymbolType.TrueType)
                    {
                        // When converting from Bitmap to TrueType, the shape is fixed at 32
                        // instead of being read from the clause.
                        toReturn = string.Format("Symbol({0},{1},{2},\"MapInfo Symbols\", 0, 0)",
                            32,
                            GetSymbolColor(strSymbolClause),
                            GetSymbolSize(strSymbolClause));
                    }
                    else if (destType == SymbolType.MapInfo)
                    {
                        toReturn = string.Format("Symbol({0},{1},{2})",
                            GetSymbolShape(strSymbolClause),
                            GetSymbolColor(strSymbolClause),
                            GetSymbolSize(strSymbolClause));
                    }
                    break;
            }
            return toReturn;
        }

        public string GetSymbolAsMapInfo3Symbol(string strSymbolClause)
        {
            // Reverse of GetSymbolAsTrueTypeSymbol: only eight-part clauses are reduced to three
            // arguments, and every other clause is returned as given.
            string toReturn = strSymbolClause;
            if (GetSymbolTrueType(strSymbolClause))
            {
                // make the Symbol stuff into the MapInfo 3.0 compatible Symbol
                toReturn = string.Format("Symbol({0},{1},{2})",
                    GetSymbolShape(strSymbolClause),
                    GetSymbolColor(strSymbolClause),
                    GetSymbolSize(strSymbolClause));
            }
            return toReturn;
        }

        public string GetSymbolFont(string strSymbolClause)
        {
            // This default, quotes included, is returned for any clause that has neither eight nor
            // six parts, such as a three-argument clause.
            string fontname = "\"MapInfo 3.0 Compatible\"";
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(delimiters);
            // In the eight-part form the font name is part 4, returned with its quotes. Six parts,
            // the shape of the Bitmap clause GetSymbolAsType builds, return an empty string.
            if (parts.Length == 8)
            {
                fontname = parts[4];
            }
            else if (parts.Length == 6)
            {
                fontname = string.Empty;
            }
            return fontname;
        }

        public string SetSymbolFont(string strSymbolClause, string font)
        {
            StringBuilder sbNewSymbol = new StringBuilder();
            char[] delimiters = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(delimiters);
            // A font name containing the compatible name is handled by dropping to the
            // three-argument form rather than by inserting the name.
            bool mapinfoTTF = font.Contains("MapInfo 3.0 Compatible");
            if (mapinfoTTF)
            {
                return GetSymbolAsMapInfo3Symbol(strSymbolClause);
            }
            // Otherwise the clause is rebuilt as in SetSymbolColor, with part 4 replaced by font.
            // A three-argument clause has only five parts, so the loop never reaches index 4 and
            // the clause is rebuilt unchanged. No quotes are added, so the font should carry its
            // own, matching what GetSymbolFont returns.
            for (int x = 0; x < parts.Length - 1; x++)
            {
                if (x == 4)
                {
                    sbNewSymbol.Append(font);
                }
                else
                {
                    sbNewSymbol.Append(parts[x]);
                }
                if (x == 0)
                {
                    sbNewSymbol.Append("(");
                }
                else if (x == parts.Length - 2)
                {
                    sbNewSymbol.Append(")");
                }
                else
                {
                    sbNewSymbol.Append(",");
                }
            }
            return sbNewSymbol.ToString();
        }

        #endregion Object Commands

        #endregion Public Methods
    }
}
