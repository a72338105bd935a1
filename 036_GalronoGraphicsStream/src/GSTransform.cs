using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

using Galrono.Core;

namespace Galrono.GraphicsStream
{
    //--------------------------------+
    // Translation (GSTranslate class |------------------------------------------
    //--------------------------------+

    /// <summary>
    /// This graphics stream applies a translation to a data set
    /// </summary>
    public class GSTranslate : GraphicsStream
    {
        private float _dXTrans;
        private float _dYTrans;
        private float _dZTrans;

        public float X
        {
            get { return _dXTrans; }
            set { _dXTrans = value; }
        }
        public float Y
        {
            get { return _dYTrans; }
            set { _dYTrans = value; }
        }
        public float Z
        {
            get { return _dZTrans; }
            set { _dZTrans = value; }
        }

        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nextExporter"></param>
        public GSTranslate(GraphicsStream nextExporter)
            : base(nextExporter)
        {
        }

        #endregion

        #region Formatting Methods

        /// <summary>
        /// Translate a point
        /// </summary>
        /// <param name="point">Point to translate</param>
        public override bool Point(IGSPoint point, ArrayList metadata)
        {
            // Points are shifted in place, so the caller's objects hold the translated values
            // after the call. Without a next stage nothing is drawn and false is returned.
            bool rtn = false;

            // Modify the offset
            point.X += _dXTrans;
            // 2D points have no Z, so Z is ignored here; only the 3D overloads add it.
            point.Y += _dYTrans;

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Point(point, metadata);

            return rtn;
        }

        /// <summary>
        /// Translate a line
        /// </summary>
        /// <param name="point1">Line start point</param>
        /// <param name="point2">Line end point</param>
        public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
        {
            bool rtn = false;

            // Modify the offset
            point1.X += _dXTrans;
            point1.Y += _dYTrans;
            point2.X += _dXTrans;
            point2.Y += _dYTrans;

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Line(point1, point2, metadata);

            return rtn;
        }

        /// <summary>
        /// Translate a polyline
        /// </summary>
        /// <param name="points">Array of points to translate</param>
        public override bool Polyline(IGSPoint[] points, ArrayList metadata)
        {
            // An empty array is passed on unchanged. Each element is changed in place, so the
            // caller's array holds shifted points afterwards.
            bool rtn = false;

            // Translate every point
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X += _dXTrans;
                points[i].Y += _dYTrans;
            }

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Polyline(points, metadata);

            return rtn;
        }

        /// <summary>
        /// Translate a polygon
        /// </summary>
        /// <param name="points">Array of points to translate</param>
        public override bool Polygon(IGSPoint[] points, ArrayList metadata)
        {
            bool rtn = false;

            // Translate every point
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X += _dXTrans;
                points[i].Y += _dYTrans;
            }

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Polygon(points, metadata);

            return rtn;
        }

        /// <summary>
        /// Translate a 3D point
        /// </summary>
        /// <param name="point">Point to translate</param>
        public override bool Point3D(IGSPoint3D point, ArrayList metadata)
        {
            // Shifting all three axes keeps the offset between 3D points the same. For example,
            // (10, 20, 5) moved by (1, 2, 3) gives (11, 22, 8).
            bool rtn = false;

            // Modify the offset
            point.X += _dXTrans;
            point.Y += _dYTrans;
            point.Z += _dZTrans;

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Point3D(point, metadata);

            return rtn;
        }

        /// <summary>
        /// Translate a 3D line
        /// </summary>
        /// <param name="point1">Line start point</param>
        /// <param name="point2">Line end point</param>
        public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
        {
            bool rtn = false;

            point1.X += _dXTrans;
            point1.Y += _dYTrans;
            point1.Z += _dZTrans;
            point2.X += _dXTrans;
            point2.Y += _dYTrans;
            point2.Z += _dZTrans;

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Line3D(point1, point2, metadata);

            return rtn;
        }

        /// <summary>
        /// Translates a 3D polyline
        /// </summary>
        /// <param name="points">Array of points to translate</param>
        public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
        {
            bool rtn = false;

            // Translate every point
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X += _dXTrans;
                points[i].Y += _dYTrans;
                points[i].Z += _dZTrans;
            }

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Polyline3D(points, metadata);

            return rtn;
        }

        /// <summary>
        /// Translates a 3D polygon
        /// </summary>
        /// <param name="points">Array of points to translate</param>
        public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
        {
            bool rtn = false;

            // Translate every point
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X += _dXTrans;
                points[i].Y += _dYTrans;
                points[i].Z += _dZTrans;
            }

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Polygon3D(points, metadata);

            return rtn;
        }

        /// <summary>
        /// Translates text
        /// </summary>
        /// <param name="point1">Point of origin of the text</param>
        /// <param name="point2">Line of the font upwards vector </param>
        /// <param name="strText">Text string</param>
        public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
        {
            // Both points move by the same amount, so the upward vector keeps its direction and
            // length and only the text position changes.
            bool rtn = false;

            // Translate points
            point1.X += _dXTrans;
            point1.Y += _dYTrans;
            point2.X += _dXTrans;
            point2.Y += _dYTrans;

            if (_nextGS != null)
                rtn = _nextGS.Text(point1, point2, strText, metadata);

            return rtn;
        }

        /// <summary>
        /// Translates text
        /// </summary>
        /// <param name="point1">Point of origin of the text</param>
        /// <param name="point2">End of the font upwards vector </param>
        /// <param name="point3">End of the length of the string when horizontal</param>
        /// <param name="point4">Point representing the width when the string is horizontal</param>
        /// <param name="strText">Text string</param>
        public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, string strText, ArrayList metadata)
        {
            // All four corners move together, so the text box keeps its size and rotation.
            bool rtn = false;

            // Translate points
            point1.X += _dXTrans;
            point1.Y += _dYTrans;
            point2.X += _dXTrans;
            point2.Y += _dYTrans;
            point3.X += _dXTrans;
            point3.Y += _dYTrans;
            point4.X += _dXTrans;
            point4.Y += _dYTrans;

            if (_nextGS != null)
                rtn = _nextGS.Text(point1, point2, point3, point4, strText, metadata);

            return rtn;
        }

        /// <summary>
        /// Translate 3D text
        /// </summary>
        /// <param name="point1">Point of origin of the text</param>
        /// <param name="point2">End of the line of the font upwards vector </param>
        /// <param name="strText">Text string</param>
        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
        {
            bool rtn = false;

            // Translate points
            point1.X += _dXTrans;
            point1.Y += _dYTrans;
            point1.Z += _dZTrans;
            point2.X += _dXTrans;
            point2.Y += _dYTrans;
            point2.Z += _dZTrans;

            if (_nextGS != null)
                rtn = _nextGS.Text3D(point1, point2, strText, metadata);

            return rtn;
        }

        /// <summary>
        /// Translate 3D text
        /// </summary>
        /// <param name="point1">Point of origin of the text</param>
        /// <param name="point2">Line of the font upwards vector </param>
        /// <param name="point3">End of the length of the string when horizontal</param>
        /// <param name="point4">Point representing the width when the string is horizontal</param>
        /// <param name="strText">Text string</param>
        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4, string strText, ArrayList metadata)
        {
            bool rtn = false;

            // Translate points
            point1.X += _dXTrans;
            point1.Y += _dYTrans;
            point1.Z += _dZTrans;
            point2.X += _dXTrans;
            point2.Y += _dYTrans;
            point2.Z += _dZTrans;
            point3.X += _dXTrans;
            point3.Y += _dYTrans;
            point3.Z += _dZTrans;
            point4.X += _dXTrans;
            point4.Y += _dYTrans;
            point4.Z += _dZTrans;

            if (_nextGS != null)
                rtn = _nextGS.Text3D(point1, point2, point3, point4, strText, metadata);

            return rtn;
        }

        /// <summary>
        /// Translate graphic image
        /// </summary>
        /// <param name="point1">Point of origin of the first point</param>
        /// <param name="point2">Point of origin of the second point</param>
        /// <param name="point3">Point of origin of the third point</param>
        /// <param name="point4">Point of origin of the fourth point</param>
        /// <param name="bitmap">The graphic image</param>
        public override bool Image(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, Bitmap bitmap, ArrayList metadata)
        {
            // All four corners move together, so the bitmap is placed in a new spot without being
            // stretched. The bitmap itself is passed on untouched.
            bool rtn = false;

            // Translate points
            point1.X += _dXTrans;
            point1.Y += _dYTrans;
            point2.X += _dXTrans;
            point2.Y += _dYTrans;
            point3.X += _dXTrans;
            point3.Y += _dYTrans;
            point4.X += _dXTrans;
            point4.Y += _dYTrans;

            if (_nextGS != null)
                rtn = _nextGS.Image(point1, point2, point3, point4, bitmap, metadata);

            return rtn;
        }
        #endregion

    }

    //----------------------------------------------------+
    // Vertical exaggeration (GSVerticalExaggeration class|----------------------
    //----------------------------------------------------+

    /// <summary>
    /// This graphics stream applies a vertical exaggeration to a data set
    /// </summary>
    public class GSVerticalExaggeration : GraphicsStream
    {
        #region Private member variables

        // This determins the apparent angle that the viewer is looking at in the z-dimension.
        // Higher numbers means a greater amplification is applied to the z coordinates
        double _verticalExaggeration = 1.0;

        // The default where exaggeration originates
        double _verticalExaggerationOrigin = 0.0;

        // Whether to exaggerate the x direction
        bool _exaggerateX = false;

        // Whether to exaggerate the y direction
        bool _exaggerateY = true;

        // Whether to exaggerate the z direction
        bool _exaggerateZ = false;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets/sets the vertical exaggeration applied to this data set.
        /// </summary>
        public double VerticalExaggeration
        {
            get { return _verticalExaggeration; }
            set { _verticalExaggeration = value; }
        }

        /// <summary>
        /// Gets/sets the origin about where the vertical exaggeration will be applied.
        /// </summary>
        public double VerticalExaggerationOrigin
        {
            get { return _verticalExaggerationOrigin; }
            set { _verticalExaggerationOrigin = value; }
        }

        /// <summary>
        /// Gets/sets whether x values should be exaggerated
        /// </summary>
        public bool ExaggerateX
        {
            get { return _exaggerateX; }
            set { _exaggerateX = value; }
        }

        /// <summary>
        /// Gets/sets whether y values should be exaggerated
        /// </summary>
        public bool ExaggerateY
        {
            get { return _exaggerateY; }
            set { _exaggerateY = value; }
        }

        /// <summary>
        /// Gets/sets whether z values should be exaggerated
        /// </summary>
        public bool ExaggerateZ
        {
            get { return _exaggerateZ; }
            set { _exaggerateZ = value; }
        }

        #endregion

        public GSVerticalExaggeration(GraphicsStream nextExporter)
            : base(nextExporter)
        {
        }

        #region Private methods

        /// <summary>
        /// Scales a value about the origin, so a value at the origin stays where it is. For
        /// example, with origin 100 and factor 2, 150 becomes (150 - 100) * 2 + 100 = 250, and 80
        /// becomes 60. A factor of 1 leaves every value unchanged. A factor of 0 moves every value
        /// onto the origin.
        /// </summary>
        private double VerticallyExaggerate(double value)
        {
            // Don't bother if this dimension's value is NaN (null)
            if (Double.IsNaN(value))
                return Double.NaN;

            // Apply scaling, correcting for translation of origin
            return ((value - _verticalExaggerationOrigin) * _verticalExaggeration) + _verticalExaggerationOrigin;
        }

        #endregion

        #region Formatting Methods

        /// <summary>
        /// Each axis is scaled only when its flag is set. By default only Y is set, so in a 3D
        /// point X and Z pass through unchanged.
        /// </summary>
        private void VerticallyExaggerate(ref IGSPoint3D point)
        {
            if (_exaggerateX)
                point.X = VerticallyExaggerate(point.X);

            if (_exaggerateY)
                point.Y = VerticallyExaggerate(point.Y);

            if (_exaggerateZ)
                point.Z = VerticallyExaggerate(point.Z);
        }

        /// <summary>
        /// 2D points have no Z, so ExaggerateZ has no effect on them.
        /// </summary>
        private void VerticallyExaggerate(ref IGSPoint point)
        {
            if (_exaggerateX)
                point.X = VerticallyExaggerate(point.X);

            if (_exaggerateY)
                point.Y = VerticallyExaggerate(point.Y);
        }

        /// <summary>
        /// Apply vertical exaggeration along the 2D graphics stream
        /// </summary>
        /// <param name="point"></param>
        public override bool Point(IGSPoint point, ArrayList metadata)
        {
            bool rtn = false;
            // The point is changed in place before it is forwarded, so every later stage sees the
            // exaggerated coordinates.
            VerticallyExaggerate(ref point);

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Point(point, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 2D graphics stream
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
        {
            bool rtn = false;
            VerticallyExaggerate(ref point1);
            VerticallyExaggerate(ref point2);

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Line(point1, point2, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 2D graphics stream
        /// </summary>
        /// <param name="points"></param>
        public override bool Polyline(IGSPoint[] points, ArrayList metadata)
        {
            bool rtn = false;

            // Each array element is updated in place, so the caller's array is changed. An empty
            // array is forwarded as it is.
            for (int i = 0; i < points.Length; i++)
                VerticallyExaggerate(ref points[i]);

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Polyline(points, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 2D graphics stream
        /// </summary>
        /// <param name="points"></param>
        public override bool Polygon(IGSPoint[] points, ArrayList metadata)
        {
            bool rtn = false;

            for (int i = 0; i < points.Length; i++)
                VerticallyExaggerate(ref points[i]);

            // Call the next exporter
            if (_nextGS != null)
                rtn = _nextGS.Polygon(points, metadata);

            return rtn;
        }
        
        /// <summary>
        /// Apply vertical exaggeration along the 3D graphics stream
        /// </summary>
        /// <param name="point"></param>
        public override bool Point3D(IGSPoint3D point, ArrayList metadata)
        {
            bool rtn = false;

            VerticallyExaggerate(ref point);

            if (_nextGS != null)
                rtn = _nextGS.Point3D(point, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 3D graphics stream
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
        {
            bool rtn = false;

            VerticallyExaggerate(ref point1);
            VerticallyExaggerate(ref point2);

            if (_nextGS != null)
                rtn = _nextGS.Line3D(point1, point2, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 3D graphics stream
        /// </summary>
        /// <param name="points"></param>
        public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
        {
            bool rtn = false;

            for (int i = 0; i < points.Length; i++)
                VerticallyExaggerate(ref points[i]);

            if (_nextGS != null)
                rtn = _nextGS.Polyline3D(points, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 3D graphics stream
        /// </summary>
        /// <param name="points"></param>
        public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
        {
            bool rtn = false;

            for (int i = 0; i < points.Length; i++)
                VerticallyExaggerate(ref points[i]);

            if (_nextGS != null)
                rtn = _nextGS.Polygon3D(points, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 2D graphics stream
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="strText"></param>
        public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
        {
            bool rtn = false;

            // Exaggerating both text points can change the angle and length of the upward vector
            // whenever the scaled axis differs between them.
            VerticallyExaggerate(ref point1);
            VerticallyExaggerate(ref point2);

            if (_nextGS != null)
                rtn = _nextGS.Text(point1, point2, strText, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 2D graphics stream
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="point4"></param>
        /// <param name="strText"></param>
        public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, string strText, ArrayList metadata)
        {
            bool rtn = false;

            VerticallyExaggerate(ref point1);
            VerticallyExaggerate(ref point2);
            VerticallyExaggerate(ref point3);
            VerticallyExaggerate(ref point4);

            if (_nextGS != null)
                rtn = _nextGS.Text(point1, point2, point3, point4, strText, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 3D graphics stream
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="strText"></param>
        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
        {
            bool rtn = false;

            VerticallyExaggerate(ref point1);
            VerticallyExaggerate(ref point2);

            if (_nextGS != null)
                rtn = _nextGS.Text3D(point1, point2, strText, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 3D graphics stream
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="point4"></param>
        /// <param name="strText"></param>
        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4, string strText, ArrayList metadata)
        {
            bool rtn = false;

            VerticallyExaggerate(ref point1);
            VerticallyExaggerate(ref point2);
            VerticallyExaggerate(ref point3);
            VerticallyExaggerate(ref point4);

            if (_nextGS != null)
                rtn = _nextGS.Text3D(point1, point2, point3, point4, strText, metadata);

            return rtn;
        }

        /// <summary>
        /// Apply vertical exaggeration along the 2D graphics stream
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="point4"></param>
        /// <param name="bitmap"></param>
        public override bool Image(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, Bitmap bitmap, ArrayList metadata)
        {
            bool rtn = false;

            // Only the corner positions are scaled. The bitmap is forwarded unchanged, so a later
            // stage has to fit it to the new corners.
            VerticallyExaggerate(ref point1);
            VerticallyExaggerate(ref point2);
            VerticallyExaggerate(ref point3);
            VerticallyExaggerate(ref point4);

            if (_nextGS != null)
                rtn = _nextGS.Image(point1, point2, point3, point4, bitmap, metadata);

            return rtn;
        }

        #endregion

    }

    #region Exporter

    //-----------------------------+
    // DXF Export (GSDxfOutput class)|------------------------------------------
    //-----------------------------+

    /// <summary>
    /// Graphics stream that writes its features to a .dxf file.
    /// </summary>
    public class GSDxfOutput : GraphicsStream
    {

        #region DLL Imports

        /// <summary>
        /// Create a handle to a .dxf file.
        /// </summary>
        /// <param name="strFilename">String|Name of the .dxf file</param>
        /// <returns>Integer|If the file cannot be created the value is 0</returns>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DXFCreate(string strFilename);

        /// <summary>
        /// Create a handle to a .dxf file.
        /// </summary>
        /// <param name="strFilename">String|Name of the .dxf file</param>
        /// <param name="xMin">MinimumX</param>
        /// <param name="yMin">MinimumY</param>
        /// <param name="zMin">MinimumZ</param>
        /// <param name="xMax">MaximumX</param>
        /// <param name="yMax">MaximumY</param>
        /// <param name="zMax">MaximumZ</param>
        /// <returns>Integer|If the file cannot be created the value is 0</returns>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DXFCreateWithBounds(string strFilename, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax);

        /// <summary>
        /// Set the color of all subsequent .dxf elements
        /// </summary>
        /// <param name="nRGB">Color|Integer color as returned by RGB(iRed, iGreen, iBlue)function</param>
        /// <returns>Integer|Returns 1 if successful and 0 otherwise</returns>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DXFColor(int nRGB);

        /// <summary>
        /// Add a point feature to the currently open .dxf file
        /// </summary>
        /// <param name="fX">Point X Coordinate</param>
        /// <param name="fY">Point Y Coordinate</param>
        /// <param name="fZ">Point Z Coordinate</param>
        /// <returns>Integer|Returns 1 if successful and 0 otherwise.</returns>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DXFPoint(double fX, double fY, double fZ);

        /// <summary>
        /// Add a line feature to the currently open .dxf file
        /// </summary>
        /// <param name="fX1">First Point X Coordinate</param>
        /// <param name="fY1">First Point Y Coordinate</param>
        /// <param name="fZ1">First Point Z Coordinate</param>
        /// <param name="fX2">Second Point X Coordinate</param>
        /// <param name="fY2">Second Point Y Coordinate</param>
        /// <param name="fZ2">Second Point Z Coordinate</param>
        /// <returns>Integer|Returns 1 if successful and 0 otherwise.</returns>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DXFLine(double fX1, double fY1, double fZ1, double fX2, double fY2, double fZ2);

        /// <summary>
        /// Add a polyline feature to the currently open .dxf file
        /// </summary>
        /// <param name="pfX">Array of Float values of X coordinates of vertices</param>
        /// <param name="pfY">Array of Float values of Y coordinate of vertices</param>
        /// <param name="pfZ">Array of Float values of Z coordinate of vertices</param>
        /// <param name="nNumPoints">Number of vertices</param>
        /// <returns>Integer|Returns 1 if successful and 0 otherwise</returns>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DXFPolyline(
            double[] pfX, double[] pfY, double[] pfZ, int nNumPoints);

        /// <summary>
        /// Add a region feature to the currently open .dxf file
        /// </summary>
        /// <param name="pfX">Array of Float values of X coordinates of vertices</param>
        /// <param name="pfY">Array of Float values of Y coordinate of vertices</param>
        /// <param name="pfZ">Array of Float values of Z coordinate of vertices</param>
        /// <param name="nNumPoints">Number of vertices</param>
        /// <returns>Integer|Returns 1 if successful and 0 otherwise</returns>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DXFRegion(
            double[] pfX, double[] pfY, double[] pfZ, int nNumPoints);

        /// <summary>
        /// Close and release a handle to a .dxf file.
        /// </summary>
        /// <returns>Integer|Returns 1 if successful and 0 otherwise.</returns>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int DXFClose();

        #endregion

        #region Member Variables

        /// <summary>
        /// Z value given to every 2D feature that is written. Nothing shown assigns it, so it keeps
        /// the default double value of 0.
        /// </summary>
        private double _defaultZ;
        public double DefaultZ
        {
            get { return _defaultZ; }
        }

        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nextExporter"></param>
        /// <param name="outputFilename">The name of the output file</param>
        public GSDxfOutput(GraphicsStream nextExporter, string outputFilename) : base(nextExporter)
        {
            // Create the DXF File
            int iDXFCAD = DXFCreate(outputFilename);

            // The native library returns 0 or less when the file cannot be created. An exception
            // is thrown here so that no stage object exists without an open file.
            if (iDXFCAD <= 0)
            {
                throw new System.Exception(string.Format("Could not create File : {0}", outputFilename));
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GSDxfOutput(GraphicsStream nextExporter, string outputFilename, double minX, double minY, double minZ, double maxX, double maxY, double maxZ) : base(nextExporter)
        {
            // Create the DXF File
            int iDXFCAD = DXFCreateWithBounds(outputFilename, minX, minY, minZ, maxX, maxY, maxZ);

            if (iDXFCAD <= 0)
            {
                throw new System.Exception(string.Format("Could not create File : {0}", outputFilename));
            }
        }

        #endregion

        /// <summary>
        /// DXF output has no attribute table, so field definitions are accepted and ignored.
        /// </summary>
        public override bool NewField(string name, System.Type type, int size)
        {

            return true;
        }
        public override bool Start()
        {
            return true;
        }

        /// <summary>
        /// This stage is the end of the chain. Its drawing methods write to the file and never
        /// forward to _nextGS.
        /// </summary>
        public override bool Finish()
        {
            // When finishing is suppressed, the file is left open and false is returned, so a
            // later Finish can still close it.
            if (_supressFinish)
                return false;

            // Close the DXF file.
            if (DXFClose() <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// The DXF colour applies to every element written after it. Each drawing method therefore
        /// sets its own colour first, so a feature never takes the colour of the one before it.
        /// </summary>
        private void SetPen()
        {
            // Valid for point and line features
            DXFColor(ColorTranslator.ToWin32(PenColor));
        }

        /// <summary>
        /// Polygons and regions use the fill colour, not the pen colour.
        /// </summary>
        private void SetBrush()
        {
            // Valid for polygon features
            DXFColor(ColorTranslator.ToWin32(FillForegroundColor));
        }

        /// <summary>
        /// Points use the symbol colour, while lines use the pen colour.
        /// </summary>
        private void SetSymbol()
        {
            // Valid for point features
            DXFColor(ColorTranslator.ToWin32(SymbolColor));
        }

        /// <summary>
        /// Font settings have no DXF call here, so this does nothing.
        /// </summary>
        private void SetFont()
        {
        }

        #region Formatting Methods

        /// <summary>
        /// Point function for DXF Export
        /// </summary>
        /// <param name="point">Point</param>
        public override bool Point(IGSPoint point, ArrayList metadata)
        {
            // Set the DXF Drawing color
            SetSymbol();

            // Call dll function to write a DXF record
            if (DXFPoint(point.X, point.Y, _defaultZ) <= 0)
                return false;

            // Returns true only when the native call reports success.
            return true;
        }

        /// <summary>
        /// Line function for DXF Export
        /// </summary>
        /// <param name="point1">Start of Line</param>
        /// <param name="point2">End of Line</param>
        public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
        {
            // Set the DXF Drawing color
            SetPen();

            // Call dll function to write a DXF record
            if (DXFLine(point1.X, point1.Y, _defaultZ, point2.X, point2.Y, _defaultZ) <= 0)
                return false;

            // A 2D line is written flat at DefaultZ at both ends.
            return true;
        }

        /// <summary>
        /// Polyline function for DXF Export
        /// </summary>
        /// <param name="points">Points of a polyline</param>
        public override bool Polyline(IGSPoint[] points, ArrayList metadata)
        {
            // Transfer the points to three arrays and add in the defaultZ
            double[] Xs = new double[points.Length];
            // The three arrays are parallel, each holding points.Length values, and the native
            // call reads that many values from each. An empty input passes a count of zero.
            double[] Ys = new double[points.Length];
            double[] Zs = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Xs[i] = points[i].X;
                Ys[i] = points[i].Y;
                Zs[i] = _defaultZ;
            }

            // The colour is set after the arrays are filled and just before the write, so no other
            // element is written in between.
            SetPen();
            if (DXFPolyline(Xs, Ys, Zs, points.Length) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Polygon function for DXF Export
        /// </summary>
        /// <param name="points">Points of a polygon</param>
        public override bool Polygon(IGSPoint[] points, ArrayList metadata)
        {
            // Transfer the points to three arrays and add in the defaultZ
            double[] Xs = new double[points.Length];
            double[] Ys = new double[points.Length];
            double[] Zs = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Xs[i] = points[i].X;
                Ys[i] = points[i].Y;
                Zs[i] = _defaultZ;
            }

            SetBrush();
            // A closed shape is written as a region using the fill colour.
            if (DXFRegion(Xs, Ys, Zs, points.Length) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// 3D Point function for DXF Export
        /// </summary>
        /// <param name="point">Point</param>
        public override bool Point3D(IGSPoint3D point, ArrayList metadata)
        {
            // Set the DXF Drawing color
            SetSymbol();

            // Call dll function to write a DXF record
            if (DXFPoint(point.X, point.Y, point.Z) <= 0)
                return false;

            // 3D points keep their own Z instead of DefaultZ.
            return true;
        }

        /// <summary>
        /// 3D Line function for DXF Export
        /// </summary>
        /// <param name="point1">Start of Line</param>
        /// <param name="point2">End of Line</param>
        public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
        {
            // Set the DXF Drawing color
            SetPen();

            // Call dll function to write a DXF record
            if (DXFLine(point1.X, point1.Y, point1.Z, point2.X, point2.Y, point2.Z) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// 3D Polyline function for DXF Export
        /// </summary>
        /// <param name="points">Points of a polyline</param>
        public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
        {
            // Transfer the points to three arrays
            double[] Xs = new double[points.Length];
            double[] Ys = new double[points.Length];
            double[] Zs = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Xs[i] = points[i].X;
                Ys[i] = points[i].Y;
                Zs[i] = points[i].Z;
            }

            SetPen();
            if (DXFPolyline(Xs, Ys, Zs, points.Length) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// 3D Polygon function for DXF Export
        /// </summary>
        /// <param name="points">Points of a region</param>
        public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
        {
            // Transfer the points to three arrays
            double[] Xs = new double[points.Length];
            double[] Ys = new double[points.Length];
            double[] Zs = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Xs[i] = points[i].X;
                Ys[i] = points[i].Y;
                Zs[i] = points[i].Z;
            }

            SetBrush();
            if (DXFRegion(Xs, Ys, Zs, points.Length) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Text function for DXF Export
        /// </summary>
        /// <param name="point1">Point of origin of the text</param>
        /// <param name="point2">Line of the font upwards vector</param>
        /// <param name="strText">Text string</param>
        public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
        {
            // Set the font
            SetFont();

            // Text is not written to the DXF file. False reports that nothing was written.
            return false;
        }

        /// <summary>
        /// Text function for DXF Export
        /// </summary>
        /// <param name="point1">Point of origin of the text</param>
        /// <param name="point2">Line of the font upwards vector</param>
        /// <param name="point3">End of the length of the string when horizontal</param>
        /// <param name="point4">Point representing the width when the string is horizontal</param>
        /// <param name="strText">Text string</param>
        public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, string strText, ArrayList metadata)
        {
            // Set the font
            SetFont();

            // As with the two-point overload, nothing is written and false is returned.
            return false;
        }

        /// <summary>
        /// Text function for DXF Export
        /// </summary>
        /// <param name="point1">Point of origin of the text</param>
        /// <param name="point2">Line of the font upwards vector</param>
        /// <param name="strText">Text string</param>
        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
        {
            // Set the font
            SetFont();

            // 3D text is not written either.
            return false;
        }

        /// <summary>
        /// Text function for DXF Export
        /// </summary>
        /// <param name="point1">Point of origin of the text</param>
        /// <param name="point2">Line of the font upwards vector</param>
        /// <param name="point3">End of the length of the string when horizontal</param>
        /// <param name="point4">Point representing the width when the string is horizontal</param>
        /// <param name="strText">Text string</param>
        public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4, string strText, ArrayList metadata)
        {
            // Set the font
            SetFont();

            // Nothing is written for this overload, and the result is always false.
            return false;
        }

        #endregion
    }
    #endregion
}
