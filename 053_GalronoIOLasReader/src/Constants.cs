/*
 * Shared literals for LAS parsing: LasReader opens a section at a line starting with SECTION, and
 * LasItem.Split cuts header lines at PERIOD, COLON and SPACE.
 */
namespace Galrono.IO.LasReader
{
    static class Constants
    {        
        public const string OPEN_BRACE_CHAR = "{";
        public const string CLOSE_BRACE_CHAR = "}";

        public const string LOG_SECTION = "Log";

        public const string SEPARATOR_CHAR = "|";
        public const string UNDERSCORE_CHAR = "_";

        public const char SPACE = ' ';
        public const char COMMENT = '#';
        public const char PERIOD = '.';
        public const char COMMA = ',';
        public const char COLON = ':';
        public const char SEMICOLON = ';';
        public const char SECTION = '~';

        /// <summary>
        /// Letter codes matched against a header line's second character, e.g. "~C" selects the
        /// curve section.
        /// </summary>
        public const char VERSION = 'V';
        public const char WELL = 'W';
        public const char PARAM = 'P';
        public const char CURVE = 'C';
        public const char OTHER = 'O';
        public const char ASCII = 'A';
    }
}
