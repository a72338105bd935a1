/*
 * Builds query strings in which {F…} and {T…} placeholders are wrapped in configurable field and
 * table quote strings before normal composite formatting with the en-US culture. For example, with
 * FIELD_PREFIX "[" and FIELD_POSTFIX "]", "SELECT {F0}" and the argument "Name" become "SELECT
 * [{0}]" and then "SELECT [Name]".
 */
namespace Galrono.IO {

	using System;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;

	public static class Queries {

		public static string TABLE_PREFIX = "";
		public static string TABLE_POSTFIX = "";
		public static string FIELD_PREFIX = "";
		public static string FIELD_POSTFIX = "";
		public static CultureInfo US_CULTURE = new CultureInfo("en-US");

		public static string Format(string baseQuery, params object[] args) {
			string regEx = @"\{.+?}";
			RegexOptions regOpt = RegexOptions.None;

			MatchCollection matches = Regex.Matches(baseQuery, regEx, regOpt);
			if (matches.Count > 0) {
				StringBuilder sb = new StringBuilder(baseQuery);
				string replaceString;

				foreach (Match match in matches) {
					// Plain "{0}" has length 3 and is skipped, so only placeholders with a letter
					// plus at least one more character are considered.
					if (match.Value.Length > 3) {
						switch (match.Value[1]) {
							case 'F':
								// `Replace` removes every capital F in the match, not just the
								// marker, so "{F0:F2}" becomes "{0:2}".
								replaceString = string.Format("{0}{1}{2}",
																FIELD_PREFIX,
																match.Value.Replace("F", ""),
																FIELD_POSTFIX);
								// `StringBuilder.Replace` rewrites every occurrence, so a repeated
								// placeholder is wrapped once per occurrence, and its later
								// matches no longer find the original text.
								sb = sb.Replace(match.Value, replaceString);
								break;
							case 'T':
								replaceString = string.Format("{0}{1}{2}",
																TABLE_PREFIX,
																match.Value.Replace("T", ""),
																TABLE_POSTFIX);
								sb = sb.Replace(match.Value, replaceString);
								break;
						}
					}
				}
				// The argument list must cover every index left after rewriting, or
				// `string.Format` throws `FormatException`.
				return string.Format(US_CULTURE, sb.ToString(), args);
			}
			return baseQuery;
		}
	}
}
