/*
 * Expands brace-delimited tokens such as {DATE}, {COLLAR.X} or {Text} inside label text into
 * values for a control. Values are tried in this order: a process-wide table filled through
 * SetLookup and SetLookupLogo, then built-in date, time, user and collar tokens, then the COLLAR
 * table of a downhole log's LogView, and last the control's public properties read by reflection.
 * ExpandTextRecursive walks a control tree so that tokens prefixed with a child's name resolve
 * against that child. Tokens that cannot be resolved are left in the text unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Galrono.IO;
using Galrono.IO.Drillholes;

namespace Galrono.Windows.Drillhole
{
    public class TextLookup
    {
        /// <summary>
        /// Shared by every caller in the process. Keys are full tokens including the braces,
        /// because ExpandText looks up the whole regex match.
        /// </summary>
        private static Hashtable _lookup = new Hashtable();
        /// <summary>
        /// Image assigned by ExpandImage for the logo token; SetLookupLogo keeps it in step with
        /// the LOGO_FIELD entry.
        /// </summary>
        private static Image _logo = null;

        public const string DATE_FIELD = "{DATE}";
        public const string USER_FIELD = "{USER}";
        public const string TIME_FIELD = "{TIME}";

        public const string COLLARX_FIELD = "{COLLAR.X}";
        public const string COLLARY_FIELD = "{COLLAR.Y}";
        public const string COLLARZ_FIELD = "{COLLAR.Z}";
        public const string COLLARHOLEID_FIELD = "{COLLAR.HOLEID}";
        public const string COLLARLENGTH_FIELD = "{COLLAR.LENGTH}";

        public const string LOGO_FIELD = "{OPTIONS.LOGO}";

        public const string PAGENUM_FIELD = "{PageNum}";
        public const string PAGECOUNT_FIELD = "{TotalPages}";

        /// <summary>
        /// Inserts or overwrites a value. Because ExpandText checks this table first, a value
        /// stored here wins over a built-in token of the same name.
        /// </summary>
        public static void SetLookup(string field, string value)
        {
            if (_lookup.ContainsKey(field))
            {
                _lookup[field] = value;
            }
            else
            {
                _lookup.Add(field, value);
            }
        }

        /// <summary>
        /// A null image clears both the stored logo and its lookup entry. Otherwise the image's
        /// Tag, which must not be null, becomes the text substituted for the logo token.
        /// </summary>
        public static void SetLookupLogo(Image image)
        {
            if (image == null)
            {
                _logo = null;
                if (_lookup.ContainsKey(LOGO_FIELD))
                {
                    _lookup.Remove(LOGO_FIELD);
                }
            }
            else
            {
                string value = image.Tag.ToString();
                _logo = image;

                if (_lookup.ContainsKey(LOGO_FIELD))
                {
                    _lookup[LOGO_FIELD] = value;
                }
                else
                {
                    _lookup.Add(LOGO_FIELD, value);
                }

            }
            
        }

        /// <summary>
        /// Returns a snapshot of the registered tokens as strings, in the Hashtable's unordered key
        /// order.
        /// </summary>
        public static string[] LookupArray()
        {
            object[] keys = new object[_lookup.Count];
            _lookup.Keys.CopyTo(keys, 0);
            return Array.ConvertAll<object, string>(keys, Convert.ToString);
        }
        
        public static void ExpandImage(string text, PictureBox item)
        {
            // Leaves the picture alone when there is no text or it already shows the logo. Only
            // text exactly equal to the logo token assigns the image.
            if (text == null || text.Length < 1 || item.Image == _logo) return;

            if (text == LOGO_FIELD)
            {
                if (item.Image != _logo) item.Image = _logo;
                return;
            }
        }

        public static string ExpandText(string text, Control item)
        {
            // Lazy match, so each token stops at its first closing brace: "{A}{B}" yields two
            // matches, not one.
            string pattern = @"\{.+?}";
            RegexOptions options = RegexOptions.None;
            // Without a control nothing is expanded, not even the escaped newlines.
            if (item == null) return text;

            MatchCollection matches = Regex.Matches(text, pattern, options);

            if (matches.Count > 0)
            {
                StringBuilder sb = new StringBuilder(text);

                foreach (Match match in matches)
                {
                    // StringBuilder.Replace swaps every occurrence, so a token repeated in the
                    // text is fully replaced on its first match.
                    if (_lookup.ContainsKey(match.Value))
                    {
                        sb = sb.Replace(match.Value, _lookup[match.Value].ToString());
                        continue;
                    }

                    switch (match.Value)
                    {
                        case DATE_FIELD:
                            sb = sb.Replace(match.Value, DateTime.Today.ToShortDateString());
                            continue;
                        case TIME_FIELD:
                            sb = sb.Replace(match.Value, DateTime.Now.ToShortTimeString());
                            continue;
                        case USER_FIELD:
                            sb = sb.Replace(match.Value, Environment.UserName);
                            continue;
                        case COLLARHOLEID_FIELD:
                            // Collar tokens need a downhole log. On any other control the token
                            // stays as written.
                            if (!(item is IDownholeLog)) continue;
                            sb = sb.Replace(match.Value, ExpandCollarField((IDownholeLog)item, DrillholeProject.DefaultProject[DrillholeCollarFields.HoleID]));
                            continue;
                        case COLLARX_FIELD:
                            if (!(item is IDownholeLog)) continue;
                            sb = sb.Replace(match.Value, ExpandCollarField((IDownholeLog)item, DrillholeProject.DefaultProject[DrillholeCollarFields.X]));
                            continue;
                        case COLLARY_FIELD:
                            if (!(item is IDownholeLog)) continue;
                            sb = sb.Replace(match.Value, ExpandCollarField((IDownholeLog)item, DrillholeProject.DefaultProject[DrillholeCollarFields.Y]));
                            continue;
                        case COLLARZ_FIELD:
                            if (!(item is IDownholeLog)) continue;
                            sb = sb.Replace(match.Value, ExpandCollarField((IDownholeLog)item, DrillholeProject.DefaultProject[DrillholeCollarFields.Z]));
                            continue;
                        case COLLARLENGTH_FIELD:
                            if (!(item is IDownholeLog)) continue;
                            sb = sb.Replace(match.Value, ExpandCollarField((IDownholeLog)item, DrillholeProject.DefaultProject[DrillholeCollarFields.Length]));
                            continue;
                    }

                    char[] removeBrackets = { '{', '}' };

                    // Handles dotted tokens other than the named collar constants; only a
                    // single-period COLLAR.<field> form is resolved. For "{COLLAR.EASTING}"
                    // periodPos is 7, table is Substring(1, 6) = "COLLAR" and field is
                    // Substring(8, 16 - 9) = "EASTING".
                    int periodPos = match.Value.IndexOf('.');
                    if (periodPos >= 0)
                    {
                        string table = match.Value.Substring(1, periodPos - 1);

                        if (table != "COLLAR") continue;

                        int lastPeriodPos = match.Value.LastIndexOf('.');
                        if (lastPeriodPos != periodPos) continue;

                        string field = match.Value.Substring(periodPos + 1, match.Value.Length-(periodPos + 2));

                        // A control that is not a downhole log passes null here, which yields null
                        // and leaves the token in place.
                        object value = ExpandTableField(item as IDownholeLog, table, field);

                        if (value != null) sb = sb.Replace(match.Value, value.ToString());
                        continue;
                    }


                    // Remaining tokens name a public property of the control, so "{Text}" becomes
                    // the control's Text. Unknown names stay unchanged.
                    string controlProperty = match.Value.TrimStart(removeBrackets).TrimEnd(removeBrackets);

                    object property = ExpandProperty(item, controlProperty);
                    if (property != null) sb = sb.Replace(match.Value, property.ToString());
                }

                // Turns the two-character sequence backslash-n into a real line break after all
                // tokens are replaced.
                sb.Replace("\\n", Environment.NewLine);
                return sb.ToString(); ;
            }
            else
            {
                //Just replace any instances of escaped newlines
                return text.Replace("\\n", Environment.NewLine);
            }
        }



        /// <summary>
        /// For COLLAR, reads the named column from the first row of the log view's COLLAR table.
        /// For any other table, reads the first column of the first row returned by the project
        /// database, and turns any exception into null.
        /// </summary>
        private static object ExpandTableField(IDownholeLog control, string table, string field)
        {
            object value = null;

            if (table == "COLLAR")
            {
                if (control != null)
                {
                    DataTable collars = control.LogView["COLLAR"];
                    if (collars != null && collars.Rows.Count > 0)
                    {
                        value = collars.Rows[0][field].ToString();
                    }
                }
            }
            else
            {
                DataStore store = DrillholeProject.DefaultProject.ProjectDatabase;

                try
                {
                    DbCommand command = store.Connection.CreateCommand();

                    command.CommandText = Queries.Format("SELECT {F0} FROM {T1}", field, table);

                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            value = reader[0];
                        }
                    }
                }
                catch
                {
                    value = null;
                }
            }

            return value;
        }

        private static object ExpandProperty(Control control, string property)
        {
            // Looks up a public property by name with default binding; an unknown name returns
            // null.
            PropertyInfo pi = control.GetType().GetProperty(property);

            if (pi != null) return pi.GetValue(control, null);
            else return null;
        }

        /// <summary>
        /// Parses a string for curly bracket fields and expands them based on the parent control and its children. 
        /// </summary>
        /// <param name="text">Text containing expandable fields.</param>
        /// <param name="parent">Control used to have fields expanded from.</param>
        /// <returns>Expanded text from parent control fields.</returns>
        public static string ExpandTextRecursive(string text, Control parent)
        {
            // The parent is expanded first, so unprefixed tokens resolve to the parent's own
            // properties before any child sees them.
            string expanded;

            //Expand current control properties
            expanded = ExpandText(text, parent);

            if (parent != null)
            {
                //Expand all children, using their site name to identifiy fields
                foreach (Control child in parent.Controls)
                {
                    if (child.Site != null)
                    {
                        // Strips the child's prefix so its tokens become plain. For example,
                        // "{label1.Text}" turns into "{Text}", and the recursive call below
                        // resolves it against label1. The designer site name is used when present,
                        // otherwise the runtime Name.
                        expanded = expanded.Replace(string.Format("{{{0}.", child.Site.Name), "{");
                    }
                    else
                    {
                        expanded = expanded.Replace(string.Format("{{{0}.", child.Name), "{");
                    }

                    expanded = ExpandTextRecursive(expanded, child);
                }
            }

            return expanded;
        }


        /// <summary>
        /// Returns an empty string when the log view has no COLLAR table or the table has no rows.
        /// At each call site, fieldName comes from the default project's collar column mapping.
        /// </summary>
        public static string ExpandCollarField(IDownholeLog control, string fieldName)
        {
            string value = string.Empty;

            DataTable collars = control.LogView["COLLAR"];

            if (collars != null && collars.Rows.Count > 0)
            {
                value = collars.Rows[0][fieldName].ToString();
            }

            return value;
        }

        

        
    }
}
