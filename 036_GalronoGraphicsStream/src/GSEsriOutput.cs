/*
 * Writes streamed drawing primitives to ESRI shapefiles through ShapeLib, keeping one .shp/.dbf
 * pair per shape type. Point, Line, Point3D and Line3D build coordinate arrays and hand them to
 * WriteShape. WriteShape first opens the pair for that type through ShapeFileHandle if it is not
 * open yet. It then appends the geometry and fills the attribute row that carries the same record
 * number, through WriteDBF. Columns registered with NewField are copied into a DBF only when that
 * DBF is created, so they have to be declared before the first shape arrives. Finish closes every
 * open handle and empties both maps, and text calls are not written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Galrono.GraphicsStream
{
    public class GSEsriOutput : GraphicsStream
    {
        /// <summary>
        /// Base output path; the first shapefile created uses it unchanged, and every later shape
        /// type derives a suffixed name from it in GetPath.
        /// </summary>
        private string _strBaseFilename;
        /// <summary>
        /// Set once the base name has been handed out and never reset, so every later call to
        /// GetPath returns a suffixed path.
        /// </summary>
        private bool _baseNameUsed;

        /// <summary>
        /// Open shapefile handles keyed by shape type; a key is present from the first shape of
        /// that type until Finish.
        /// </summary>
        private readonly Dictionary<ShapeLib.ShapeType, IntPtr> _shpFileMap =
            new Dictionary<ShapeLib.ShapeType, IntPtr>();

        /// <summary>
        /// DBF handles paired one-to-one with _shpFileMap; both are added together in
        /// ShapeFileHandle and closed together in Finish.
        /// </summary>
        private readonly Dictionary<ShapeLib.ShapeType, IntPtr> _dbFileMap =
            new Dictionary<ShapeLib.ShapeType, IntPtr>();

        /// <summary>
        /// Column definitions in NewField order. WriteDBF puts metadata element i into column i, so
        /// this order fixes how attribute lists must be laid out.
        /// </summary>
        private List<Field> _fields = new List<Field>();

        private struct Field
        {
            public string name;
            public Type type;
            public int size;
        }

        public GSEsriOutput(GraphicsStream nextExporter, string strFile)
            : base(nextExporter)
        {
            _strBaseFilename = strFile;
        }

        /// <summary>
        /// Returns the shapefile handle for a type, creating the .shp and a .dbf of the same name
        /// (extension swapped to dbf) on first request. The new DBF gets the registered columns, or
        /// a single 10-digit integer ID column when none were registered. Fields added after this
        /// point never reach a DBF that already exists.
        /// </summary>
        private IntPtr ShapeFileHandle(ShapeLib.ShapeType shapeType)
        {
            if (!_shpFileMap.ContainsKey(shapeType))
            {
                string strFileName = GetPath(shapeType);
                _shpFileMap.Add(shapeType, ShapeLib.SHPCreate(strFileName, shapeType));
                _dbFileMap.Add(shapeType, ShapeLib.DBFCreate(Path.ChangeExtension(strFileName, "dbf")));
                if (_fields.Count == 0)
                {
                    ShapeLib.DBFAddField(_dbFileMap[shapeType], "ID", ShapeLib.DBFFieldType.FTInteger, 10, 0);
                }
                else
                {
                    int size;
                    for (int i = 0; i < _fields.Count; i++)
                    {
                        // The size is copied into a local because SystemTypeToDBFFieldType takes
                        // it by ref and may widen it; this keeps the stored definition unchanged
                        // for the next shape type's DBF.
                        size = _fields[i].size;
                        // Doubles keep 11 decimal places; every other type has none.
                        ShapeLib.DBFAddField(_dbFileMap[shapeType], _fields[i].name,
                            SystemTypeToDBFFieldType(_fields[i].type, ref size), size,
                            _fields[i].type == typeof (double) ? 11 : 0);
                    }
                }
            }

            return _shpFileMap[shapeType];
        }

        /// <summary>
        /// Maps a CLR type to a DBF column type and may adjust the width: ints narrower than 2
        /// become 10 digits, doubles narrower than 2 become 19 characters, and unrecognised types
        /// become 100-character strings.
        /// </summary>
        private static ShapeLib.DBFFieldType SystemTypeToDBFFieldType(Type type, ref int size)
        {
            ShapeLib.DBFFieldType ft = ShapeLib.DBFFieldType.FTInvalid;
            if (type == typeof (string))
            {
                ft = ShapeLib.DBFFieldType.FTString;
            }
            else if (type == typeof (double))
            {
                ft = ShapeLib.DBFFieldType.FTDouble;
                if (size < 2)
                {
                    size = 19;
                }
            }
            else if (type == typeof (int))
            {
                ft = ShapeLib.DBFFieldType.FTInteger;
                if (size < 2)
                {
                    size = 10;
                }
            }
            else if (type == typeof (bool))
            {
                ft = ShapeLib.DBFFieldType.FTLogical;
            }
            else if (type == typeof (short))
            {
                // Shorts, like bools and strings, keep the caller's size, even below 2, unlike
                // ints and doubles.
                ft = ShapeLib.DBFFieldType.FTInteger;
            }
            else
            {
                ft = ShapeLib.DBFFieldType.FTString;
                size = 100; // Arbitrary string length to use
            }

            return ft;
        }

        /// <summary>
        /// Builds the output path for a shape type. The first call returns the base filename
        /// unchanged; later calls insert a suffix before the extension, e.g. dir\map.shp with Point
        /// gives dir\map_points.shp. Types without a listed suffix, such as the PolyLineZ used by
        /// Line3D, append the enum member name directly, giving dir\mapPolyLineZ.shp.
        /// </summary>
        private string GetPath(ShapeLib.ShapeType type)
        {
            string extension;
            switch (type)
            {
                case ShapeLib.ShapeType.Point:
                    extension = "_points";
                    break;
                case ShapeLib.ShapeType.PolyLine:
                    extension = "_polylines";
                    break;
                case ShapeLib.ShapeType.Polygon:
                    extension = "_polygons";
                    break;
                case ShapeLib.ShapeType.PointZ:
                    extension = "_pointZs";
                    break;
                case ShapeLib.ShapeType.PolygonZ:
                    extension = "_polygonZs";
                    break;
                case ShapeLib.ShapeType.MultiPointZ:
                    extension = "_multiPointZs";
                    break;
                default:
                    extension = type.ToString();
                    break;
            }

            // After Finish the flag stays set, so a type reopened later also gets a suffixed name;
            // e.g. if PolyLine claimed map.shp first, it reopens as map_polylines.shp.
            if (_baseNameUsed)
            {
                return Path.Combine(
                    Path.GetDirectoryName(_strBaseFilename),
                    string.Format("{0}{1}{2}",
                                  Path.GetFileNameWithoutExtension(_strBaseFilename),
                                  extension,
                                  Path.GetExtension(_strBaseFilename)));
            }

            _baseNameUsed = true;
            return _strBaseFilename;
        }

        #region methods - implement abstract

        /// <summary>
        /// Only records the definition; the column is created later in ShapeFileHandle. Names are
        /// not checked for duplicates, and the result is always true.
        /// </summary>
        public override bool NewField(string name, System.Type type, int size)
        {
            Field field;
            field.name = name;
            field.type = type;
            field.size = size;
            _fields.Add(field);
            return true;
        }

        /// <summary>
        /// Nothing to prepare, because files open on the first shape of each type.
        /// </summary>
        public override bool Start()
        {
            return true;
        }

        /// <summary>
        /// Closes every shapefile, then every DBF. Clearing the maps makes a later shape open new
        /// files instead of reusing closed handles.
        /// </summary>
        public override bool Finish()
        {
            foreach (IntPtr handle in _shpFileMap.Values)
            {
                ShapeLib.SHPClose(handle);
            }
            _shpFileMap.Clear();

            foreach (IntPtr handle in _dbFileMap.Values)
            {
                ShapeLib.DBFClose(handle);
            }
            _dbFileMap.Clear();

            return true;
        }

        /// <summary>
        /// Z is zero-filled because SHPCreateSimpleObject receives a Z array even for a 2D
        /// PolyLine.
        /// </summary>
        public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
        {
            double[] dblX = new double[2];
            double[] dblY = new double[2];
            double[] dblZ = new double[2];
            dblX[0] = point1.X;
            dblY[0] = point1.Y;
            dblZ[0] = 0;
            dblX[1] = point2.X;
            dblY[1] = point2.Y;
            dblZ[1] = 0;
            return WriteShape(ShapeLib.ShapeType.PolyLine, 2, dblX, dblY, dblZ, metadata);
        }

        public override bool Point(IGSPoint point, ArrayList metadata)
        {
            double[] dblX = new double[1];
            double[] dblY = new double[1];
            double[] dblZ = new double[1];
            dblX[0] = point.X;
            dblY[0] = point.Y;
            dblZ[0] = 0;
            return WriteShape(ShapeLib.ShapeType.Point, 1, dblX, dblY, dblZ, metadata);
        }

        /// <summary>
        /// Goes to PolyLineZ, a separate file pair from the 2D lines written by Line.
        /// </summary>
        public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
        {
            double[] dblX = new double[2];
            double[] dblY = new double[2];
            double[] dblZ = new double[2];
            dblX[0] = point1.X;
            dblY[0] = point1.Y;
            dblZ[0] = point1.Z;
            dblX[1] = point2.X;
            dblY[1] = point2.Y;
            dblZ[1] = point2.Z;
            return WriteShape(ShapeLib.ShapeType.PolyLineZ, 2, dblX, dblY, dblZ, metadata);
        }

        /// <summary>
        /// Stored as PointZ, separate from the 2D Point file.
        /// </summary>
        public override bool Point3D(IGSPoint3D point, ArrayList metadata)
        {
            double[] dblX = new double[1];
            double[] dblY = new double[1];
            double[] dblZ = new double[1];
            dblX[0] = point.X;
            dblY[0] = point.Y;
            dblZ[0] = point.Z;
            return WriteShape(ShapeLib.ShapeType.PointZ, 1, dblX, dblY, dblZ, metadata);
        }

        /// <summary>
        /// The record index -1 makes SHPWriteObject append, and the index it returns is reused as
        /// the DBF row so geometry and attributes line up. Extents are computed before writing so
        /// the record's bounding box matches its vertices. The object is destroyed right after the
        /// write. The result reflects only the shape write, not the attribute write.
        /// </summary>
        private bool WriteShape(ShapeLib.ShapeType shpType, int numPoints,
                                double[] xArray, double[] yArray,
                                double[] zArray, ArrayList metadata)
        {
            IntPtr intHandle = ShapeFileHandle(shpType);
            IntPtr shpObj = ShapeLib.SHPCreateSimpleObject(shpType, numPoints,
                                                  xArray, yArray, zArray);
            ShapeLib.SHPComputeExtents(shpObj);
            int intWriteResult = ShapeLib.SHPWriteObject(intHandle, -1,
                                                shpObj);
            ShapeLib.SHPDestroyObject(shpObj);
            WriteDBF(shpType, metadata, intWriteResult);
            return intWriteResult >= 0 ? true : false;
        }

        /// <summary>
        /// Writes metadata element i into DBF column i of row recordNum, picking the ShapeLib
        /// writer from the element's runtime type. It returns true without writing when metadata is
        /// null or empty, or when the shape write failed (negative record). Only the last attribute
        /// write decides the result, which is true when that write returned 1.
        /// </summary>
        private bool WriteDBF(ShapeLib.ShapeType shpType, ArrayList metadata,
                              int recordNum)
        {
            if (metadata == null || metadata.Count < 1 || recordNum < 0)
            {
                return true; //nothing to write
            }
            IntPtr intrHandle;
            if (!_dbFileMap.TryGetValue(shpType, out intrHandle))
            {
                return false; //file is not created
            }
            int intWriteResult = -1;
            for (int i = 0; i < metadata.Count; i++)
            {
                //get a Type
                Type t = metadata[i].GetType();
                if (t == typeof (string))
                {
                    intWriteResult = ShapeLib.DBFWriteStringAttribute(intrHandle, recordNum,
                                                             i, (string)metadata[i]);
                }
                else if (t == typeof (int))
                {
                    intWriteResult = ShapeLib.DBFWriteIntegerAttribute(intrHandle, recordNum,
                                                              i, (int)metadata[i]);
                }
                else if (t == typeof (double))
                {
                    intWriteResult = ShapeLib.DBFWriteDoubleAttribute(intrHandle, recordNum,
                                                             i, (double)metadata[i]);
                }
                else if (t == typeof (bool))
                {
                    intWriteResult = ShapeLib.DBFWriteLogicalAttribute(intrHandle, recordNum,
                                                              i, (bool)metadata[i]);
                }
                else if (t == typeof (DBNull))
                {
                    intWriteResult = ShapeLib.DBFWriteNULLAttribute(intrHandle, recordNum, i);
                }
                else if (t == typeof (short))
                {
                    // The short is widened to int for the integer writer.
                    intWriteResult = ShapeLib.DBFWriteIntegerAttribute(intrHandle, recordNum,
                                                              i, (short)metadata[i]);
                }
                else
                {
                    // Any other boxed type stops the whole row partway, leaving earlier columns
                    // already written.
                    throw new ArgumentOutOfRangeException("metadata");
                }
            }

            return (intWriteResult == 1);
        }

        /// <summary>
        /// Text has no shapefile representation here; returning false reports the call as not
        /// written.
        /// </summary>
        public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
        {
            //ignore
            return false;
        }

        public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, string strText, ArrayList metadata)
        {
            //ignore
            return false;
        }

        /// <summary>
        /// Reads the shape count, type and bounds of an open shapefile into locals; the values are
        /// discarded and true is returned regardless.
        /// </summary>
        private bool VerifyShape(IntPtr file)
        {
            ShapeLib.ShapeType type = ShapeLib.ShapeType.NullShape;
            double[] minBounds = new double[4];
            double[] maxBounds = new double[4];
            int shpCount = 0;
            ShapeLib.SHPGetInfo(file, ref shpCount, ref type, minBounds, maxBounds);
            return true;
        }

        #endregion
    }
}
