using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.ComponentModel.Composition;
using Galrono.IO.LasReader.Properties;

namespace Galrono.IO.LasReader
{
    /// <summary>
    /// Exported through MEF as NonShared, so every import gets its own reader; one instance holds
    /// the state of one file.
    /// </summary>
    [Export(typeof(ILasReader))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LasReader : ILasReader
    {
        private IEnumerable<string> _rawLasData;
        private LasVersionInfo _versionInfo;
        private bool _readError = false;
        private LasWellInfo _wellInfo;
        private List<ILasItem> _lasParams;
        private LasDataSection _lasDataset;
        private List<ILasItem> _lasDefinitions;
        private List<string> _other;

        private string _filePath;
        public IEnumerable<string> RawLasData
        {
            get { return _rawLasData; }
        }

        public ILasVersionInfo VersionInfo
        {
            get { return _versionInfo; }
        }

        public bool ReadError
        {
            get { return _readError; }
        }

        public ILasWellInfo WellInfo
        {
            get { return _wellInfo; }
        }

        public IList<ILasItem> LasParams
        {
            get { return _lasParams; }
        }

        /// <summary>
        /// The table stays null until a file containing an ~A section has been read.
        /// </summary>
        public DataTable LasDataset
        {
            get { return _lasDataset.AsciiData; }
        }

        public string[] FieldNames
        {
            get { return _lasDataset.FieldNames; }
        }

        public IList<ILasItem> LasDefinitions
        {
            get { return _lasDefinitions; }
        }

        public IList<string> Other
        {
            get { return _other; }
        }

        /// <summary>Initialize Constructor</summary>
        public LasReader()
        {
            _wellInfo = new LasWellInfo();
            _versionInfo = new LasVersionInfo();
            _lasDataset = new LasDataSection();
            _lasDefinitions = new List<ILasItem>();
            _lasParams = new List<ILasItem>();
            _rawLasData = new List<string>();
            _other = new List<string>();
            _readError = false;
        }

        /// <summary>Read Method</summary>
        /// <param name="filePath">The absolute path of the las file to be read</param>
        public void Read(string filePath)
        {
            // The existence check happens before the try block, so a missing file does not set
            // ReadError.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(string.Format(Resources.FILENAME_NOTFOUND, filePath));
            }

            try
            {
                this._filePath = filePath;
                this.Read(File.ReadAllLines(filePath));
            }
            catch (Exception)
            {
                _readError = true;
                throw;
            }
        }

        /// <summary>
        /// Usage - For previewing a las file. Gets only the specified las sections.
        /// </summary>
        /// <param name="filePath">The absolute path of the las file to be read</param>
        /// <param name="columns">The variable in which the list of column headers (curve section) will be returned</param>
        public static void GetLasSections(string filePath, out IList<string> columns, out Dictionary<string, string> wellInfo)
        {
            columns = new List<string>();
            wellInfo = new Dictionary<string, string>();

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(string.Format(Resources.FILENAME_NOTFOUND, filePath));
            }

            try
            {
                GetLasSections(File.ReadAllLines(filePath), out columns, out wellInfo);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Get las section from an array of lines
        /// </summary>
        /// <param name="rawData">The array of lines containing las data</param>
        /// <param name="columns">The variable in which the list of column headers (curve section) will be returned</param>
        /// <param name="wellInfo">The variable in which the wellinfo such well id, api id, uwi etc will be returned</param>
        public static void GetLasSections(string[] rawData, out IList<string> columns, out Dictionary<string, string> wellInfo)
        {
            columns = new List<string>();
            wellInfo = new Dictionary<string, string>();

            // ArgumentNullException is also used for an empty array; the resource text becomes the
            // parameter name, not the message.
            if (rawData == null || rawData.Length == 0)
            {
                throw new ArgumentNullException(Resources.NORECORDS);
            }

            string[] lines = Sanitize(rawData);

            /* parse each line */
            for (int index = 0; index < lines.Length; ++index)
            {
                try
                {
                    // Lines are trimmed and non-empty after Sanitize, so [0] is safe. A lone "~"
                    // fails the length test and is ignored.
                    if (lines[index][0] == Constants.SECTION &&
                        lines[index].Length >= 2)
                    {
                        /* version section */
                        if (lines[index][1] == Constants.VERSION)
                        {
                            LasVersionInfo.ValidateVersionInfo(GetLasItems(lines, ref index));
                        }
                        /* well section */
                        else if (lines[index][1] == Constants.WELL)
                        {
                            List<ILasItem> lasWellItems = GetLasItems(lines, ref index);

                            foreach (ILasItem item in lasWellItems)
                            {
                                if (string.Compare(item.Name, "WELL", true) == 0 ||
                                    string.Compare(item.Name, "UWI", true) == 0 ||
                                    string.Compare(item.Name, "API", true) == 0)
                                {
                                    // Dictionary.Add throws on a repeated identifier, such as two
                                    // WELL lines.
                                    wellInfo.Add(item.Name, item.Value);
                                }
                            }
                        }
                        /* curve section */
                        else if (lines[index][1] == Constants.CURVE)
                        {
                            columns = (from x in GetLasItems(lines, ref index) select x.Name).ToList<string>();
                        }
                        /* params section */
                        else if (lines[index][1] == Constants.PARAM)
                        {
                            SkipSection(lines, ref index);
                        }
                        /* other section */
                        else if (lines[index][1] == Constants.OTHER)
                        {
                            SkipSection(lines, ref index);
                        }
                        /* ascii section */
                        else if (lines[index][1] == Constants.ASCII)
                        {
                            SkipSection(lines, ref index);
                        }
                        else
                        {
                            throw new LasReaderException(
                                string.Format(Resources.LAS_TYPE_NOTSUPPORTED + " {0}", lines[index][1]));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The index refers to the sanitized array, where blank lines have been
                    // removed, so it can differ from the file's line number. Data.Add throws if
                    // the key already exists.
                    ex.Data.Add("LineNumber", index);
                    throw;
                }
            }

        }

        /// <summary>
        /// Removes empty lines from line array
        /// </summary>
        /// <param name="input">Array of lines that needs to be sanitized</param>
        /// <returns></returns>
        internal static string[] Sanitize(string[] input)
        {
            // Lines are trimmed as well as filtered, so later [0] checks see the first non-space
            // character.
            return (from l in input where l != null && l.Trim().Length > 0 select l.Trim()).ToArray<string>();
        }

        /// <summary>
        /// Master Read method, parses all the lines in the string array
        /// </summary>
        /// <param name="lasLines">Array of strings that needs to be parsed</param>
        internal void Read(string[] lasLines)
        {
            if (lasLines == null || lasLines.Length == 0)
            {
                _readError = true;
                throw new ArgumentNullException(Resources.NORECORDS);
            }

            // Keeps the untrimmed lines, including blank ones, as they were passed in.
            _rawLasData = lasLines;

            lasLines = Sanitize(lasLines);

            /* parse each line */
            for (int index = 0; index < lasLines.Length; ++index)
            {
                try
                {
                    if (lasLines[index][0] == Constants.SECTION &&
                        lasLines[index].Length >= 2)
                    {
                        /* version section */
                        if (lasLines[index][1] == Constants.VERSION)
                        {
                            // The version section must come before ~A because Wrap is read there;
                            // otherwise the default of false is used.
                            _versionInfo.SetVersionInfo(GetLasItems(lasLines, ref index));
                        }
                        /* well section */
                        else if (lasLines[index][1] == Constants.WELL)
                        {
                            _wellInfo.SetWellInfo(GetLasItems(lasLines, ref index));
                        }
                        /* curve section */
                        else if (lasLines[index][1] == Constants.CURVE)
                        {
                            _lasDefinitions = GetLasItems(lasLines, ref index);
                        }
                        /* params section */
                        else if (lasLines[index][1] == Constants.PARAM)
                        {
                            _lasParams = GetLasItems(lasLines, ref index);
                        }
                        /* other section */
                        else if (lasLines[index][1] == Constants.OTHER)
                        {
                            GetOtherInfo(lasLines, ref index);
                        }
                        /* ascii section */
                        else if (lasLines[index][1] == Constants.ASCII)
                        {
                            // Fields come from the ~C section seen so far; if ~C comes after ~A,
                            // this list is empty.
                            _lasDataset.SetFieldNames((from s in _lasDefinitions select s.Name).ToArray());
                            // An empty delimiter array makes Split break on whitespace.
                            _lasDataset.GetRecords(lasLines, ref index, _versionInfo.Wrap, new char[] { });
                        }
                        else
                        {
                            _readError = true;
                            throw new LasReaderException(
                                string.Format(Resources.LAS_TYPE_NOTSUPPORTED + " {0}", lasLines[index][1]));
                        }
                    }
                }
                catch (Exception ex)
                {
                    _readError = true;
                    ex.Data.Add("LineNumber", index);
                    throw;
                }
            }
            // Cleared only after every section has parsed; any exception before this point leaves
            // it true.
            _readError = false;
        }

        /// <summary>
        /// Reads the Other section from the las file
        /// </summary>
        /// <param name="lasLines">Array of strings that needs to be parsed</param>
        /// <param name="index">Current index of the array that was parsed</param>
        void GetOtherInfo(string[] lasLines, ref int index)
        {
            ++index;

            while (index < lasLines.Length)
            {
                /* stop if encountered start of new section */
                if (lasLines[index][0] == Constants.SECTION)
                {
                    --index;
                    break;
                }
                _other.Add(lasLines[index]);
                ++index;
            }
        }

        /// <summary>
        /// Skips a Section from the las file
        /// </summary>
        /// <param name="lasLines">Array of strings that needs to be parsed</param>
        /// <param name="index">Current index of the array that was parsed</param>
        static void SkipSection(string[] lasLines, ref int index)
        {
            // Like GetOtherInfo, it steps back one line on a new "~" so the caller's loop visits
            // that header.
            ++index;

            while (index < lasLines.Length)
            {
                /* stop if encountered start of new section */
                if (lasLines[index][0] == Constants.SECTION)
                {
                    --index;
                    break;
                }

                ++index;
            }
        }

        /// <summary>
        /// Parse a "significant" line into a LasItem
        /// </summary>
        /// <param name="lasLines">Array of strings that needs to be parsed</param>
        /// <param name="index">Current index of the array that was parsed</param>
        /// <returns></returns>
        static List<ILasItem> GetLasItems(string[] lasLines, ref int index)
        {
            List<ILasItem> lasItems = new List<ILasItem>();

            ++index;

            while (index < lasLines.Length)
            {
                /* stop if encountered start of new section */
                if (lasLines[index][0] == Constants.SECTION)
                {
                    --index;
                    break;
                }
                /* skip comment lines*/
                else if (lasLines[index][0] == Constants.COMMENT)
                {
                    ++index;
                    continue;
                }
                else
                {
                    lasItems.Add(LasItem.Split(lasLines[index]));
                    ++index;
                }
            }

            return lasItems;
        }

        public string FilePath
        {
            get
            {
                return _filePath;

            }
        }
    }
}
