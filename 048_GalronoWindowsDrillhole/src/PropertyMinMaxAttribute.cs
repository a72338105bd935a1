/*
 * Attribute holding a numeric range and a movable flag for a property, defaulting to 0 to 100 and
 * movable. TypeId is built from all three values, so instances with different values count as
 * distinct attributes, and the hash code is taken from that TypeId.
 */
using System;

namespace Galrono.Windows.Drillhole
{
    public class PropertyMinMaxAttribute : Attribute
    {
        double _min;
        double _max = 100;
        bool _moveable = true; // By default properties are movable
       
        public double Min { get { return _min; } }
        public double Max { get { return _max; } }
        public bool Moveable { get { return _moveable; } }
        public PropertyMinMaxAttribute() { }

        public PropertyMinMaxAttribute(double min, double max, bool moveable)
        {
            _min = min;
            _max = max;
            _moveable = moveable;
        }

        public override object TypeId
        {
            get
            {
                // Attributes are unique by min:max:moveable.
                return String.Format("PropertyMinMax:{0}:{1}:{2}", _min, _max, _moveable);
            }
        }

        private int _hashCode = 0;
        public override int GetHashCode()
        {
            // Zero marks "not yet computed", so a TypeId whose hash is zero is recomputed on each
            // call.
            if (_hashCode == 0)
            {
                _hashCode = TypeId.GetHashCode();
            }
            return _hashCode;
        }
    }
}
