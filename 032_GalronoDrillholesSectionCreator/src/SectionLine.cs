/*
 * Holds one section line: a polyline of points, an optional elevation and free-form string
 * attributes, with a helper that returns just its first segment.
 */
using Galrono.Core.Geometry;
using System.Collections.Generic;

namespace Galrono.Drillholes.SectionCreator
{
    public class SectionLine
    {
        /// <summary>
        /// NaN marks an unset elevation; only the Z setter and the double constructor change it.
        /// </summary>
        double _z = double.NaN;
        DPoint[] _line;
        Dictionary<string,string> _attributes = new Dictionary<string, string>();

        public double Z
        {
            get { return _z; }
            set { _z = value; }
        }
        public DPoint[] Line
        {
            get { return _line; }
            set { _line = value; }
        }

        public DPoint[] FirstLineSegment
        {
            get
            {
                // A two-point line is returned as the same array, so writes to it change Line;
                // longer lines yield a new array of the first two points, and fewer than two
                // points throws.
                if (_line.Length == 2) return _line;
                return new DPoint[] { _line[0], _line[1] };
            }
        }

        /// <summary>
        /// No setter, but callers can still add or change entries.
        /// </summary>
        public Dictionary<string, string> Attributes
        {
            get { return _attributes; }
          
        }

        public SectionLine(){}
        public SectionLine(DPoint[] line)
        {
            _line = line;
        }
        public SectionLine(double z)
        {
            _z = z;
        }


    }//eoc
}//eon
