/*
 * Writes streamed drawing primitives into a MapInfo TAB table through a MapInfoTable wrapper over
 * the MiTab library. The constructor creates the table, NewField and Start add columns, and Finish
 * closes it. Before each feature, the Set helpers copy the pen, brush, symbol or font settings
 * inherited from GraphicsStream onto the wrapper, so each feature takes the style in effect at its
 * call. 3D calls drop Z by forwarding to the 2D methods. Four-point text derives its rotation and
 * anchor from a direction vector through GetAngle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Galrono.GraphicsStream
{
    public class GSMapInfoOutput : GraphicsStream
    {
        private const double RadiansToDegrees = 180 / Math.PI;
        private const double DegreesToRadians = (float) (Math.PI / 180);

        /// <summary>
        /// Returns a new array, so callers cannot alter the registered column list.
        /// </summary>
        public string[] FieldNames
        {
            get { return _fieldNames.ToArray(); }
        }

        public Type[] FieldTypes
        {
            get { return _fieldTypes.ToArray(); }
        }

        /// <summary>
        /// Reads MiTab's last error message at the time of the call.
        /// </summary>
        public string LastError
        {
            get { return MiTab.mitab_mfal_c_getlasterrormsg(); }
        }

        /// <summary>
        /// Created by the constructor and closed only in Finish.
        /// </summary>
        private readonly MapInfoTable _miTab = new MapInfoTable();
        /// <summary>
        /// Parallel to _fieldTypes: index i in both describes the same column. Names are what
        /// NewField checks for duplicates.
        /// </summary>
        private readonly List<string> _fieldNames = new List<string>();
        private readonly List<Type> _fieldTypes = new List<Type>();

        /// <summary>
        /// Creates the table immediately in a non-earth coordinate system in centimetres, with
        /// bounds of ±10,000,000 on both axes. If creation fails, it throws with MiTab's last error
        /// text.
        /// </summary>
        public GSMapInfoOutput(GraphicsStream nextExporter, string strMapInfoTabFile)
            : base(nextExporter)
        {
            string coordSys = "CoordSys NonEarth Units \"cm\"";
            double minX = -10000000;
            double minY = -10000000;
            double maxX = 10000000;
            double maxY = 10000000;

            if (!_miTab.Create(strMapInfoTabFile, coordSys, minX, minY, maxX, maxY))
            {
                throw new Exception
                    (string.Format("Could not open File : {0}",
                                   MiTab.mitab_mfal_c_getlasterrormsg()));
            }
        }

        /// <summary>
        /// Same as the other constructor, but with a caller-supplied coordinate system clause and
        /// bounds.
        /// </summary>
        public GSMapInfoOutput(GraphicsStream nextExporter,
                               string outputFilename, string coordSys,
                               double minX, double minY,
                               double maxX, double maxY)
            : base(nextExporter)
        {
            if (!_miTab.Create(outputFilename, coordSys, minX, minY, maxX, maxY))
            {
                throw new Exception
                    (string.Format("Could not open File : {0}",
                                   MiTab.mitab_mfal_c_getlasterrormsg()));
            }
        }

        /// <summary>
        /// A name that is already registered is accepted unchanged and reported as success. A name
        /// is tracked only when the wrapper adds its column, so a failed add can be tried again.
        /// </summary>
        public override bool NewField(string name, Type type, int size)
        {
            if (_fieldNames.IndexOf(name) >= 0) return true; //already have one

            bool success = _miTab.AddField(name, type, size);
            if (success)
            {
                _fieldNames.Add(name);
                _fieldTypes.Add(type);
            }
            return success;
        }

        /// <summary>
        /// Must run after all NewField calls, because it only adds the ID column when none exist.
        /// It returns true even when that add fails.
        /// </summary>
        public override bool Start()
        {
            // add the most basic field if none exist:
            if (_fieldNames.Count == 0 && _miTab.AddField("ID", typeof (int)))
            {
                _fieldNames.Add("ID");
                _fieldTypes.Add(typeof (int));
            }
            return true;
        }

        /// <summary>
        /// When the inherited _supressFinish flag is set, the table stays open and false is
        /// returned; otherwise the table is closed.
        /// </summary>
        public override bool Finish()
        {
            if (_supressFinish) return false;

            _miTab.Close();
            return true;
        }

        /// <summary>
        /// These four helpers copy inherited style values onto the wrapper just before a feature is
        /// added: the pen for lines and region outlines, the brush for region fill, and the symbol
        /// and font for points and text.
        /// </summary>
        private void SetPen()
        {
            _miTab.PenColor = this.PenColor;
            _miTab.PenWidth = this.PenWidth;
            _miTab.PenPattern = this.PenPattern;
        }

        private void SetBrush()
        {
            _miTab.FillBackgroundColor = this.FillBackgroundColor;
            _miTab.FillForegroundColor = this.FillForegroundColor;
            _miTab.FillPattern = this.FillPattern;
        }

        private void SetSymbol()
        {
            _miTab.SymbolColor = this.SymbolColor;
            _miTab.SymbolID = this.SymbolID;
            _miTab.SymbolSize = this.SymbolSize;
        }

        private void SetFont()
        {
            _miTab.FontForegroundColor = this.FontForegroundColor;
            _miTab.FontBackgroundColor = this.FontBackgroundColor;
            _miTab.FontFamily = this.FontFamily;
            _miTab.FontPointSize = this.FontPointSize;
            _miTab.FontAngle = this.FontAngle;
        }

        #region virtual methods -- 2D

        /// <summary>
        /// With SymbolUseFont set, writes a font point styled by both the symbol and the font
        /// settings; otherwise writes a plain point with the symbol settings only.
        /// </summary>
        public override bool Point(IGSPoint point, ArrayList metadata)
        {
            double[] adfX = new double[1];
            double[] adfY = new double[1];
            adfX[0] = point.X;
            adfY[0] = point.Y;

            if (SymbolUseFont)
            {
                SetSymbol();
                SetFont();
                return _miTab.AddFeature(MiTab.FeatureType.TABFC_FontPoint, metadata, adfX, adfY);
            }
            else
            {
                SetSymbol();
                return _miTab.AddFeature(MiTab.FeatureType.TABFC_Point, metadata, adfX, adfY);
            }
        }

        public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
        {
            double[] adfX = new double[2];
            double[] adfY = new double[2];

            adfX[0] = point1.X;
            adfY[0] = point1.Y;
            adfX[1] = point2.X;
            adfY[1] = point2.Y;

            SetPen();
            return _miTab.AddFeature(MiTab.FeatureType.TABFC_Polyline, metadata, adfX, adfY);
        }

        /// <summary>
        /// Vertices are copied in order into parallel X and Y arrays, and the pen is the only style
        /// applied.
        /// </summary>
        public override bool Polyline(IGSPoint[] points, ArrayList metadata)
        {
            double[] adfX = new double[points.Length];
            double[] adfY = new double[points.Length];

            for (int i = 0; i < points.Length; i++)
            {
                adfX[i] = points[i].X;
                adfY[i] = points[i].Y;
            }

            SetPen();
            return _miTab.AddFeature(MiTab.FeatureType.TABFC_Polyline, metadata, adfX, adfY);
        }

        /// <summary>
        /// Written as a region, with the pen for the outline and the brush for the fill. Points are
        /// passed as given, and no closing vertex is appended.
        /// </summary>
        public override bool Polygon(IGSPoint[] points, ArrayList metadata)
        {
            double[] adfX = new double[points.Length];
            double[] adfY = new double[points.Length];

            for (int i = 0; i < points.Length; i++)
            {
                adfX[i] = points[i].X;
                adfY[i] = points[i].Y;
            }

            SetPen();
            SetBrush();
            return _miTab.AddFeature(MiTab.FeatureType.TABFC_Region, metadata, adfX, adfY);
        }

        #endregion

        #region virtual methods - 3D

        /// <summary>
        /// A 3D point is passed where a 2D point is expected, so Z is dropped and the feature
        /// matches its 2D counterpart; the three overloads below do the same.
        /// </summary>
        public override bool Point3D(IGSPoint3D point, ArrayList metadata)
        {
            return Point(point, metadata);
        }

        public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
        {
            return Line(point1, point2, metadata);
        }

        public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
        {
            return Polyline(points, metadata);
        }

        public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
        {
            return Polygon(points, metadata);
        }

        #endregion

        #region virtual methods - 2D Text

        /// <summary>
        /// Both points become the text feature's coordinates with the current font; no rotation is
        /// computed here.
        /// </summary>
        public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
        {
            double[] adfX = new double[2];
            double[] adfY = new double[2];

            adfX[0] = point1.X;
            adfY[0] = point1.Y;
            adfX[1] = point2.X;
            adfY[1] = point2.Y;

            SetFont();
            return _miTab.AddFeature(MiTab.FeatureType.TABFC_Text, metadata, adfX, adfY, strText);
        }

        /// <summary>
        /// When the direction vectors differ, the bearing from GetAngle becomes 90 minus that
        /// bearing in degrees, wrapped into 0..360. For example, a vector from (0,0) to (1,-1) has
        /// bearing 135°, which gives -45 and then 315. Equal direction points keep the font angle
        /// that SetFont copied.
        /// </summary>
        public override bool Text(IGSPoint achorPoint, IGSPoint achorPointCopyOffsetFlag,
                                  IGSPoint startDirectionVector, IGSPoint endDirectionVector, string strText, ArrayList metadata)
        {
            SetFont();
            double angle = GetAngle(startDirectionVector, endDirectionVector);
            if (startDirectionVector.X != endDirectionVector.X || startDirectionVector.Y != endDirectionVector.Y)
            {
                _miTab.FontAngle = (float) (90 - angle*RadiansToDegrees);
                if (_miTab.FontAngle < 0) _miTab.FontAngle += 360f;
            }


            double[] adfX = new double[2];
            double[] adfY = new double[2];
            // If the anchor and the copy-offset point differ and a direction exists, the anchor
            // moves back along the text direction by FontPointSize times a quarter of the text
            // length, then a full FontPointSize perpendicular. At angle 0 with size 10 and four
            // characters, (ax, ay) becomes (ax-10, ay-10). Otherwise it moves only perpendicular,
            // by half the size, to (ax, ay-5).
            if ((achorPoint.X != achorPointCopyOffsetFlag.X || achorPoint.Y != achorPointCopyOffsetFlag.Y) &&
                (startDirectionVector.X != endDirectionVector.X ||
                 startDirectionVector.Y != endDirectionVector.Y))
            {
                adfX[0] = achorPoint.X -
                          Math.Cos(_miTab.FontAngle*DegreesToRadians)*FontPointSize*strText.Length/4;
                adfY[0] = achorPoint.Y -
                          Math.Sin(_miTab.FontAngle*DegreesToRadians)*FontPointSize*strText.Length/4;

                adfX[0] += Math.Sin(_miTab.FontAngle*DegreesToRadians)*FontPointSize;
                adfY[0] -= Math.Cos(_miTab.FontAngle*DegreesToRadians)*FontPointSize;
            }
            else
            {
                adfX[0] = achorPoint.X + Math.Sin(_miTab.FontAngle*DegreesToRadians)*FontPointSize/2;
                adfY[0] = achorPoint.Y - Math.Cos(_miTab.FontAngle*DegreesToRadians)*FontPointSize/2;
            }

            // Both coordinates are the same point, so the text is placed at a single position.
            adfX[1] = adfX[0];
            adfY[1] = adfY[0];

            return _miTab.AddFeature(MiTab.FeatureType.TABFC_Text, metadata, adfX, adfY, strText);
        }

        #endregion

        #region virtual methods - 3D Text

        /// <summary>
        /// Forwards with Z dropped, like the 3D geometry methods.
        /// </summary>
        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
        {
            return Text(point1, point2, strText, metadata);
        }

        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4, string strText, ArrayList metadata)
        {
            return Text(point1, point2, point3, point4, strText, metadata);
        }

        /// <summary>
        /// Returns the direction from start to end in radians in [0, 2π), measured clockwise from
        /// +Y. Horizontal vectors are handled first so atan never divides by a zero Y difference,
        /// and coincident points give 0. Downward vectors add π to the arctangent, and up-left
        /// vectors add 2π: (0,0) to (-1,1) gives 2π - π/4 = 7π/4, and (0,0) to (1,0) gives π/2.
        /// </summary>
        private static double GetAngle(IGSPoint startDirectionVector, IGSPoint endDirectionVector)
        {
            double dblAngle;

            if (startDirectionVector.Y == endDirectionVector.Y)
            {
                if (endDirectionVector.X > startDirectionVector.X)
                {
                    dblAngle = Math.PI/2;
                }
                else if (endDirectionVector.X < startDirectionVector.X)
                {
                    dblAngle = 3*Math.PI/2;
                }
                else
                {
                    dblAngle = 0;
                }
            }
            else if (endDirectionVector.Y < startDirectionVector.Y)
            {
                dblAngle = Math.PI +
                           Math.Atan((endDirectionVector.X - startDirectionVector.X)/
                                     (endDirectionVector.Y - startDirectionVector.Y));
            }
            else if (endDirectionVector.X < startDirectionVector.X)
            {
                dblAngle = 2*Math.PI +
                           Math.Atan((endDirectionVector.X - startDirectionVector.X)/
                                     (endDirectionVector.Y - startDirectionVector.Y));
            }
            else
            {
                dblAngle = Math.Atan((endDirectionVector.X - startDirectionVector.X)/
                                     (endDirectionVector.Y - startDirectionVector.Y));
            }
            return dblAngle;
        }

        #endregion
    }
}
