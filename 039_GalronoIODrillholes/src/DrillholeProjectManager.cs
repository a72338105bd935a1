using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data.SqlClient;

namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// Base for project stores. Most operations return false or null here and are meant to be
    /// overridden; the Guess methods work on DataStore column names.
    /// </summary>
    public abstract class DrillholeProjectManager
    {
        public DrillholeProjectManager(DataStore dataStore)
        {
            _dataStore = dataStore;
        }

        #region -------------- fields
        protected DataStore _dataStore;

        protected string[] _projectNames;
        protected string _lastUsedProject;
        #endregion

        #region -------------- properties
        public DataStore DataStore { get { return _dataStore; } }

        public virtual string[] ProjectNames { get { return _projectNames; } }
        public virtual DrillholeProject this[string name]
        {
            // Opens the project again on every read; nothing is cached, so two reads give two
            // separate objects.
            get { return OpenProject(name); }
        }

        public virtual string LastUsedProject
        {
            get { return _lastUsedProject; }
            set { _lastUsedProject = value; }
        }
        #endregion

        #region -------------- methods
        public virtual bool SetProjectPreviewImage(string projectName, Image preview)
        {
            return false;
        }

        /// <summary>
        /// Returns various stats about project.
        /// </summary>
        public virtual bool ProjectStats(string projectName, bool autoCreatePreview,
            out int numHoles, out int numCostean, out int numSections,
            out string projection, out string description, out string projectPath,
            out DateTime created, out DateTime modified,
            bool createPreview, out Image preview)
        {
            // Counts of -1 mean "unknown" in this base version, which always returns false.
            numHoles = -1; numCostean = -1; numSections = -1;
            projection = string.Empty;
            description = string.Empty;
            projectPath = string.Empty;
            created = DateTime.Today; modified = DateTime.Today;
            preview = null;
            return false;
        }

        /// <summary>
        /// Checks a project for any missing data or sections.
        /// </summary>
        public virtual bool CheckProjectIntegrity(string projectName, out string projectPath,
            out List<KeyValuePair<string, string>> missingSectionList,
            out List<KeyValuePair<string, string>> missingSectionFileList,
            out List<KeyValuePair<string, string>> missingFileList,
            out bool isCollarMappable, out bool isCosteanCollarMappable,
            out bool isCollarTableNeedPacking, out bool isTrenchCollarTableNeedPacking,
            out string collarTable, out string trenchCollarTable)
        {
            projectPath = string.Empty;
            missingSectionList = null;
            missingSectionFileList = null;
            missingFileList = null;
            isCollarMappable = true;
            isCosteanCollarMappable = true;
            isCollarTableNeedPacking = false;
            isTrenchCollarTableNeedPacking = false;
            collarTable = string.Empty;
            trenchCollarTable = string.Empty;
            return false;
        }

        /// <summary>
        /// Loads a project into a drillhole project class.
        /// </summary>
        public virtual DrillholeProject OpenProject(string projectName)
        {
            return null;
        }

        /// <summary>
        /// Creates a new project. Does NOT save - there's no data for it to save yet until some
        /// mapping gets done. Call SaveProject() to save the file once data exists.
        /// </summary>
        public virtual DrillholeProject NewProject(string projectName)
        {
            return null;
        }

        /// <summary>
        /// Saves a project. For file-based projects, this means rewriting the project file out.
        /// </summary>
        public virtual bool SaveProject(DrillholeProject project)
        {
            return false;
        }

        /// <summary>
        /// Removes a project file or database reference.
        /// </summary>
        public virtual bool DeleteProject(DrillholeProject project)
        {
            // Throws on a null project, since Name is read before anything else.
            return DeleteProject(project.Name);
        }

        /// <summary>
        /// Removes a project file or database reference.
        /// </summary>
        public virtual bool DeleteProject(string projectName)
        {
            return false;
        }

        /// <summary>
        /// Checks an array of tables for the best candidate for a drillhole collar table.
        /// If none can be found, empty string is returned.
        /// </summary>
        public virtual string GuessDrillholeCollarTable(string[] tables)
        {
            foreach (string table in tables)
            {
                // A substring match ignoring case: "DH_Collars" and "collar_old" both qualify, and
                // the first in array order wins.
                string st = table.ToLower();
                if (st.IndexOf("collar") >= 0)
                    return table;
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks an array of tables for the best candidate for a drillhole survey table.
        /// If none can be found, empty string is returned.
        /// </summary>
        public virtual string GuessDrillholeSurveyTable(string[] tables)
        {
            foreach (string table in tables)
            {
                string st = table.ToLower();
                if (st.IndexOf("survey") >= 0)
                    return table;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns likely field matches for a drillhole collar table. The columns of the table
        /// are matched against each of the ref parameters. A column that is matched is removed
        /// from the candidate list, so it is assigned to at most one parameter. Parameters that
        /// remain unmatched may be filled from the leftover columns in order.
        /// </summary>
        public virtual void GuessDrillholeCollarFields(string table, ref string holeID,
            ref string easting, ref string northing, ref string elevation,
            ref string azimuth, ref string dip, ref string totalDepth)
        {
            List<string> columns = new List<string>();
            // A null or empty table name leaves no columns, so every field keeps only its
            // cleaned-up incoming value or the empty string. The survey and downhole methods have
            // no such guard.
            if (!string.IsNullOrEmpty(table))
                columns.AddRange(_dataStore.TableColumns(table));

            // Needed later just to have non-null values
            if (holeID == null) holeID = string.Empty;
            if (easting == null) easting = string.Empty;
            if (northing == null) northing = string.Empty;
            if (elevation == null) elevation = string.Empty;
            if (azimuth == null) azimuth = string.Empty;
            if (dip == null) dip = string.Empty;
            if (totalDepth == null) totalDepth = string.Empty;

            // Match on holeID
            holeID = CheckForMatch(columns, holeID.ToLower(), "holeid",
                "id", "hole_id", "hole");
            // A matched column is taken out of the list so that a later field cannot claim the
            // same column.
            if (holeID.Length > 0)
                columns.Remove(holeID);

            // Match eastings
            easting = CheckForMatch(columns, easting.ToLower(),
                "easting", "eastings", "e", "x");
            if (easting.Length > 0)
                columns.Remove(easting);

            // Match northings
            northing = CheckForMatch(columns, northing.ToLower(),
                "northing", "northings", "n", "y");
            if (northing.Length > 0)
                columns.Remove(northing);

            // Match elevations
            elevation = CheckForMatch(columns, elevation.ToLower(),
                "elevation", "elev", "rl", "height", "z", "ele");
            if (elevation.Length > 0)
                columns.Remove(elevation);

            // Match azimuths
            azimuth = CheckForMatch(columns, azimuth.ToLower(), "azimuth",
                "az", "dipdir");
            if (azimuth.Length > 0)
                columns.Remove(azimuth);

            // Match dips
            dip = CheckForMatch(columns, dip.ToLower(), "dip", "angle");
            if (dip.Length > 0)
                columns.Remove(dip);

            // Match total depths
            totalDepth = CheckForMatch(columns, totalDepth.ToLower(), "totaldepth",
                "depth", "length", "totdepth", "totlength", "total_depth");
            if (totalDepth.Length > 0)
                columns.Remove(totalDepth);

            // Fallback: unmatched fields take leftover columns in table order. Azimuth and dip are
            // never filled this way here, while totalDepth is.
            if (columns.Count > 0)
            {
                int idx = 0;
                // idx is not moved on by fields that already matched, so leftover columns are
                // handed out one by one only to the fields still empty.
                if (holeID.Length == 0 && idx < columns.Count)
                    holeID = columns[idx++];
                if (easting.Length == 0 && idx < columns.Count)
                    easting = columns[idx++];
                if (northing.Length == 0 && idx < columns.Count)
                    northing = columns[idx++];
                if (elevation.Length == 0 && idx < columns.Count)
                    elevation = columns[idx++];
                if (totalDepth.Length == 0 && idx < columns.Count)
                    totalDepth = columns[idx++];
            }
        }

        /// <summary>
        /// Returns likely field matches for a drillhole survey table. See GuessDrillholeCollarFields
        /// for a description of how to best use this.
        /// </summary>
        public virtual void GuessDrillholeSurveyFields(string table, ref string holeID,
            ref string depth, ref string azimuth, ref string dip)
        {
            List<string> columns = new List<string>();
            columns.AddRange(_dataStore.TableColumns(table));

            // Needed later just to have non-null values
            if (holeID == null) holeID = string.Empty;
            if (depth == null) depth = string.Empty;
            if (azimuth == null) azimuth = string.Empty;
            if (dip == null) dip = string.Empty;

            // Match on holeID
            holeID = CheckForMatch(columns, holeID.ToLower(),
                "holeid", "id", "hole_id", "hole");
            if (holeID.Length > 0)
                columns.Remove(holeID);

            // Match depths
            depth = CheckForMatch(columns, depth.ToLower(), "to", "depth",
                "length", "totdepth", "totlength");
            if (depth.Length > 0)
                columns.Remove(depth);

            // Match azimuths
            azimuth = CheckForMatch(columns, azimuth.ToLower(), "azimuth",
                "az", "dipdir", "azi", "azim");
            if (azimuth.Length > 0)
                columns.Remove(azimuth);

            // Match dips
            dip = CheckForMatch(columns, dip.ToLower(), "dip", "angle");
            if (dip.Length > 0)
                columns.Remove(dip);

            // Unlike the collar method, azimuth and dip can also be filled from leftover columns
            // here.
            if (columns.Count > 0)
            {
                int idx = 0;
                if (holeID.Length == 0 && idx < columns.Count)
                    holeID = columns[idx++];
                if (depth.Length == 0 && idx < columns.Count)
                    depth = columns[idx++];
                if (azimuth.Length == 0 && idx < columns.Count)
                    azimuth = columns[idx++];
                if (dip.Length == 0 && idx < columns.Count)
                    dip = columns[idx++];
            }
        }

        /// <summary>
        /// Makes a guess at what the holeid, from and to fields are in an assay table.
        /// string.Empty is returned for fields that could not be identified.
        /// </summary>
        public virtual void GuessDownholeFields(string table, ref string holeID,
            ref string from, ref string to)
        {
            List<string> columns = new List<string>();
            columns.AddRange(_dataStore.TableColumns(table));

            // Needed later just to have non-null values
            if (holeID == null) holeID = string.Empty;
            if (from == null) from = string.Empty;
            if (to == null) to = string.Empty;

            // Match on holeID
            holeID = CheckForMatch(columns, holeID.ToLower(),
                "holeid", "id", "hole_id", "hole");
            if (holeID.Length > 0)
                columns.Remove(holeID);

            // Match from
            from = CheckForMatch(columns, from.ToLower(), "from", "depthfrom");
            if (from.Length > 0)
                columns.Remove(from);

            // Match to
            to = CheckForMatch(columns, to.ToLower(), "to", "depthto");
            if (to.Length > 0)
                columns.Remove(to);

            if (columns.Count > 0)
            {
                int idx = 0;
                if (holeID.Length == 0 && idx < columns.Count)
                    holeID = columns[idx++];
                if (from.Length == 0 && idx < columns.Count)
                    from = columns[idx++];
                if (to.Length == 0 && idx < columns.Count)
                    to = columns[idx++];
            }
        }

        /// <summary>
        /// Given a list of column names in 'columns', this will attempt to match the
        /// names in 'possibleMatchingColumns' (case-insensitively, null entries skipped)
        /// and return the first match found. If no match was found, an empty string is returned.
        /// </summary>
        protected string CheckForMatch(List<string> columns, params string[] possibleMatchingColumns)
        {
            foreach (string column in possibleMatchingColumns)
            {
                if (column == null)
                    continue;
                // The names are compared ignoring case, and the column's own spelling is returned,
                // so Remove by that value later succeeds. Candidates are tried in order and the
                // first hit wins; a duplicated column name returns its first occurrence.
                int idx = columns.FindIndex(x => string.Compare(x, column, true) == 0);
                if (idx >= 0)
                    return columns[idx];
            }
            return string.Empty;
        }
        #endregion
    }
}
