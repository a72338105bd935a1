/*
 * Describes one coordinate system held as a parameter list and converts it between three text
 * forms: a CoordSys clause, a comma-separated projection-file line and the raw parameter array.
 * Every constructor fills _projectionParams and then calls ParseParams. ParseParams reads the
 * first element as the projection type and sets the non-earth, lat/long and custom-datum flags and
 * the unit. ToCoordSysString reads those flags and the unit back, so it depends on that call
 * having run. The static members map unit codes to and from unit strings, projection and datum
 * numbers to display names, and an EPSG code to a projection and datum pair read from a data file.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Galrono.Projections
{
    /// <summary>
    /// Flags and unit are computed once, by ParseParams during construction. CoordSys and
    /// ToProjectionParamsString rebuild their text from the stored array on each call.
    /// </summary>
    public class ProjectionInfo
    {

        /// <summary>
        /// Element 0 is the projection type and element 1 the datum, or the quoted unit for
        /// non-earth; later elements hold the unit, the projection parameters or the bounds. It
        /// holds boxed ints when built by the (string, int, int) constructor and strings otherwise,
        /// which matters to the string-only unit search in ParseParams.
        /// </summary>
        object[] _projectionParams;
        private string _description;
        /// <summary>
        /// Settable after construction; a new value shows in ToString and ToProjectionParamsString,
        /// while the flags and unit are unaffected.
        /// </summary>
        public string Description { get { return _description; } set { _description = value; } }

        /// <summary>
        /// Set by ParseParams from the projection type: 0 gives non-earth, 1 gives lat/long, and
        /// any other type leaves both false.
        /// </summary>
        private bool _nonEarth;
        public bool NonEarth { get { return _nonEarth; } }
        private bool _latLong;
        public bool LatLong { get { return _latLong; } }
        /// <summary>
        /// True only for a projection type other than 0 or 1 whose datum element parses to 999 or
        /// 9999; it changes where ParseParams looks for the unit and how ToCoordSysString writes
        /// element 2.
        /// </summary>
        private bool _custom;
        public bool Custom { get { return _custom; } }

        /// <summary>
        /// Meters is the result whenever ParseParams finds no unit it recognizes.
        /// </summary>
        private UnitCode _unitCode = UnitCode.Meters;
        public UnitCode UnitCode { get { return _unitCode; } }
        /// <summary>
        /// Recomputed on every read by ToCoordSysString.
        /// </summary>
        public string CoordSys { get { return ToCoordSysString(); } }

        /// <summary>
        /// -1 means no EPSG code. Only the four-argument constructor sets another value, and
        /// ToProjectionParamsString writes the code only when it differs from -1.
        /// </summary>
        private int _epsgCode = -1;
        public int EPSG { get { return _epsgCode; } }

        /// <summary>
        /// Builds a two-element list, so for a projection type of 2 or more ParseParams finds no
        /// unit at index 2 and keeps meters.
        /// </summary>
        public ProjectionInfo( string description, int type, int datum )
        {
            _description = description;

            // The values are stored boxed as int, so the custom-datum unit search in ParseParams,
            // which looks only at string elements, finds nothing and a custom datum keeps meters.
            _projectionParams = new object[2];
            _projectionParams[0] = type;
            _projectionParams[1] = datum;

            ParseParams();

        }

        /// <summary>
        /// Parses a CoordSys clause. The text is lowercased first, so keyword matching is
        /// case-insensitive and every stored parameter is lowercase.
        /// </summary>
        public ProjectionInfo( string description, string coordSys )
        {
            string coordSysLower = coordSys.ToLower();
            // Removing the keyword leaves text that starts with either the non-earth or the
            // earth-projection form.
            coordSysLower = coordSysLower.Replace( "coordsys", "" ).Trim();

            _description = description;

            // Non-earth clauses carry a quoted unit and optional bounds rather than a comma list,
            // so they are rebuilt into the six- or two-element layout that ParseParams and
            // ToCoordSysString expect, with type "0" first.
            if ( coordSysLower.Contains( "nonearth" ) )
            {
                // Example: 'nonearth units "m" bounds (0, 0) (100, 100)' splits on quotes into
                // 'nonearth units ', 'm' and ' bounds (0, 0) (100, 100)'; fewer than three pieces
                // means there is no quoted unit.
                string[] split = coordSysLower.Split( new [] { '"' } );
                if ( split.Length > 2 )
                {
                    // The quotes are put back so element 1 matches the quoted unit forms that
                    // UnitStringToUnitCode accepts.
                    string unitCode = string.Format( "\"{0}\"", split[ 1 ] );
                    // Splitting ' bounds (0, 0) (100, 100)' on commas and parentheses gives '
                    // bounds ', '0', ' 0', ' ', '100', ' 100' and an empty piece. That is seven
                    // pieces, with the x/y pairs at indexes 1, 2, 4 and 5.
                    string[] parms = split[ 2 ].Split( ',', '(', ')' );
                    if ( parms.Length == 7 )    // bounds
                    {
                        _projectionParams = new string[ 6 ];
                        _projectionParams[ 0 ] = "0";
                        _projectionParams[ 1 ] = unitCode;
                        _projectionParams[ 2 ] = parms[ 1 ];
                        _projectionParams[ 3 ] = parms[ 2 ];
                        _projectionParams[ 4 ] = parms[ 4 ];
                        _projectionParams[ 5 ] = parms[ 5 ];
                    }
                    else
                    {
                        // Any other piece count, including a clause with no bounds text, keeps
                        // only the type and unit, so ToCoordSysString writes no Bounds part.
                        _projectionParams = new string[ 2 ];
                        _projectionParams[ 0 ] = "0";
                        _projectionParams[ 1 ] = unitCode;
                    }
                }
                else
                {
                    // With no quoted unit the unit becomes unquoted "m", which
                    // UnitStringToUnitCode also maps to meters.
                    _projectionParams = new string[ 2 ];
                    _projectionParams[ 0 ] = "0";
                    _projectionParams[ 1 ] = "m";
                }
            }
            else
            {
                // Earth clauses become a plain comma list. For example, 'earth projection 8, 104,
                // "m", -90' gives '8', ' 104', ' "m"' and ' -90', with the spaces kept for the
                // Trim calls made later.
                coordSysLower = coordSysLower.Replace( "earth projection", "" ).Trim();

                _projectionParams = coordSysLower.Split( ',' );
            }

            ParseParams();

        }

        /// <summary>
        /// Keeps the caller's array itself rather than a copy. Later changes to it show in CoordSys
        /// and ToProjectionParamsString, while the flags and unit stay as ParseParams set them
        /// here.
        /// </summary>
        public ProjectionInfo(string description, string[] projectionParams)
        {
            _description = description;

            _projectionParams = projectionParams;

            ParseParams();

        }
        /// <summary>
        /// Same as the two-argument form but also records an EPSG code, which
        /// ToProjectionParamsString writes as a \p suffix inside the quoted description.
        /// </summary>
        public ProjectionInfo(string description, int epsgCode, string[] projectionParams)
        {
            _description = description;

            _epsgCode = epsgCode;
            _projectionParams = projectionParams;

            ParseParams();

        }
       

        /// <summary>
        /// Derives the flags and the unit from the stored parameters. It needs at least one
        /// element, and element 0 must convert to an int, either as a boxed int or as a numeric
        /// string with optional surrounding whitespace. Otherwise Convert throws and the
        /// constructor fails.
        /// </summary>
        void ParseParams()
        {
            switch ( Convert.ToInt32( _projectionParams[ 0 ] ) )
            {
                case 0:
                    _nonEarth = true;
                    _latLong = false;
                    break;

                case 1:
                    _nonEarth = false;
                    _latLong = true;
                    break;

                // Every type other than 0 and 1 lands here, including large values such as 2008,
                // which ProjectionTypeToString would reduce but this switch does not.
                default:
                    _nonEarth = false;
                    _latLong = false;
                    int datum;
                    // The datum is read as text so the test works for boxed ints and strings
                    // alike; a non-numeric datum leaves _custom false instead of throwing. This
                    // branch needs element 1 to exist.
                    if (int.TryParse(_projectionParams[1].ToString().Trim(), out datum))
                    {
                        // 999 and 9999 are the codes that DatumTypeToString names Custom (no
                        // rotation) and Custom.
                        if (datum == 9999 || datum == 999)
                        {
                            _custom = true;
                        }
                    }
                    break;
            }

            // Lat/long always uses degrees. Non-earth reads the unit at element 1, custom datums
            // search for a quoted element, and other earth projections read element 2 or default
            // to meters.
            if ( !_latLong )
            {
                if ( _nonEarth )
                {
                    // Element 1 holds the unit here, for example the quoted m built by the
                    // coordSys constructor.
                    _unitCode = UnitStringToUnitCode( _projectionParams[ 1 ].ToString() );
                }
                else
                {
                    if ( _custom )
                    {
                        _unitCode = UnitCode.Meters;
                        // A custom datum's list has extra values before the unit, so the unit is
                        // found by its shape: a string element that starts with a double quote
                        // after trimming. The last such element wins, and boxed ints are skipped.
                        // Each string element must be non-blank after trimming, since tst[0] is
                        // read.
                        for ( int idx = 0; idx < _projectionParams.Length; idx++ )
                        {
                            if ( _projectionParams[ idx ] is string )
                            {
                                string tst = ( ( string ) _projectionParams[ idx ] ).Trim();
                                if ( tst[ 0 ] == '\"' )
                                {
                                    _unitCode = UnitStringToUnitCode( _projectionParams[ idx ].ToString() );
                                }
                            }
                        }
                    }
                    else
                    {
                        // Example: '8, 104, "m", ...' gives element 2 ' "m"', which trims to the
                        // quoted m and maps to meters. A two-element list such as '3, 104' has no
                        // unit and gets meters.
                        _unitCode = _projectionParams.Length > 2 ? UnitStringToUnitCode( _projectionParams[ 2 ].ToString() ) : UnitCode.Meters;
                    }
                }
            }
            else
            {
                _unitCode = UnitCode.Degrees;
            }
        }

        /// <summary>
        /// Builds the CoordSys clause from the stored elements and the parsed unit, roughly the
        /// inverse of the (string, string) constructor. Non-earth lists write the unit and, for
        /// exactly six elements, the bounds. Earth lists write each element in order, separated by
        /// ', '.
        /// </summary>
        public string ToCoordSysString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat( "CoordSys ", _description );

            // ParseParams throws for an empty list, so a constructed instance starts with at least
            // one element.
            if ( _projectionParams.Length > 0 )
            {
                if ( NonEarth )
                {
                    // The unit is rewritten from UnitCode rather than copied, so it comes out in
                    // its quoted short form, and an unrecognized unit comes out as "m".
                    sb.AppendFormat( "Nonearth Units {0}", UnitCodeToUnitString( this.UnitCode, true ) );

                    if ( _projectionParams.Length == 6 )
                    {
                        // The invariant culture keeps '.' as the decimal mark, so no ',' appears
                        // inside a number to clash with the separators. Example: elements '0', '
                        // 0', '100' and ' 100' give ' Bounds (0,0) (100,100)'.
                        sb.AppendFormat( CultureInfo.InvariantCulture, " Bounds ({0},{1}) ({2},{3})",
                            Convert.ToDouble( _projectionParams[ 2 ], CultureInfo.InvariantCulture ),
                            Convert.ToDouble( _projectionParams[ 3 ], CultureInfo.InvariantCulture ),
                            Convert.ToDouble( _projectionParams[ 4 ], CultureInfo.InvariantCulture ),
                            Convert.ToDouble( _projectionParams[ 5 ], CultureInfo.InvariantCulture ) );
                    }

                }
                else
                {
                    // comma turns on after element 0, so every later element is preceded by ', '.
                    // standard turns off when element 1 is a custom datum, and that decides how
                    // element 2 is written.
                    bool comma = false;
                    bool standard = true;
                    // Example: elements '8', ' 104', ' "m"' and ' -90' give 'CoordSys Earth
                    // Projection 8, 104, "m", -90'.
                    for ( int idx = 0; idx < _projectionParams.Length; idx++ )
                    {
                        if ( comma )
                        {
                            sb.Append( ", " );
                        }

                        switch ( idx )
                        {
                            case 0:
                                sb.AppendFormat( "Earth Projection {0}", _projectionParams[ idx ].ToString().Trim() );
                                comma = true;
                                break;

                            case 1:
                                int testCustom;
                                // Same 999/9999 test as in ParseParams. Element 1 is then copied
                                // trimmed, so a non-numeric datum is still written.
                                if (int.TryParse(_projectionParams[idx].ToString().Trim(), out testCustom))
                                {
                                    if (testCustom == 9999 || testCustom == 999)
                                    {
                                        standard = false;
                                    }
                                }
                                sb.Append(_projectionParams[idx].ToString().Trim());
                                break;

                            case 2:
                                // For standard datums element 2 is the unit, so it is rewritten in
                                // its quoted short form from UnitCode. For lat/long, UnitCode is
                                // Degrees, so a third element comes out as the quoted degree
                                // string. A custom datum's element 2 is not its unit, since
                                // ParseParams searches for that, so it is copied as is.
                                if (standard)
                                {
                                    sb.Append(UnitCodeToUnitString(this.UnitCode, true));
                                }
                                else
                                {
                                    sb.Append(_projectionParams[idx].ToString().Trim());
                                }
                                break;

                            default:
                                sb.Append(_projectionParams[idx].ToString().Trim());
                                break;
                        }
                    }
                }
            }

            return sb.ToString();

        }

        /// <summary>
        /// Produces one projection-file line: the quoted description, with \p and the EPSG code
        /// inside the quotes when one is set, then each element trimmed and preceded by ', '.
        /// Example: description UTM, code 32632 and elements 8 and 104 give '"UTM\p32632", 8, 104'.
        /// ProjectionManager.LoadMatchingProjections reads this form back.
        /// </summary>
        public string ToProjectionParamsString()
        {
            StringBuilder sb = new StringBuilder();

            if ( _epsgCode != -1 )
            {
                sb.AppendFormat( "\"{0}\\p{1}\"", _description, _epsgCode );
            }
            else
            {
                sb.AppendFormat( "\"{0}\"", _description );
            }

            if ( _projectionParams.Length > 0 )
            {
                for ( int idx = 0; idx < _projectionParams.Length; idx++ )
                {
                    sb.Append( ", " );
                    sb.Append( _projectionParams[ idx ].ToString().Trim() );
                }
            }

            return sb.ToString();

        }

        /// <summary>
        /// Returns the description alone, without parameters or EPSG code.
        /// </summary>
        public override string ToString()
        {
            return _description;
        }

        #region Static Methods

        /// <summary>
        /// Casts without a range check; an int that matches no listed UnitCode member falls to the
        /// default and yields meters.
        /// </summary>
        public static string UnitCodeToUnitString( int unitCode, bool addQuotes )
        {
            UnitCode uc = ( UnitCode ) unitCode;
            return UnitCodeToUnitString( uc, addQuotes );
        }

        /// <summary>
        /// Maps a unit to its short name, e.g. Feet to ft. addQuotes wraps the name in double
        /// quotes, the form that ToCoordSysString writes. Members without a case give m.
        /// </summary>
        public static string UnitCodeToUnitString( UnitCode unitCode, bool addQuotes )
        {
            string unitString;
            switch ( unitCode )
            {
                case UnitCode.Miles:
                    unitString = "mi";
                    break;

                case UnitCode.Kilometers:
                    unitString = "km";
                    break;

                case UnitCode.Inches:
                    unitString = "in";
                    break;

                case UnitCode.Feet:
                    unitString = "ft";
                    break;

                case UnitCode.Yards:
                    unitString = "yd";
                    break;

                case UnitCode.Millimeters:
                    unitString = "mm";
                    break;

                case UnitCode.Centimeters:
                    unitString = "cm";
                    break;

                case UnitCode.Meters:
                    unitString = "m";
                    break;

                case UnitCode.SurveyFeet:
                    unitString = "survey ft";
                    break;

                case UnitCode.NauticalMiles:
                    unitString = "nmi";
                    break;

                case UnitCode.Links:
                    unitString = "li";
                    break;

                case UnitCode.Chains:
                    unitString = "ch";
                    break;

                case UnitCode.Rods:
                    unitString = "rd";
                    break;

                case UnitCode.Degrees:
                    unitString = "degree";
                    break;

                default:
                    unitString = "m";
                    break;

            }

            if ( addQuotes )
            {
                unitString = string.Format( "\"{0}\"", unitString );
            }
            return unitString;
        }

        /// <summary>
        /// Trims and lowercases the input, then accepts the quoted short form, the bare short form,
        /// singular and plural names, or a numeric code as text. For example, ' "FT" ' becomes the
        /// quoted ft and maps to Feet, and '31' maps to Chains. Anything unrecognized, including an
        /// empty string, becomes Meters, and a null argument throws at Trim.
        /// </summary>
        public static UnitCode UnitStringToUnitCode( string unitString )
        {
            UnitCode unitCode;
            switch ( unitString.Trim().ToLower() )
            {
                case "\"mi\"":
                case "mi":
                case "miles":
                case "mile":
                case "0":
                    unitCode = UnitCode.Miles;
                    break;

                case "\"km\"":
                case "km":
                case "kilometers":
                case "kilometer":
                case "1":
                    unitCode = UnitCode.Kilometers;
                    break;

                case "\"in\"":
                case "in":
                case "inches":
                case "inche":
                case "2":
                    unitCode = UnitCode.Inches;
                    break;

                case "\"ft\"":
                case "ft":
                case "feet":
                case "foot":
                case "3":
                    unitCode = UnitCode.Feet;
                    break;

                case "\"yd\"":
                case "yd":
                case "yards":
                case "yard":
                case "4":
                    unitCode = UnitCode.Yards;
                    break;

                case "\"mm\"":
                case "mm":
                case "millimeters":
                case "millimeter":
                case "5":
                    unitCode = UnitCode.Millimeters;
                    break;

                case "\"cm\"":
                case "cm":
                case "centimeters":
                case "centimeter":
                case "6":
                    unitCode = UnitCode.Centimeters;
                    break;

                case "\"m\"":
                case "m":
                case "meters":
                case "meter":
                case "7":
                    unitCode = UnitCode.Meters;
                    break;

                case "\"survey ft\"":
                case "survey ft":
                case "surveyfeet":
                case "survey feet":
                case "survey foot":
                case "8":
                    unitCode = UnitCode.SurveyFeet;
                    break;

                case "\"nmi\"":
                case "nmi":
                case "nauticalmiles":
                case "nautical miles":
                case "nautical mile":
                case "9":
                    unitCode = UnitCode.NauticalMiles;
                    break;

                case "\"li\"":
                case "li":
                case "links":
                case "link":
                case "30":
                    unitCode = UnitCode.Links;
                    break;

                case "\"ch\"":
                case "ch":
                case "chains":
                case "chain":
                case "31":
                    unitCode = UnitCode.Chains;
                    break;

                case "\"rd\"":
                case "rd":
                case "rods":
                case "rod":
                case "32":
                    unitCode = UnitCode.Rods;
                    break;

                case "degree":
                case "deg":
                case "°":
                    unitCode = UnitCode.Degrees;
                    break;

                default:
                    unitCode = UnitCode.Meters;
                    break;

            }

            return unitCode;
        }

        /// <summary>
        /// Returns a display name for a projection type number. Values from 2000 to 2999 are looked
        /// up as the value minus 2000, so 2008 gives the same name as 8. Values of 3000 and above
        /// have ' (Affine Transformation)' appended to the looked-up name. Numbers with no case,
        /// including negatives, give Unknown.
        /// </summary>
        public static string ProjectionTypeToString(int projectionType)
        {
            string projectionTypeString;
            bool affine = false;

            if ( projectionType >= 2000 && projectionType < 3000 )
            {
                projectionType -= 2000;
            }
            else if ( projectionType >= 3000 )
            {
                affine = true;
            }

            switch ( projectionType )
            {

                case 0:
                    projectionTypeString = "Non-Earth";
                    break;
                case 1:
                    projectionTypeString = "Longitude/Latitude";
                    break;
                case 2:
                    projectionTypeString = "Cylindrical Equal-Area";
                    break;
                case 3:
                    projectionTypeString = "Lambert Conformal Conic";
                    break;
                case 19:
                    projectionTypeString = "Lambert Conformal Conic (modified for Belgium 1972)";
                    break;
                case 4:
                    projectionTypeString = "Lambert Azimuthal Equal-Area (polar aspect only)";
                    break;
                case 29:
                    projectionTypeString = "Lambert Azimuthal Equal-Area";
                    break;
                case 5:
                    projectionTypeString = "Azimuthal Equidistant (polar aspect only)";
                    break;
                case 28:
                    projectionTypeString = "Azimuthal Equidistant (all origin latitudes)";
                    break;
                case 6:
                    projectionTypeString = "Equidistant Conic (Simple Conic)";
                    break;
                case 7:
                    projectionTypeString = "Hotine Oblique Mercator";
                    break;
                case 8:
                    projectionTypeString = "Transverse Mercator (Gauss-Kruger)";
                    break;
                case 21:
                    projectionTypeString = "Transverse Mercator (modified for Danish System 34 Jylland-Fyn)";
                    break;
                case 22:
                    projectionTypeString = "Transverse Mercator (modified for Danish System 34 Sjaelland)";
                    break;
                case 23:
                    projectionTypeString = "Transverse Mercator (modified for Danish System 34/45 Bornholm)";
                    break;
                case 24:
                    projectionTypeString = "Transverse Mercator (modified for Finnish KKJ)";
                    break;
                case 9:
                    projectionTypeString = "Albers Equal-Area Conic";
                    break;
                case 10:
                    projectionTypeString = "Mercator";
                    break;
                case 26:
                    projectionTypeString = "Regional Mercator";
                    break;
                case 11:
                    projectionTypeString = "Miller Cylindrical";
                    break;
                case 13:
                    projectionTypeString = "Mollweide";
                    break;
                case 12:
                    projectionTypeString = "Robinson";
                    break;
                case 16:
                    projectionTypeString = "Sinusoidal";
                    break;
                case 14:
                    projectionTypeString = "Eckert IV";
                    break;
                case 15:
                    projectionTypeString = "Eckert VI";
                    break;
                case 17:
                    projectionTypeString = "Gall";
                    break;
                case 18:
                    projectionTypeString = "New Zealand Map Grid";
                    break;
                case 20:
                    projectionTypeString = "Stereographic";
                    break;
                case 27:
                    projectionTypeString = "Polyconic";
                    break;
                case 25:
                    projectionTypeString = "Swiss Oblique Mercator";
                    break;
                case 30:
                    projectionTypeString = "Cassini-Soldner";
                    break;
                case 31:
                    projectionTypeString = "Prince Edward Island Double Stereographic";
                    break;
                default:
                    projectionTypeString = "Unknown";
                    break;
            }

            if ( affine )
            {
                projectionTypeString += " (Affine Transformation)";
            }

            return projectionTypeString;
        }

        /// <summary>
        /// Display name for a datum number; 999 and 9999 are the custom codes that ParseParams
        /// tests for. Several numbers share one name (40, 41 and 129 all give Indian), so a name
        /// cannot be turned back into a number. Unlisted numbers give Unknown.
        /// </summary>
        public static string DatumTypeToString(int datumType)
        {
            string datumTypeString;
            switch ( datumType )
            {

                case 999:
                    datumTypeString = "Custom (no rotation)";
                    break;
                case 9999:
                    datumTypeString = "Custom";
                    break;
                case 1:
                    datumTypeString = "Adindan";
                    break;
                case 2:
                    datumTypeString = "Afgooye";
                    break;
                case 3:
                    datumTypeString = "Ain el Abd 1970";
                    break;
                case 4:
                    datumTypeString = "Anna 1 Astro 1965";
                    break;
                case 5:
                    datumTypeString = "Arc 1950";
                    break;
                case 6:
                    datumTypeString = "Arc 1960";
                    break;
                case 7:
                    datumTypeString = "Ascension Island 1958";
                    break;
                case 8:
                    datumTypeString = "Astro Beacon E";
                    break;
                case 9:
                    datumTypeString = "Astro B4 Sorol Atoll";
                    break;
                case 10:
                    datumTypeString = "Astro DOS 71/4";
                    break;
                case 11:
                    datumTypeString = "Astronomic Station 1952";
                    break;
                case 12:
                    datumTypeString = "Australian Geodetic 1966 (AGD 66)";
                    break;
                case 13:
                    datumTypeString = "Australian Geodetic 1984 (AGD 84)";
                    break;
                case 14:
                    datumTypeString = "Bellevue (IGN)";
                    break;
                case 15:
                    datumTypeString = "Bermuda 1957";
                    break;
                case 16:
                    datumTypeString = "Bogota Observatory";
                    break;
                case 17:
                    datumTypeString = "Campo Inchauspe";
                    break;
                case 18:
                    datumTypeString = "Canton Astro 1966";
                    break;
                case 19:
                    datumTypeString = "Cape";
                    break;
                case 20:
                    datumTypeString = "Cape Canaveral";
                    break;
                case 21:
                    datumTypeString = "Carthage";
                    break;
                case 22:
                    datumTypeString = "Chatham 1971";
                    break;
                case 23:
                    datumTypeString = "Chua Astro";
                    break;
                case 24:
                    datumTypeString = "Corrego Alegre";
                    break;
                case 25:
                    datumTypeString = "Djakarta (Batavia)";
                    break;
                case 26:
                    datumTypeString = "DOS 1968";
                    break;
                case 27:
                    datumTypeString = "Easter Island 1967";
                    break;
                case 28:
                    datumTypeString = "European 1950 (ED 50)";
                    break;
                case 29:
                    datumTypeString = "European 1979 (ED 79)";
                    break;
                case 30:
                    datumTypeString = "Gandajika Base";
                    break;
                case 31:
                    datumTypeString = "New Zealand Geodetic Datum 1949 (NZGD 49)";
                    break;
                case 32:
                    datumTypeString = "Geodetic Reference System 1967 (GRS 67)";
                    break;
                case 33:
                    datumTypeString = "Geodetic Reference System 1980 (GRS 80)";
                    break;
                case 34:
                    datumTypeString = "Guam 1963";
                    break;
                case 35:
                    datumTypeString = "GUX 1 Astro";
                    break;
                case 36:
                    datumTypeString = "Hito XVIII 1963";
                    break;
                case 37:
                    datumTypeString = "Hjorsey 1955";
                    break;
                case 38:
                    datumTypeString = "Hong Kong 1963";
                    break;
                case 39:
                    datumTypeString = "Hu-Tzu-Shan";
                    break;
                case 40:
                    datumTypeString = "Indian";
                    break;
                case 41:
                    datumTypeString = "Indian";
                    break;
                case 129:
                    datumTypeString = "Indian";
                    break;
                case 130:
                    datumTypeString = "Indian 1954";
                    break;
                case 131:
                    datumTypeString = "Indian 1960";
                    break;
                case 132:
                    datumTypeString = "Indian 1975";
                    break;
                case 133:
                    datumTypeString = "Indonesian 1974";
                    break;
                case 42:
                    datumTypeString = "Ireland 1965";
                    break;
                case 43:
                    datumTypeString = "ISTS 073 Astro 1969";
                    break;
                case 134:
                    datumTypeString = "ISTS 061 Astro 1968";
                    break;
                case 44:
                    datumTypeString = "Johnston Island 1961";
                    break;
                case 45:
                    datumTypeString = "Kandawala";
                    break;
                case 46:
                    datumTypeString = "Kerguelen Island";
                    break;
                case 47:
                    datumTypeString = "Kertau 1948";
                    break;
                case 48:
                    datumTypeString = "L.C. 5 Astro";
                    break;
                case 135:
                    datumTypeString = "Kusaie Astro 1951";
                    break;
                case 49:
                    datumTypeString = "Liberia 1964";
                    break;
                case 50:
                    datumTypeString = "Luzon";
                    break;
                case 51:
                    datumTypeString = "Luzon";
                    break;
                case 136:
                    datumTypeString = "Leigon";
                    break;
                case 52:
                    datumTypeString = "Mahe 1971";
                    break;
                case 53:
                    datumTypeString = "Marco Astro";
                    break;
                case 54:
                    datumTypeString = "Massawa";
                    break;
                case 55:
                    datumTypeString = "Merchich";
                    break;
                case 56:
                    datumTypeString = "Midway Astro 1961";
                    break;
                case 57:
                    datumTypeString = "Minna";
                    break;
                case 137:
                    datumTypeString = "Montserrat Island Astro 1958";
                    break;
                case 138:
                    datumTypeString = "MPoraloko";
                    break;
                case 58:
                    datumTypeString = "Nahrwan";
                    break;
                case 59:
                    datumTypeString = "Nahrwan";
                    break;
                case 60:
                    datumTypeString = "Nahrwan";
                    break;
                case 61:
                    datumTypeString = "Naparima, BWI";
                    break;
                case 62:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 63:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 64:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 65:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 66:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 67:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 68:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 69:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 70:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 71:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 72:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 73:
                    datumTypeString = "North American 1927 (NAD 27)";
                    break;
                case 74:
                    datumTypeString = "North American 1983 (NAD 83)";
                    break;
                case 139:
                    datumTypeString = "North Sahara 1959";
                    break;
                case 75:
                    datumTypeString = "Observatorio 1966";
                    break;
                case 140:
                    datumTypeString = "Observatorio Meteorologico 1939";
                    break;
                case 76:
                    datumTypeString = "Old Egyptian";
                    break;
                case 77:
                    datumTypeString = "Old Hawaiian";
                    break;
                case 78:
                    datumTypeString = "Oman";
                    break;
                case 79:
                    datumTypeString = "Ordnance Survey of Great Britain 1936";
                    break;
                case 80:
                    datumTypeString = "Pico de las Nieves";
                    break;
                case 81:
                    datumTypeString = "Pitcairn Astro 1967";
                    break;
                case 141:
                    datumTypeString = "Point 58";
                    break;
                case 142:
                    datumTypeString = "Pointe Noire 1948";
                    break;
                case 143:
                    datumTypeString = "Porto Santo 1936";
                    break;
                case 82:
                    datumTypeString = "Provisional South American 1956";
                    break;
                case 83:
                    datumTypeString = "Puerto Rico";
                    break;
                case 84:
                    datumTypeString = "Qatar National";
                    break;
                case 85:
                    datumTypeString = "Qornoq";
                    break;
                case 86:
                    datumTypeString = "Reunion";
                    break;
                case 87:
                    datumTypeString = "Rome 1940";
                    break;
                case 88:
                    datumTypeString = "Santo (DOS)";
                    break;
                case 89:
                    datumTypeString = "Sao Braz";
                    break;
                case 90:
                    datumTypeString = "Sapper Hill 1943";
                    break;
                case 144:
                    datumTypeString = "Selvagem Grande 1938";
                    break;
                case 145:
                    datumTypeString = "Sierra Leone 1960";
                    break;
                case 91:
                    datumTypeString = "Schwarzeck";
                    break;
                case 92:
                    datumTypeString = "South American 1969";
                    break;
                case 93:
                    datumTypeString = "South Asia";
                    break;
                case 94:
                    datumTypeString = "Southeast Base";
                    break;
                case 95:
                    datumTypeString = "Southwest Base";
                    break;
                case 96:
                    datumTypeString = "Timbalai 1948";
                    break;
                case 97:
                    datumTypeString = "Tokyo";
                    break;
                case 98:
                    datumTypeString = "Tristan Astro 1968";
                    break;
                case 99:
                    datumTypeString = "Viti Levu 1916";
                    break;
                case 146:
                    datumTypeString = "S-JTSK";
                    break;
                case 147:
                    datumTypeString = "Tananarive Observatory 1925";
                    break;
                case 100:
                    datumTypeString = "Wake-Eniwetok 1960";
                    break;
                case 101:
                    datumTypeString = "World Geodetic System 1960 (WGS 60)";
                    break;
                case 102:
                    datumTypeString = "World Geodetic System 1966 (WGS 66)";
                    break;
                case 103:
                    datumTypeString = "World Geodetic System 1972 (WGS 72)";
                    break;
                case 104:
                    datumTypeString = "World Geodetic System 1984 (WGS 84)";
                    break;
                case 105:
                    datumTypeString = "Yacare";
                    break;
                case 106:
                    datumTypeString = "Zanderij";
                    break;
                case 107:
                    datumTypeString = "Nouvelle Triangulation Francaise (NTF) Greenwich Prime Meridian";
                    break;
                case 1000:
                    datumTypeString = "Potsdam,Rauenberg,Deutsches Hauptdreicksnetz (DHDN)";
                    break;
                case 1001:
                    datumTypeString = "Pulkovo 1942";
                    break;
                case 1002:
                    datumTypeString = "Nouvelle Triangulation Francaise (NTF) Paris Prime Meridian";
                    break;
                case 1003:
                    datumTypeString = "Switzerland (CH 1903)";
                    break;
                case 1004:
                    datumTypeString = "Hungarian Datum (HD 72)";
                    break;
                case 1005:
                    datumTypeString = "Cape, 7 parameter";
                    break;
                case 1006:
                    datumTypeString = "AGD 84, 7 parameter";
                    break;
                case 1007:
                    datumTypeString = "AGD 66, 7 parameter";
                    break;
                case 1008:
                    datumTypeString = "AGD 66, 7 parameter";
                    break;
                case 1009:
                    datumTypeString = "AGD 66, 7 parameter";
                    break;
                case 1010:
                    datumTypeString = "NZGD 49, 7 parameter";
                    break;
                case 1011:
                    datumTypeString = "Rikets Triangulering 1990 (RT 90), 7 parameter";
                    break;
                case 108:
                    datumTypeString = "European 1987 (ED 87)";
                    break;
                case 109:
                    datumTypeString = "Netherlands";
                    break;
                case 110:
                    datumTypeString = "Belgium";
                    break;
                case 111:
                    datumTypeString = "NWGL 10";
                    break;
                case 112:
                    datumTypeString = "Rikets Triangulering 1990 (RT 90)";
                    break;
                case 113:
                    datumTypeString = "Lisboa (DLx)";
                    break;
                case 114:
                    datumTypeString = "Melrica 1973 (D73)";
                    break;
                case 115:
                    datumTypeString = "EUREF 89";
                    break;
                case 116:
                    datumTypeString = "GDA 94";
                    break;
                case 117:
                    datumTypeString = "NZGD 2000";
                    break;
                case 1012:
                    datumTypeString = "Russia PZ90";
                    break;
                case 1013:
                    datumTypeString = "Russia SK95";
                    break;
                case 118:
                    datumTypeString = "American Samoa";
                    break;
                case 119:
                    datumTypeString = "Antigua Island Astro 1943";
                    break;
                case 120:
                    datumTypeString = "Ayabelle Lighthouse";
                    break;
                case 121:
                    datumTypeString = "Bukit Rimpah";
                    break;
                case 122:
                    datumTypeString = "Co-Ordinate System 1937 of Estonia";
                    break;
                case 123:
                    datumTypeString = "Dabola";
                    break;
                case 124:
                    datumTypeString = "Deception Island";
                    break;
                case 125:
                    datumTypeString = "Fort Thomas 1955";
                    break;
                case 126:
                    datumTypeString = "Graciosa Base SW 1948";
                    break;
                case 127:
                    datumTypeString = "Herat North";
                    break;
                case 128:
                    datumTypeString = "Hermannskogel";
                    break;
                case 1016:
                    datumTypeString = "KKJ";
                    break;
                case 148:
                    datumTypeString = "Voirol 1874";
                    break;
                case 149:
                    datumTypeString = "Voirol 1960";
                    break;
                case 150:
                    datumTypeString = "Hartbeesthoek 94";
                    break;
                default:
                    datumTypeString = "Unknown";
                    break;

            }
            return datumTypeString;
        }

        /// <summary>
        /// Looks up an EPSG code in a comma-separated data file kept in the same folder as the
        /// projection file named in the registry. Each line is code, projection, datum. The first
        /// line whose first field parses to the code sets both outputs and returns true. Otherwise
        /// the result is false, with both outputs empty when the file is missing.
        /// </summary>
        public static bool EPSGCodeToMapInfoProjectionAndDatum(int epsgCode, out string projection, out string datum)
        {
            // Registry.GetValue returns the default only when the value is missing; it returns
            // null when the key itself is absent, so the default is applied for that case too.
            string projectionFile = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\Common\\", "PROJ_FILE", @"c:\Program Files\Galrono\Common\Projections\file.prj") ?? @"c:\Program Files\Galrono\Common\Projections\file.prj";

            // Only the folder of the configured projection file is used; the data file name itself
            // is fixed.
            string conversionFilePath = System.IO.Path.GetDirectoryName(projectionFile);
            string conversionFile = System.IO.Path.Combine(conversionFilePath, "EPSGtoERMapper.dat");

            // The code field is parsed with the culture from MIConnection.US_CULTURE and
            // NumberStyles.Any, which also accepts surrounding whitespace, signs and group
            // separators.
            CultureInfo usCulture = MIConnection.US_CULTURE;

            NumberStyles nStyles = NumberStyles.Any;

            // Both outputs start empty, so a missing file or a file with no line for the code
            // returns them empty.
            projection = string.Empty;
            datum = string.Empty;

            if ( System.IO.File.Exists( conversionFile ) )
            {
                // Opening the file is outside the per-line try, so an open or read failure
                // propagates to the caller.
                using ( System.IO.TextReader reader = new System.IO.StreamReader( conversionFile ) )
                {
                    string line;
                    int code;
                    char[] commaSplit = new char[] { ',' };
                    string[] split;
                    // The scan stops at the first match, so only the first line for a given code
                    // is ever returned.
                    while ( ( line = reader.ReadLine() ) != null )
                    {
                        // Lines too short to index, or failing in any other way inside the try,
                        // are skipped by the empty catch and the scan continues. The returned
                        // fields are not trimmed.
                        try
                        {
                            split = line.Split(commaSplit);
                            if (int.TryParse(split[0], nStyles, usCulture, out code))
                            {
                                if (code == epsgCode)
                                {
                                    projection = split[ 1 ];
                                    datum = split[ 2 ];
                                    return true;
                                }
                            }
                        }
                        catch
                        {

                        }
                    }

                }

            }

            return false;
        }

        #endregion

    }

}
