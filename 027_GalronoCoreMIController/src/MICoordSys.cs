using System;
using Galrono.Core.Enum;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// Represents a Mapinfo Coord Sys string
    /// </summary>
    public class MICoordSys
    {
        private string _coordSys;

        private string _niceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="MICoordSys"/> class.
        /// </summary>
        /// <param name="coordSys">The coord SYS.</param>
        /// <param name="niceName">Name of the nice.</param>
        /// <exception cref="System.ArgumentException">Invalid or improper MapInfo coordinate system</exception>
        public MICoordSys(string coordSys, string niceName)
        {
            _niceName = niceName;
            if (!string.IsNullOrEmpty(coordSys))
            {
                // The upper-cased copy is used only for the keyword checks. The stored text keeps
                // the caller's casing.
                string upperCoordSys = coordSys.ToUpperInvariant();
                // Is this a complete coordsys? eg: "Coordsys Earth"
                if (upperCoordSys.IndexOf("COORDSYS", StringComparison.Ordinal) >= 0)
                {
                    _coordSys = coordSys;
                }
                // Is only the second half present? eg: "Earth"
                else if (upperCoordSys.IndexOf("EARTH", StringComparison.Ordinal) >= 0)
                {
                    _coordSys = "CoordSys " + coordSys;
                }
                // Assume we just have the map projection, for example "1,7"
                // This might not be a correct assumption, "Nonearth" needing texts.
                else
                {
                    // Any text with neither keyword, including non-earth text, gets the Earth
                    // Projection prefix added.
                    _coordSys = "CoordSys Earth Projection " + coordSys;
                }
            }
            else
            {
                throw new ArgumentException(Resource.ErrorInvalidCoordinateSystem, "coordSys");
            }
        }

        public string Name
        {
            get { return _niceName; }
        }

        /// <summary>
        /// Returns true if this is a LAT/LONG coordinate system
        /// </summary>
        public bool IsLatLong
        {
            get
            {
                // Matching depends on exactly one space in each gap. "Earth  Projection 1," with a
                // double space would not count as lat/long.
                return _coordSys.IndexOf("Earth Projection 1,", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        /// <summary>
        /// Returns the distance unit used by this coordinate system 
        /// </summary>
        public DistanceUnit Unit
        {
            get
            {
                // When there is no quoted unit, the result is DEGREE. For example, a clause
                // containing "m" between quotes gives that unit, and one with no quotes gives
                // DEGREE.
                DistanceUnit ans = DistanceUnit.DEGREE;
                int fromWhere = _coordSys.IndexOf('"');
                if (fromWhere >= 0)
                {
                    fromWhere += 1;
                    int toWhere = _coordSys.IndexOf('"', fromWhere);
                    if (toWhere >= 0)
                    {
                        ans = GalronoUtilities.StringToDistanceUnit(_coordSys.Substring(fromWhere, toWhere - fromWhere));
                    }
                }
                return ans;
            }
            set
            {
                // Replaces only the text between the first pair of quotes. Without a quoted unit,
                // the assignment does nothing.
                int fromWhere = _coordSys.IndexOf('"');
                if (fromWhere >= 0)
                {
                    fromWhere += 1;

                    int toWhere = _coordSys.IndexOf('"', fromWhere);
                    if (toWhere >= 0)
                    {
                        _coordSys = _coordSys.Substring(0, fromWhere) +
                            GalronoUtilities.DistanceUnitToString(value) +
                            _coordSys.Substring(toWhere, _coordSys.Length - toWhere);

                    }
                }
            }
        }

        public override string ToString()
        {
            return _coordSys;
        }
    }
}
