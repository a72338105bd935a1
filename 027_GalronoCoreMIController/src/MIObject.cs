/*
 * Wraps one named object variable held by a scripting host reached through an MIProConnection. The
 * constructor declares that variable with a Dim command and registers the wrapper in the
 * connection's cache, and the instance members that talk to the host then build command text
 * around the variable's name. Commands that change state go through DoRaw, which returns a bool,
 * while queries go through EvalRaw, whose string reply is parsed with the invariant culture.
 * Create methods fill the variable with new geometry and LoadObject copies it from a table's Obj
 * expression. The node reader and writer first ask ObjectType and the count helpers for the
 * geometry's shape before walking its sections and nodes; no geometry is kept on the C# side, so
 * each property read costs at least one round trip.
 */
using System;
using System.Text;
using Galrono.Core.Geometry;
using System.Globalization;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// This class wraps a MapInfo objects' methods.
    /// </summary>
    public class MIObject
    {
        /// <summary>
        /// Every command of this instance goes through this connection, including the cache
        /// registration made in the constructor.
        /// </summary>
        private MIProConnection _connection;
        /// <summary>
        /// Host-side variable name, set once in the constructor and spliced unquoted into every
        /// command, so it has to stay usable as a bare identifier.
        /// </summary>
        private string _objectName;

        /// <summary>
        /// Returns a unique object name.
        /// </summary>
        private static string CreateUniqueObjectName()
        {
            // Prepends "_Obj_" to a value from Core.Base32Guid.GetNewBase32Guid, so each instance
            // gets its own variable name as long as those values differ, and two wrappers on one
            // connection do not write into the same variable.
            return "_Obj_" + Core.Base32Guid.GetNewBase32Guid();
        }

        /// <summary>
        /// Creates a new instance of the MIObject
        /// </summary>
        public MIObject(MIProConnection connection)
        {
            _connection = connection;
            _objectName = CreateUniqueObjectName();

            // The variable is declared before any other command can refer to it; every later
            // command of this instance assumes this Dim has already run on the host.
            string cmd = string.Format(CultureInfo.InvariantCulture, "Dim {0} As Object", _objectName);
            bool result = _connection.DoRaw(cmd);

            // Only a successfully declared variable is added to the connection's cache under its
            // name. On failure the constructor still returns an instance, but it is neither cached
            // nor backed by a declared variable.
            if (result)
            {
                _connection.AddToCache(_objectName, this);
            }
        }

        /// <summary>
        /// Returns the object name
        /// </summary>
        public string Name
        {
            // Other wrappers read this to place this variable into their own commands, as
            // OverlayNodes does with its two MIObject arguments.
            get { return _objectName; }
        }

        /// <summary>
        /// Loads an object from a given table
        /// </summary>
        public bool LoadObject(MITable table)
        {
            // Builds an assignment of the form "name = T.Obj" for a table named T. The table name
            // is not quoted, so it has to be usable as a bare identifier in the command.
            string cmd = _objectName + " = " + table.Name + ".Obj";
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Retrieve the centroid x and y coordinates.
        /// </summary>
        /// <param name="x">Centroid x coordinate</param>
        /// <param name="y">Centroid y coordinate</param>
        /// <returns>true on success.</returns>
        public bool GetCenterXY(ref double x, ref double y)
        {
            // Any exception from EvalRaw or from parsing, such as a reply that is not a number, is
            // swallowed and turned into false. x may already hold its new value when the read of y
            // fails, so callers should not rely on either on false.
            try
            {
                // Format$ fixes ten decimal places so the reply parses as a plain number, and like
                // the other reads it is converted with the invariant culture.
                string cmd = string.Format("Format$(CentroidX({0}), \"0.0000000000\")", _objectName.ToString());
                x = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                // The y query is sent only after x has been read and parsed, so a failed x read
                // skips it.
                cmd = string.Format("Format$(CentroidY({0}), \"0.0000000000\")", _objectName.ToString());
                y = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Sends the same assignment as the one-argument overload, optionally preceded by "Set
        /// CoordSys Table" for the same table. The assignment runs only when that first step
        /// succeeded, so false means one of the two steps failed, and if the first failed this
        /// method sent no assignment.
        /// </summary>
        public bool LoadObject(MITable table, bool setCoordSys)
        {
            bool bResult = true;
            string cmd;

            if (setCoordSys)
            {
                cmd = string.Format(CultureInfo.InvariantCulture, "Set CoordSys Table {0}", table.Name);
                bResult = _connection.DoRaw(cmd);
            }

            if (bResult)
            {
                cmd = string.Format(CultureInfo.InvariantCulture, "{0} = {1}.Obj", _objectName, table.Name);
                bResult = _connection.DoRaw(cmd);
            }

            return bResult;
        }

        /// <summary>
        /// Sends "result = OverlayNodes(this, overlay)"; the format places resultObj's name at
        /// index 2 so it lands on the left-hand side. Only resultObj's variable is assigned by this
        /// command.
        /// </summary>
        public bool OverlayNodes(MIObject overlayObj, MIObject resultObj)
        {
            string cmd = string.Format(CultureInfo.InvariantCulture, "{2} = OverlayNodes({0},{1})", _objectName, overlayObj.Name, resultObj.Name);
            return _connection.DoRaw(cmd);
        }

        public IPoint2D PointObjectLocation
        {
            get
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 1);
                double x = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 2);
                double y = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                return new DPoint(x, y);
            }
        }

        /// <summary>
        /// Reads every node of one section into freshly allocated arrays and returns their count.
        /// index is zero-based for the caller and is made one-based first, so index 0 asks
        /// ObjectInfo code 22 (21 + 1) for the node count and then ObjectNodeX and ObjectNodeY for
        /// section 1, nodes 1 through count.
        /// </summary>
        public int GetSectionPoints(int index, out double[] xArray, out double[] yArray)
        {
            index = index + 1;
            string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 21 + index);
            // A count of zero gives empty arrays and no node reads; a non-numeric reply throws,
            // and nothing in this method catches it.
            int count = Convert.ToInt32(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);
            xArray = new double[count];
            yArray = new double[count];
            for (int x = 0; x < count; x++)
            {
                // Host node numbers start at 1, hence x + 1, while the arrays stay zero-based.
                cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectNodeX({0}, {1}, {2}), \"0.0000000000\")", _objectName, index, x + 1);
                xArray[x] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectNodeY({0}, {1}, {2}), \"0.0000000000\")", _objectName, index, x + 1);
                yArray[x] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);
            }
            return count;
        }

        /// <summary>
        /// Gets the nodes of the object.
        /// </summary>
        public int GetObjectPoints(out double[] xArray, out double[] yArray)
        {
            // Flattens the object's nodes into two parallel arrays sized by GetObjectPointsCount
            // and returns how many were filled, or 0 when the object has no sections or points. In
            // the 0 case the arrays are still allocated at the computed size. The type is queried
            // once and passed to both count helpers, so the switch below and the array size work
            // from one answer.
            string cmd;
            bool bResult = true;

            ObjectType objectType = ObjectType;
            int nNoOfSections = GetObjectSectionsCount(objectType);
            int nNoOfPoints = GetObjectPointsCount(objectType);

            // Offset of the next free slot for multi-section types; each section's nodes are
            // written right after those of the sections before it.
            int pointsSoFar = 0;

            xArray = new double[nNoOfPoints];
            yArray = new double[nNoOfPoints];
            // Both counts must be positive. For a type the helpers do not list, both return 0 and
            // control goes to the else branch.
            if (nNoOfSections > 0 && nNoOfPoints > 0)
            {
                switch (objectType)
                {
                    // These six types are read through four geography items, the code using items
                    // 1 and 3 as x and items 2 and 4 as y, and become a closed five-point outline:
                    // (x1, y2), (x1, y4), (x3, y4), (x3, y2), then (x1, y2) again. If items 1 to 4
                    // are 0, 0, 10 and 5, the outline is (0, 0), (0, 5), (10, 5), (10, 0), (0, 0),
                    // filling the 5 slots GetObjectPointsCount reserves.
                    case ObjectType.Rectangle:
                    case ObjectType.RoundedRectangle:
                    case ObjectType.Ellipse:
                    case ObjectType.Arc:
                    case ObjectType.Text:
                    case ObjectType.Frame:
                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 1);
                        xArray[0] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 2);
                        yArray[0] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 1);
                        xArray[1] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 4);
                        yArray[1] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 3);
                        xArray[2] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 4);
                        yArray[2] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 3);
                        xArray[3] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 2);
                        yArray[3] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 1);
                        xArray[4] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 2);
                        yArray[4] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        break;
                    // Items 1 and 2 become the first point and items 3 and 4 the second, filling
                    // the two slots reserved for a Line.
                    case ObjectType.Line:
                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 1);
                        xArray[0] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 2);
                        yArray[0] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 3);
                        xArray[1] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 4);
                        yArray[1] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        break;
                    // For each section, ObjectInfo code 21 plus the section number gives its node
                    // count, and those nodes go into the slots after pointsSoFar. With sections of
                    // 3 and 4 nodes, section 1 fills slots 0 to 2, pointsSoFar becomes 3, and
                    // section 2 fills slots 3 to 6. The arrays were sized from the code 20 total,
                    // so the per-section counts must not add up to more than that.
                    case ObjectType.Pline:
                        for (int x = 0, y = 0; y < nNoOfSections && bResult != false; x++, y++)
                        {
                            int value = Convert.ToInt32(_connection.EvalRaw(
                                                  string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 21 + (x + 1))),
                                CultureInfo.InvariantCulture);
                            for (int z = 0; z < value && bResult != false; z++)
                            {
                                cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectNodeX({0}, {1}, {2}), \"0.0000000000\")", _objectName, x + 1, z + 1);
                                xArray[pointsSoFar + z] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                                cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectNodeY({0}, {1}, {2}), \"0.0000000000\")", _objectName, x + 1, z + 1);
                                yArray[pointsSoFar + z] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);
                            }

                            pointsSoFar += value;
                        }
                        break;
                    // Walks sections and nodes exactly as the Pline case above does, with the same
                    // running offset.
                    case ObjectType.Region:
                        for (int x = 0, y = 0; y < nNoOfSections && bResult != false; x++, y++)
                        {
                            int value = Convert.ToInt32(_connection.EvalRaw(
                                                  string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 21 + (x + 1))),
                                CultureInfo.InvariantCulture);
                            for (int z = 0; z < value && bResult != false; z++)
                            {
                                cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectNodeX({0}, {1}, {2}), \"0.0000000000\")", _objectName, x + 1, z + 1);
                                xArray[pointsSoFar + z] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                                cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectNodeY({0}, {1}, {2}), \"0.0000000000\")", _objectName, x + 1, z + 1);
                                yArray[pointsSoFar + z] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);
                            }

                            pointsSoFar += value;
                        }
                        break;
                    // A single point fills slot 0 from items 1 and 2, the same items
                    // PointObjectLocation reads.
                    case ObjectType.Point:
                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 1);
                        xArray[0] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectGeography({0}, {1}), \"0.0000000000\")", _objectName, 2);
                        yArray[0] = Convert.ToDouble(_connection.EvalRaw(cmd),
                            CultureInfo.InvariantCulture);
                        break;
                    // Every point is read as a node of section 1, numbered 1 to nNoOfPoints,
                    // without a per-section count query.
                    case ObjectType.MultiPoint:
                        for (int x = 0; x < nNoOfPoints && bResult != false; x++)
                        {
                            cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectNodeX({0}, {1}, {2}), \"0.0000000000\")", _objectName, 1, x + 1);
                            xArray[x] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);

                            cmd = string.Format(CultureInfo.InvariantCulture, "Format$(ObjectNodeY({0}, {1}, {2}), \"0.0000000000\")", _objectName, 1, x + 1);
                            yArray[x] = Convert.ToDouble(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);
                        }
                        break;
                    default:
                        bResult = false;
                        break;
                }
            }
            else
            {
                bResult = false;
            }

            // Reporting 0 on failure lets callers test the return value alone; the out arrays are
            // neither shrunk nor cleared.
            if (bResult == false)
            {
                nNoOfPoints = 0;
            }

            return nNoOfPoints;
        }

        /// <summary>
        /// Sets the nodes of the object.
        /// </summary>
        public bool SetObjectPoints(double[] xArray, double[] yArray)
        {
            // Writes coordinates from parallel arrays back into the host variable, using the slot
            // layout GetObjectPoints produces, so arrays read by that method, edited and passed
            // back line up slot for slot. It returns false when GetObjectPointsCount gives 0;
            // otherwise the result comes from the DoRaw calls below.
            string cmd;
            bool bResult = true;

            ObjectType nObjType = ObjectType;
            int nNoOfPoints = GetObjectPointsCount(nObjType);
            if (nNoOfPoints > 0)
            {
                switch (nObjType)
                {
                    // Writes the five outline slots back through the same geography items and in
                    // the same order that the read side used.
                    case ObjectType.Rectangle:
                    case ObjectType.RoundedRectangle:
                    case ObjectType.Ellipse:
                    case ObjectType.Arc:
                    case ObjectType.Text:
                    case ObjectType.Frame:
                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 1, xArray[0]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 2, yArray[0]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 1, xArray[1]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 4, yArray[1]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 3, xArray[2]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 4, yArray[2]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 3, xArray[3]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 2, yArray[3]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 1, xArray[4]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 2, yArray[4]);
                        bResult = _connection.DoRaw(cmd);

                        break;
                    // Slot 0 goes to items 1 and 2 and slot 1 to items 3 and 4, the reverse of the
                    // Line read.
                    case ObjectType.Line:
                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 1, xArray[0]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 2, yArray[0]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 3, xArray[1]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 4, yArray[1]);
                        bResult = _connection.DoRaw(cmd);

                        break;
                    // The section count comes from code 21 and each section's node count from code
                    // 21 plus the section number, so z advances through the flat arrays in the
                    // same section-then-node order the reader used. For sections of 2 and 3 nodes,
                    // slots 0 and 1 set section 1 nodes 1 and 2, and slots 2 to 4 set section 2
                    // nodes 1 to 3.
                    case ObjectType.Pline:
                    case ObjectType.Region:
                        int nSections = Convert.ToInt32(_connection.EvalRaw(
                                              string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 21)), CultureInfo.InvariantCulture);

                        int z = 0;
                        for (int x = 1; x <= nSections; x++)
                        {
                            int nodesInSection = Convert.ToInt32(_connection.EvalRaw(
                                                        string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 21 + x)), 
                                CultureInfo.InvariantCulture);

                            for (int y = 1; y <= nodesInSection; y++)
                            {
                                // Sending stops once z reaches the code 20 total, once the
                                // caller's x array runs out, or after a DoRaw that returns false.
                                // The loops still run to their end but send nothing more, so a
                                // short array updates only the leading nodes and the method still
                                // returns true.
                                if (z < nNoOfPoints)
                                {
                                    if (bResult && z < xArray.Length)
                                    {
                                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Node Set Position {1}, {2} ({3}, {4})", _objectName, x, y, xArray[z], yArray[z]);
                                        bResult = _connection.DoRaw(cmd);
                                        z++;
                                    }
                                }
                            }
                        }
                        break;
                    // Slot 0 sets geography items 1 and 2.
                    case ObjectType.Point:
                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 1, xArray[0]);
                        bResult = _connection.DoRaw(cmd);

                        cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Geography {1}, {2}", _objectName, 2, yArray[0]);
                        bResult = _connection.DoRaw(cmd);
                        break;
                    // The node count is taken from code 20, and each point is set as node x of
                    // section 1, with the same early stop after a failed command or at the end of
                    // the caller's x array.
                    case ObjectType.MultiPoint:
                        int nPoints = Convert.ToInt32(_connection.EvalRaw(
                                              string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 20)), CultureInfo.InvariantCulture);
                        for (int x = 1; x <= nPoints; x++)
                        {
                            if (bResult && x - 1 < xArray.Length)
                            {
                                cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Node Set Position {1}, {2} ({3}, {4})", _objectName, 1, x, xArray[x - 1], yArray[x - 1]);
                                bResult = _connection.DoRaw(cmd);
                            }
                        }
                        break;
                    default:
                        bResult = false;
                        break;
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Gets the number of points that the object has.
        /// </summary>
        private int GetObjectPointsCount(ObjectType nObjType)
        {
            // Rectangle-like types and Line get fixed counts matching the slots the point methods
            // use, and Point gets 1. Only Pline, Region and MultiPoint ask the host, through
            // ObjectInfo code 20. Any other type, Invalid included, yields 0, which makes both
            // point methods report failure.
            int nNoOfPoints = 0;

            switch (nObjType)
            {
                case ObjectType.Rectangle:
                case ObjectType.RoundedRectangle:
                case ObjectType.Ellipse:
                case ObjectType.Arc:
                case ObjectType.Text:
                case ObjectType.Frame:
                    nNoOfPoints = 5;
                    break;
                case ObjectType.Line:
                    nNoOfPoints = 2;
                    break;
                case ObjectType.Pline:
                case ObjectType.Region:
                case ObjectType.MultiPoint:
                    string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 20);
                    nNoOfPoints = Convert.ToInt32(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);
                    break;
                case ObjectType.Point:
                    nNoOfPoints = 1;
                    break;
            }
            return nNoOfPoints;
        }

        /// <summary>
        /// Returns the no. of sections that the object has.
        /// </summary>
        public int GetObjectSectionsCount(ObjectType objectType)
        {
            // Single-shape types and MultiPoint count as one section without a round trip; Pline
            // and Region ask ObjectInfo code 21, and any other type returns 0. The type is a
            // parameter, so the code 21 query is sent whenever the caller passes Pline or Region,
            // whatever the variable actually holds.
            switch (objectType)
            {
                case ObjectType.Rectangle:
                case ObjectType.RoundedRectangle:
                case ObjectType.Point:
                case ObjectType.Ellipse:
                case ObjectType.Line:
                case ObjectType.Text:
                case ObjectType.Arc:
                case ObjectType.Frame:
                case ObjectType.MultiPoint:
                    return 1;
                case ObjectType.Pline:
                case ObjectType.Region:
                    string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 21);
                    return Convert.ToInt32(_connection.EvalRaw(cmd), CultureInfo.InvariantCulture);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Puts a new arc into this variable from two corner points and the start and end angles,
        /// all written with the invariant culture, so 12.5 is sent as "12.5" whatever the thread
        /// culture. A null pen leaves the pen clause off; otherwise " Pen Make" is followed
        /// directly by pen.ToString().
        /// </summary>
        public bool CreateArc(double x1, double y1, double x2, double y2, double startAngle, double endAngle, MIPen pen)
        {
            string cmd = string.Format(CultureInfo.InvariantCulture, "Create Arc Into Variable {0} ({1}, {2}) ({3}, {4}) {5} {6}",
                _objectName, x1, y1, x2, y2, startAngle, endAngle);
            
            if (pen != null)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString()); 
            }
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Create a point
        /// </summary>
        public bool CreatePoint(double x, double y)
        {
            // Delegates with a null symbol, so no symbol clause is appended.
            return CreatePoint(x, y, null);
        }

        /// <summary>
        /// Create a point
        /// </summary>
        public bool CreatePoint(double x, double y, MISymbol symbol)
        {
            // Unlike the pen, brush and font clauses, the symbol's ToString text follows a single
            // space with no "Make" prefix, so it has to carry its own keyword.
            string cmd = string.Format(CultureInfo.InvariantCulture, "Create Point Into Variable {0} ({1}, {2})", _objectName, x, y);
            
            if (symbol != null)
            {
                cmd = cmd + " " + symbol.ToString();
            }
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Embedded double quotes are doubled before the text is put between quotes, so He said
        /// "hi" is sent as "He said ""hi""". A null text stays null, and string.Format writes it as
        /// an empty string. center adds " Justify Center" after any font clause.
        /// </summary>
        public bool CreateText(double x1, double y1, double x2, double y2, string text, MIFont font, bool center)
        {
            string escapedText = text == null ? null : text.Replace("\"", "\"\"");
            string cmd = string.Format(CultureInfo.InvariantCulture, "Create Text Into Variable {0} \"{5}\" ({1}, {2}) ({3}, {4})",
                _objectName, x1, y1, x2, y2, escapedText);

            if (font != null)
            {
                cmd = cmd + " Font Make" + font.ToString(); 
            }

            if (center)
            {
                cmd += " Justify Center";
            }
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Uses the two bounding points, then the optional pen clause, then the optional brush
        /// clause, the same layout CreateRect builds.
        /// </summary>
        public bool CreateEllipse(double x1, double y1, double x2, double y2, MIPen pen, MIBrush brush)
        {
            string cmd = string.Format(CultureInfo.InvariantCulture, "Create Ellipse Into Variable {0} ({1}, {2}) ({3}, {4})", _objectName, x1, y1, x2, y2);
            
            if (pen != null)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString());
            }

            if (brush != null)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Brush Make{0}", brush.ToString());
            }

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Builds one command from the two corner points and appends the pen and brush clauses
        /// independently, each only when its argument is not null.
        /// </summary>
        public bool CreateRect(double x1, double y1, double x2, double y2, MIPen pen, MIBrush brush)
        {
            string cmd = string.Format(CultureInfo.InvariantCulture, "Create Rect Into Variable {0} ({1}, {2}) ({3}, {4})", _objectName, x1, y1, x2, y2);

            if (pen != null)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString()); 
            }

            if (brush != null)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Brush Make{0}", brush.ToString()); 
            }

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// rounding is written after the corner points as a plain invariant-culture number, before
        /// any pen or brush clause.
        /// </summary>
        public bool CreateRoundRect(double x1, double y1, double x2, double y2, double rounding, MIPen pen, MIBrush brush)
        {
            string cmd = string.Format(CultureInfo.InvariantCulture, "Create RoundRect Into Variable {0} ({1}, {2}) ({3}, {4}) {5}", _objectName, x1, y1, x2, y2, rounding);

            if (pen != null)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString()); 
            }

            if (brush != null)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Brush Make{0}", brush.ToString()); 
            }

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Sends the two endpoints in argument order, plus an optional pen clause.
        /// </summary>
        public bool CreateLine(double x1, double y1, double x2, double y2, MIPen pen)
        {
            string cmd = string.Format(CultureInfo.InvariantCulture, "Create Line Into Variable {0} ({1}, {2}) ({3}, {4})", _objectName, x1, y1, x2, y2);

            if (pen != null)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString()); 
            }

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// The point count in the command is x.Length, and one "(x, y)" pair is appended per
        /// element, so y needs at least as many elements or indexing throws. The symbol's text is
        /// appended right after the last pair, without a "Make" prefix.
        /// </summary>
        public bool CreateMultipoint(double[] x, double[] y, MISymbol symbol)
        {
            StringBuilder cmd = new StringBuilder();
            int i = x.Length;

            cmd.AppendFormat(CultureInfo.InvariantCulture, "Create Multipoint Into Variable {0} {1}", _objectName, i);
            for (int j = 0; j < i; j++)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " ({0}, {1})", x[j], y[j]);
            }

            if (symbol != null)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, symbol.ToString());
            }

            return _connection.DoRaw(cmd.ToString());
        }

        /// <summary>
        /// Builds a single-section polyline: the count is x.Length and each index j adds (x[j],
        /// y[j]), so for x = {0, 5} and y = {1, 2} the text ends with "2 (0, 1) (5, 2)" before any
        /// pen clause.
        /// </summary>
        public bool CreatePolyline(double[] x, double[] y, MIPen pen)
        {
            StringBuilder cmd = new StringBuilder();
            cmd.AppendFormat(CultureInfo.InvariantCulture, "Create Pline Into Variable {0} {1}", _objectName, x.Length);
            for (int j = 0; j < x.Length; j++)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " ({0}, {1})", x[j], y[j]);
            }

            if (pen != null)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString()); 
            }

            return _connection.DoRaw(cmd.ToString());
        }

        /// <summary>
        /// Builds a one-section region: the literal 1 before the node count takes the place of the
        /// section count that CreateMultipleSectionRegion writes for k sections.
        /// </summary>
        public bool CreateRegion(double[] x, double[] y, MIPen pen, MIBrush brush)
        {
            StringBuilder cmd = new StringBuilder();
            cmd.AppendFormat(CultureInfo.InvariantCulture, "Create Region Into Variable {0} 1 {1}", _objectName, x.Length);
            for (int j = 0; j < x.Length; j++)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " ({0}, {1})", x[j], y[j]);
            }

            if (pen != null)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString()); 
            }

            if (brush != null)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " Brush Make{0}", brush.ToString()); 
            }

            return _connection.DoRaw(cmd.ToString());
        }

        /// <summary>
        /// pointsInSection gives each section's node count, and j walks x and y across all
        /// sections, so both arrays need at least as many elements as the counts add up to. For
        /// pointsInSection = {2, 1}, the text after "Multiple 2" is "2 (x0, y0) (x1, y1) 1 (x2,
        /// y2)", followed by an optional pen clause.
        /// </summary>
        public bool CreateMultipleSectionPolyline(double[] x, double[] y, int[] pointsInSection, MIPen pen)
        {
            int j = 0;
            StringBuilder cmd = new StringBuilder();
            int k = pointsInSection.Length;

            cmd.AppendFormat(CultureInfo.InvariantCulture, "Create Pline Into Variable {0} Multiple {1} ", _objectName, k);

            for (int x2 = 0; x2 < k; x2++)
            {
                int i1 = pointsInSection[x2];
                cmd.AppendFormat(CultureInfo.InvariantCulture, " {0}", i1);

                for (int j2 = 0; j2 < i1; j2++)
                {
                    // j is never reset per section; it is the running index into the flat
                    // coordinate arrays.
                    cmd.AppendFormat(CultureInfo.InvariantCulture, " ({0}, {1})", x[j], y[j]);
                    j++;
                }
            }

            if (pen != null)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString());
            }
            return _connection.DoRaw(cmd.ToString());
        }

        /// <summary>
        /// Uses the same flat-array walk as CreateMultipleSectionPolyline, but the section count
        /// follows the variable name directly with no Multiple keyword, and pen then brush clauses
        /// may follow. An empty pointsInSection sends a region with 0 sections and no coordinates.
        /// </summary>
        public bool CreateMultipleSectionRegion(double[] x, double[] y, int[] pointsInSection, MIPen pen, MIBrush brush)
        {
            int j = 0;
            StringBuilder cmd = new StringBuilder();
            int k = pointsInSection.Length;

            cmd.AppendFormat(CultureInfo.InvariantCulture, "Create Region Into Variable {0} {1}", _objectName, k);
            for (int x2 = 0; x2 < k; x2++)
            {
                int i1 = pointsInSection[x2];
                cmd.AppendFormat(CultureInfo.InvariantCulture, " {0}", i1);

                for (int j2 = 0; j2 < i1; j2++)
                {
                    cmd.AppendFormat(CultureInfo.InvariantCulture, " ({0}, {1})", x[j], y[j]);
                    j++;
                }
            }

            if (pen != null)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " Pen Make{0}", pen.ToString());
            }

            if (brush != null)
            {
                cmd.AppendFormat(CultureInfo.InvariantCulture, " Brush Make{0}", brush.ToString());
            }

            return _connection.DoRaw(cmd.ToString());
        }

        /// <summary>
        /// Retrieve the type of object.
        /// </summary>
        public ObjectType ObjectType
        {
            // Queries ObjectInfo code 1 on every read, with no caching. Any integer reply is cast
            // to ObjectType even when no named member has that value; only a reply that
            // int.TryParse rejects becomes Invalid.
            get
            {
                ObjectType nObjType;
                int currentValue;
                string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 1);
                if (int.TryParse(_connection.EvalRaw(cmd), out currentValue))
                {
                    nObjType = (ObjectType)currentValue;
                }
                else
                {
                    nObjType = ObjectType.Invalid;
                }
                return nObjType;
            }
        }

        /// <summary>
        /// This function returns the object's pen.
        /// This is only valid for certain object types.
        /// </summary>
        public MIPen ObjectPen
        {
            // The getter builds a new MIPen from the reply to ObjectInfo code 2. The setter sends
            // "Alter Object ... Info 2, Make" followed by the pen's text and discards DoRaw's
            // result, so a failed update is not reported to the caller.
            get
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 2);
                string pen = _connection.EvalRaw(cmd);
                return new MIPen(pen);
            }
            set
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Info {1}, Make{2}", _objectName, 2, value.ToString());
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// This function returns the object's Brush.
        /// This is only valid for certain object types.
        /// </summary>
        public MIBrush ObjectBrush
        {
            // Mirrors ObjectPen, using code 3 and MIBrush; the setter also discards DoRaw's
            // result.
            get
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 3);
                string brush = _connection.EvalRaw(cmd);
                return new MIBrush(brush);
            }
            set
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Info {1}, Make{2}", _objectName, 3, value.ToString());
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// This function returns the object's symbol.
        /// This is only valid for certain object types.
        /// </summary>
        public MISymbol ObjectSymbol
        {
            // Reads and writes through code 2, the same code as ObjectPen and ObjectFont, so the
            // object's type decides which wrapper fits the reply. The setter sends
            // value.ToMakeSymbolString() as it is, whereas the pen, brush and font setters add
            // "Make" themselves.
            get
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 2);
                string buffer = _connection.EvalRaw(cmd);
                return new MISymbol(buffer);
            }
            set
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Info {1}, {2}", _objectName, 2, value.ToMakeSymbolString());
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// This function returns the object's font.
        /// </summary>
        public MIFont ObjectFont
        {
            // Reads and writes through code 2 like ObjectPen, but wraps the reply in an MIFont;
            // the setter's result is discarded.
            get
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 2);
                string font = _connection.EvalRaw(cmd);
                return new MIFont(font);
            }
            set
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "Alter Object {0} Info {1}, Make{2}", _objectName, 2, value.ToString());
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// Retrieves or sets the object color if supported by the object type.
        /// </summary>
        public int ObjectColor
        {
            // Reads ObjectType once, then takes the color from the style that fits it: the symbol
            // for Point and MultiPoint, the pen for Pline, Line and Arc, and the brush foreground
            // for Rectangle, Ellipse, Region and RoundedRectangle. Other types also use the brush
            // foreground, since ObjectBrush returns a newly constructed MIBrush. Each style lookup
            // is one more round trip.
            get
            {
                int nColor = 0;
                switch (ObjectType)
                {
                    case ObjectType.Point:
                    case ObjectType.MultiPoint:
                        nColor = ObjectSymbol.Color;
                        break;
                    case ObjectType.Pline:
                    case ObjectType.Line:
                    case ObjectType.Arc:
                        nColor = ObjectPen.Color;
                        break;
                    case ObjectType.Rectangle:
                    case ObjectType.Ellipse:
                    case ObjectType.Region:
                    case ObjectType.RoundedRectangle:
                        nColor = ObjectBrush.ForeColor;
                        break;
                    default:
                        MIBrush brush = ObjectBrush;
                        if (brush != null)
                        {
                            nColor = brush.ForeColor;
                        }
                        else
                        {
                            MIPen pen = ObjectPen;
                            if (pen != null)
                            {
                                nColor = pen.Color;
                            }
                        }
                        break;
                }
                return nColor;
            }
            // Works as read-modify-write: the current style is fetched, its color is changed and
            // the whole style is written back. Rectangle and Region set both foreground and
            // background and move pattern 1 to pattern 2 before writing. Only Point, Rectangle,
            // Region, Line and Pline are handled; MultiPoint, Ellipse, Arc and every other type
            // throw GalronoInvalidOperationException, although the getter reads them.
            set
            {
                switch (ObjectType)
                {
                    case ObjectType.Point:
                        MISymbol mId = ObjectSymbol;
                        mId.Color = value;
                        ObjectSymbol = mId;
                        break;
                    case ObjectType.Rectangle:
                    case ObjectType.Region:
                        MIBrush updateBrush = ObjectBrush;
                        updateBrush.ForeColor = value;
                        updateBrush.BackColor = value;
                        if (updateBrush.Pattern == 1)
                        {
                            updateBrush.Pattern = 2;
                        }
                        ObjectBrush = updateBrush;
                        break;
                    case ObjectType.Line:
                    case ObjectType.Pline:
                        MIPen updatePen = ObjectPen;
                        updatePen.Color = value;
                        ObjectPen = updatePen;
                        break;
                    default:
                        throw new GalronoInvalidOperationException(Resource.ErrorUnsupportedObjectType);
                }
            }
        }

        /// <summary>
        /// Retrieves the text for a Text object.
        /// </summary>
        public string ObjectText
        {
            // Returns the reply to ObjectInfo code 3 unparsed. ObjectBrush reads the same code, so
            // the object's type decides which reading applies.
            get
            {
                string cmd = string.Format(CultureInfo.InvariantCulture, "ObjectInfo({0}, {1})", _objectName, 3);
                return _connection.EvalRaw(cmd);
            }
        }
    }
}
