/*
 * Parses a brush clause such as "Brush(2,255,0)" into a name and two or three numbers, and
 * rebuilds the clause text. The constructor only checks the piece count. The properties convert
 * stored strings to integers on read and write them back on set. ToString trims and rejoins the
 * pieces, writing -1 when the back colour is absent.
 */
using System;
using System.Globalization;

namespace Galrono.Core.MIController
{
    public class MIBrush
    {
        /// <summary>
        /// With RemoveEmptyEntries, "Brush(2, 255, 0)" splits into "Brush", "2", " 255" and " 0";
        /// the spaces remain until ToString trims them or Convert parses them.
        /// </summary>
        private static readonly char[] _delimiter = { '(', ',', ')' };
        private string[] _parts;
        public MIBrush(string brushClause)
        {
            if (String.IsNullOrEmpty(brushClause))
            {
                throw new GalronoInvalidParameterException();
            }
            brushClause = brushClause.Trim();
            _parts = brushClause.Split(_delimiter, System.StringSplitOptions.RemoveEmptyEntries);
            // Only the count is checked, so non-numeric pieces surface later when a getter
            // converts them.
            if (_parts.Length != 3 && _parts.Length != 4)
            {
                throw new GalronoInvalidParameterException();
            }
        }

        public override string ToString()
        {
            // make sure all are trimmed
            for (int count = _parts.Length, i = 0; i < count; i++)
            {
                _parts[i] = _parts[i].Trim();
            }
            if (_parts.Length == 4)
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3})", _parts[0], _parts[1], _parts[2], _parts[3]);
            }
            else
            {
                // A three-piece clause is written with an explicit -1 back colour, matching what
                // BackColor reports.
                return String.Format(CultureInfo.InvariantCulture, "{0}({1},{2},-1)", _parts[0], _parts[1], _parts[2]);
            }
        }

        public int Pattern
        {
            get { return Convert.ToInt32(_parts[1], CultureInfo.InvariantCulture); }
            set { _parts[1] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public int ForeColor
        {
            get { return Convert.ToInt32(_parts[2], CultureInfo.InvariantCulture); }
            set { _parts[2] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public int BackColor
        {
            get
            {
                if (_parts.Length == 4)
                {
                    return Convert.ToInt32(_parts[3], CultureInfo.InvariantCulture);
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                if (_parts.Length == 4)
                {
                    _parts[3] = value.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // Setting -1 leaves a three-piece clause unchanged, since ToString already
                    // writes -1; any other value grows the array to four pieces.
                    if (value != -1)
                    {
                        _parts = new string[] { _parts[0], _parts[1], _parts[2], value.ToString(CultureInfo.InvariantCulture) };
                    }
                }
            }
        }
    }
}
