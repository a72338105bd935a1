/*
 * Parses a pen clause into a name and three numbers so callers can read or change width, pattern
 * and color and then rebuild the clause with ToString. The clause is split on '(', ',' and ')'
 * with empty pieces dropped, so "Pen (1,2,0)" gives the parts "Pen ", "1", "2", "0". Any other
 * part count is rejected. ToString trims each part in place and produces "Pen(1,2,0)".
 */
using System;
using Galrono;
using System.Globalization;

namespace Galrono.Core.MIController
{
    public class MIPen
    {
        private static readonly char[] _delimiter = new char[] { '(', ',', ')' };
        private string[] _parts;

        public MIPen(string penClause)
        {
            if (string.IsNullOrEmpty(penClause))
            {
                throw new GalronoInvalidParameterException();
            }
            penClause = penClause.Trim();
            _parts = penClause.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);

            // Because empty pieces are removed, a missing number such as "Pen(,2,0)" also fails
            // this count.
            if (_parts.Length != 4)
            {
                throw new GalronoInvalidParameterException();
            }
        }

        public override string ToString()
        {
            for (int partCount = _parts.Length, i = 0; i < partCount; i++)
            {
                // Trimming writes back into _parts, so later calls see the trimmed text.
                _parts[i] = _parts[i].Trim();
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3})",
                                    _parts[0],
                                    _parts[1],
                                    _parts[2],
                                    _parts[3]);
        }

        public int Width
        {
            get
            {
                // Parts may still hold surrounding spaces, which Convert.ToInt32 accepts, so
                // getters work before ToString trims them.
                return Convert.ToInt32(_parts[1], CultureInfo.InvariantCulture);
            }
            set
            {
                _parts[1] = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public int Pattern
        {
            get
            {
                return Convert.ToInt32(_parts[2], CultureInfo.InvariantCulture);
            }
            set
            {
                _parts[2] = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public int Color
        {
            get
            {
                return Convert.ToInt32(_parts[3], CultureInfo.InvariantCulture);
            }
            set
            {
                _parts[3] = value.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
