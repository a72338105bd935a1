/*
 * Describes a cross-section or horizontal plan through drillhole data and maps its local 2D
 * coordinates back to world easting, northing and elevation. Placement lives in protected fields
 * behind virtual properties that subclasses can override. LocalToWorld reads the fields directly,
 * while GetSectionEnvelopePoints goes through the properties, so overrides change only the
 * envelope. A section is a straight line from start to end unless it is flagged as a horizontal
 * plan, where x and y pass straight through at a fixed Z. Closing lets listeners veto a close
 * through a CancelEventArgs.
 */
using System;
using Galrono.Core.Geometry;
using System.Drawing;
using System.ComponentModel;

namespace Galrono.IO.Drillholes
{
    public abstract class DrillholeSection
    {
        /// <summary>
        /// Conversion factors for OrientationDeg, which stores nothing itself and always converts
        /// to and from _orientationRad.
        /// </summary>
        private const double RAD_2_DEG = 57.29577951;
        private const double DEG_2_RAD = 0.01745329252;

        protected string _name;
        protected double _length;
        protected double _width;
        protected bool _isEnvelopeUsed;
        protected double _offset;
        protected double _endEasting;
        protected double _endNorthing;
        protected double _startEasting;
        protected double _startNorthing;
        protected double _orientationRad;
        protected double _verticalExagerationBaseZ;
        /// <summary>
        /// Defaults to 1, so on a fresh section LocalToWorld returns y unchanged as the elevation.
        /// </summary>
        protected double _verticalExageration = 1.0;
        protected double _Z;
        protected bool _isTrench;
        protected bool _isHorizontalPlan;
        protected bool _isPolylineSection;
        /// <summary>
        /// Inside this class, Point means the nested struct below, which hides
        /// System.Drawing.Point.
        /// </summary>
        protected Point[] _polylineSection;

        protected Image _previewImage;

        protected DrillholeTable _traceTable;
        protected DrillholeTable _costeanTraceTable;

        public event CancelEventHandler Closing;

        /// <summary>
        /// Raises Closing with one shared CancelEventArgs, so every handler sees the same args and
        /// cancel ends up as whatever the last handler left in Cancel. With no handlers, cancel is
        /// false.
        /// </summary>
        protected virtual void OnClosing(out bool cancel)
        {
            cancel = false;

            if (Closing != null)
            {
                CancelEventArgs e = new CancelEventArgs();
                Closing(this, e);
                cancel = e.Cancel;
            }
        }

        public enum SectionFields
        {
            EastingStart, NorthingStart, Length, Width,
            OrientationRad, Offset,VerticalExageration,
            VerticalExagerationBaseZ, Type, Name, Project,
            Z, IsPolyLine,PolylinePointCount,PolylinePointIndexXTemplate,
            PolylinePointIndexYTemplate,IsTrench,IgnorePlanEnvelope,
            IgnoreSectionEnvelope , HoleID
        };

        /// <summary>
        /// The envelope is used by default; other numeric fields start at zero, except the vertical
        /// exaggeration.
        /// </summary>
        public DrillholeSection() 
        { 
            _isEnvelopeUsed = true; 
        }

        public virtual string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        public virtual double Length
        {
            get { return _length; }
            set
            {
                _length = value;
            }
        }

        public virtual double Width
        {
            get { return _width; }
            set
            {
                _width = value;
            }
        }

        public virtual bool IsEnvelopeUsed
        {
            get
            {
                return _isEnvelopeUsed;
            }
            set
            {
                _isEnvelopeUsed = value;
            }
        }

        public virtual double Offset
        {
            get { return _offset; }
            set
            {
                _offset = value;
            }
        }

        public virtual double EndNorthing
        {
            get { return _endNorthing; }
            set
            {
                _endNorthing = value;
            }
        }



        public virtual double EndEasting
        {
            get { return _endEasting; }
            set
            {
               _endEasting = value;
            }
        }

        public virtual double StartNorthing
        {
            get { return _startNorthing; }
            set
            {
                _startNorthing = value;
            }
        }

        public virtual double StartEasting
        {
            get { return _startEasting; }
            set
            {
                _startEasting = value;
            }
        }


        public virtual double OrientationRad
        {
            get { return _orientationRad; }
            set
            {
                _orientationRad = value;
            }
        }


        /// <summary>
        /// Derived view of OrientationRad: setting 90 stores about 1.5708 radians.
        /// </summary>
        public virtual double OrientationDeg
        {
            get { return _orientationRad * RAD_2_DEG; }
            set { _orientationRad = value * DEG_2_RAD; }
        }


        public virtual double VerticalExageration
        {
            get { return _verticalExageration; }
            set
            {
                _verticalExageration = value;
            }
        }

        public virtual double VerticalExagerationBaseZ
        {
            get { return _verticalExagerationBaseZ; }
            set
            {
                _verticalExagerationBaseZ = value;
            }
        }

        public virtual double Z
        {
            get { return _Z; }
            set { _Z = value; }
        }

        public virtual bool IsTrench
        {
            get { return _isTrench; }
            set { _isTrench = value; }
        }

        public virtual bool IsHorizontalPlan
        {
            get { return _isHorizontalPlan; }
            set { _isHorizontalPlan = value; }
        }

        public virtual bool IsPolylineSection
        {
            get { return _isPolylineSection; }
            set { _isPolylineSection = value; }
        }

        public virtual Point[] PolylineSection
        {
            get { return _polylineSection; }
            set { _polylineSection = value; }
        }


        /// <summary>
        /// Fixed at false here, and the setter discards the value, so writes have no effect unless
        /// a subclass overrides it.
        /// </summary>
        public virtual bool Open
        {
            get { return false; }
            set {  }
        }

        public virtual bool HasBoundary
        {
            get { return false; }
        }

        public virtual Image PreviewImage
        {
            get { return _previewImage; }
            set { _previewImage = value; }
        }

        /// <summary>
        /// Read-only here; the backing field is protected and stays null unless a subclass assigns
        /// it.
        /// </summary>
        public virtual DrillholeTable TraceTable
        {
            get { return _traceTable; }
        }

        public virtual DrillholeTable CosteanTraceTable
        {
            get { return _costeanTraceTable; }
        }

        /// <summary>
        /// For a horizontal plan, x and y are already world coordinates and the elevation is the
        /// plan's Z. Otherwise x minus Offset is the distance along the section, and dividing it by
        /// Length gives the fraction between start and end: Offset 0, Length 100 and x 50 give the
        /// midpoint. Elevation undoes the exaggeration about the base: base 1000, exaggeration 2
        /// and y 800 give 1000 - 200/2 = 900. A zero Length or exaggeration gives infinite or NaN
        /// values rather than an exception.
        /// </summary>
        public void LocalToWorld(double x, double y, out double xLoc, out double yLoc, out double zLoc)
        {
            if (_isHorizontalPlan)
            {
                xLoc = x;
                yLoc = y;
                zLoc = _Z;
            }
            else
            {
                xLoc = _startEasting + (_endEasting - _startEasting) * (x - _offset) / _length;
                yLoc = _startNorthing + (_endNorthing - _startNorthing) * (x - _offset) / _length;

                zLoc = _verticalExagerationBaseZ - (_verticalExagerationBaseZ - y) / _verticalExageration;
            }
        }

        /// <summary>
        /// Builds a closed ring around the start–end line, offset to both sides by Width along
        /// (cos, sin) of OrientationRad, so the box is twice Width across. The fifth point repeats
        /// the first to close the ring. Example: Width 10 and OrientationRad 0 give width_x 10 and
        /// width_y 0, so the corners lie 10 east and 10 west of each end.
        /// </summary>
        public void GetSectionEnvelopePoints(out double[] dX, out double[] dY)
        {
            double dSectionHalfWidth = Width;
            double width_x = dSectionHalfWidth * Math.Cos(OrientationRad);
            double width_y = dSectionHalfWidth * Math.Sin(OrientationRad);

            dX = new double[5];
            dY = new double[5];

            dX[0] = StartEasting + width_x;
            dY[0] = StartNorthing - width_y;

            dX[1] = EndEasting + width_x;
            dY[1] = EndNorthing + -width_y;

            dX[2] = EndEasting - width_x;
            dY[2] = EndNorthing + width_y;

            dX[3] = StartEasting - width_x;
            dY[3] = StartNorthing + width_y;

            dX[4] = StartEasting + width_x;
            dY[4] = StartNorthing - width_y;
        }

        /// <summary>
        /// Returns Name, which may be null.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Minimal settable 2D point for polyline sections, usable wherever IPoint2D is expected.
        /// </summary>
        public struct Point : IPoint2D
        {
            private double _X;

            public double X
            {
                get { return _X; }
                set { _X = value; }
            }
            private double _Y;

            public double Y
            {
                get { return _Y; }
                set { _Y = value; }
            }
        }
    }
}
