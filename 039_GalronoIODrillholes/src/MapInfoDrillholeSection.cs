using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Galrono.IO.MapInfoProvider;

namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// A section made by the desurvey: the tables "&lt;Name&gt;D.tab" (drillhole traces, always
    /// there), "&lt;Name&gt;T.tab" (costean traces), annotation and downhole tables named
    /// "&lt;Name&gt;*.tab" in the section folder. The geometry is read from the D table's
    /// metadata (\Discover\xsects\xs_e, xs_n, ...); the folder from the project's row in xs_mngr.
    /// </summary>
    public class MapInfoDrillholeSection : DrillholeSection
    {
        /// <summary>
        /// None changes only the section's row in xs_mngr and leaves its files in place.
        /// </summary>
        public enum FileOperation { None, Move, Copy }

        /// <summary>
        /// Metadata keys are this prefix plus a name; "xs_e" is read as "\Discover\xsects\xs_e".
        /// </summary>
        private const string KEY = "\\Discover\\xsects\\";

        private IMapInfoDrillholeProject _project;
        private string _sectionPath;
        private int _holeIDFieldIndex, _costeanHoleIDFieldIndex;

        public MapInfoDrillholeSection(IMapInfoDrillholeProject project, string name)
        {
            _project = project;
            _name = name;
            // The order matters: Connection goes through _project, and LoadMetadata reads
            // "<Name>D.tab" from the folder found here.
            _sectionPath = FindSectionPath();
            LoadMetadata();
        }

        public string SectionPath { get { return _sectionPath; } }
        public string SectionPreviewImageFile { get { return string.Format("{0}.preview.png", Name); } }
        public string SectionDefinitionFile { get { return string.Format("{0}.section.xml", Name); } }
        public string DownholeSetupFile { get { return string.Format("{0}.setup.xml", Name); } }

        /// <summary>Zero-based hole ID column of TraceTable.</summary>
        public int HoleIDFieldIndex { get { return _holeIDFieldIndex; } }
        /// <summary>Zero-based hole ID column of CosteanTraceTable.</summary>
        public int CosteanHoleIDFieldIndex { get { return _costeanHoleIDFieldIndex; } }

        /// <summary>True while the section's D table is open in the host.</summary>
        public override bool Open
        {
            get { return Connection.IsTableOpen(Name + "D"); }
            set
            {
                if (value) OpenSectionWindow(true);
                else Connection.CloseTable(Array.ConvertAll(Files, f => Connection.FilenameToTableName(f)));
            }
        }

        /// <summary>The section's tables: the .tab files in its folder whose metadata names it.</summary>
        public string[] Files
        {
            get
            {
                List<string> files = new List<string>();
                // The pattern "A*.tab" also matches the tables of a section named "A1". The
                // metadata name check, which is case-sensitive, keeps only this section's own
                // tables.
                if (Directory.Exists(_sectionPath))
                    foreach (string file in Directory.GetFiles(_sectionPath, Name + "*.tab"))
                        if ((Connection.GetTabMetadata(file)[KEY + "name"] as string) == Name)
                            files.Add(file);
                return files.ToArray();
            }
        }

        /// <summary>The section's downhole data tables (those with from/to columns).</summary>
        public string[] DownholeFiles
        {
            get { return Array.FindAll(Files, f => Connection.GetTabMetadata(f).ContainsKey(KEY + "from")); }
        }

        private IMapInfoConnection Connection { get { return _project.MapInfoConnection; } }

        public static long FileSize(string path)
        {
            // A missing file counts as 0 bytes.
            return File.Exists(path) ? new FileInfo(path).Length : 0;
        }

        private string FindSectionPath()
        {
            string table = MapInfoDrillholeSectionManager.SectionsTable(Connection);
            using (IDbCommand cmd = Connection.CreateCommand())
            {
                // Doubling the quotes keeps a name such as a"b inside the string literal as
                // "a""b".
                cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\" AND Section = \"{2}\"",
                    table, _project.Name.Replace("\"", "\"\""), Name.Replace("\"", "\"\""));
                using (IDataReader record = cmd.ExecuteReader())
                {
                    if (record.Read())
                        return record["Path"].ToString();
                }
            }
            // Not registered: the section's own subfolder of the project, else the project folder.
            string subDirectory = Path.Combine(_project.ProjectPath, Name);
            // Without a row in xs_mngr, the subfolder is used only if it holds the D table.
            return File.Exists(Path.Combine(subDirectory, Name + "D.tab")) ? subDirectory : _project.ProjectPath;
        }

        private void LoadMetadata()
        {
            string tracePath = Path.Combine(_sectionPath, Name + "D.tab");
            Hashtable metadata = Connection.GetTabMetadata(tracePath);
            // A missing or empty type reads as "Section".
            _isHorizontalPlan = Value(metadata, "type", "Section") == "Plan";
            _startNorthing = Number(metadata, "xs_n", 0);
            _startEasting = Number(metadata, "xs_e", 0);
            _Z = Number(metadata, "xs_r", 0);
            _orientationRad = Number(metadata, "xs_o", 0);
            _width = Number(metadata, "xs_w", 0);
            _offset = Number(metadata, "xs_xs", 0);
            // Vertical exaggeration defaults to 1, meaning no scaling. Every other value defaults
            // to 0.
            _verticalExageration = Number(metadata, "xs_v", 1);
            _verticalExagerationBaseZ = Number(metadata, "xs_vr", 0);
            _length = Number(metadata, "xs_l", 0);
            // The orientation is an azimuth: the section runs along (sin, cos) from its start.
            _endEasting = _startEasting + _length * Math.Sin(_orientationRad);
            _endNorthing = _startNorthing + _length * Math.Cos(_orientationRad);
            _isEnvelopeUsed = Value(metadata, "IgnoreEnvelope", "0") != "1";
            _isTrench = Value(metadata, "IsTrench", "0") == "1";
            _isPolylineSection = Value(metadata, "IsPolyline", "0") == "1";
            if (_isPolylineSection)
            {
                // The point keys are 1-based (Point1_X, Point1_Y), and missing coordinates read as
                // 0.
                _polylineSection = new Point[(int)Number(metadata, "sectionline\\PointCount", 0)];
                for (int i = 0; i < _polylineSection.Length; i++)
                {
                    _polylineSection[i].X = Number(metadata, string.Format("sectionline\\Point{0}_X", i + 1), 0);
                    _polylineSection[i].Y = Number(metadata, string.Format("sectionline\\Point{0}_Y", i + 1), 0);
                }
            }
            // The metadata stores a 1-based column. When it is missing, the default of 1 gives
            // index 0.
            _holeIDFieldIndex = (int)Number(metadata, "holeid", 1) - 1;
            _traceTable = new DrillholeTable(_project, Name + "D", tracePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeTrace);

            string costeanPath = Path.Combine(_sectionPath, Name + "T.tab");
            // The T table is optional. Without it, the costean index stays 0 and the costean table
            // stays unset.
            if (File.Exists(costeanPath))
            {
                _costeanHoleIDFieldIndex = (int)Number(Connection.GetTabMetadata(costeanPath), "holeid", 1) - 1;
                _costeanTraceTable = new DrillholeTable(_project, Name + "T", costeanPath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.CosteanTrace);
            }
        }

        private static string Value(Hashtable metadata, string key, string defaultValue)
        {
            string value = metadata[KEY + key] as string;
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private static double Number(Hashtable metadata, string key, double defaultValue)
        {
            double value;
            // The invariant culture is used to match the values SaveBlayerMetadata writes. Missing
            // or unparsable text gives the default.
            return double.TryParse(Value(metadata, key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Opens the section's tables that are not open and maps them; an existing map of the D
        /// table is reused. bringToFront puts that window in front.
        /// </summary>
        public int OpenSectionWindow(bool bringToFront)
        {
            List<string> tables = new List<string>();
            foreach (string file in Files)
            {
                string table = Connection.FilenameToTableName(file);
                // The alias the host returns may differ from the name derived from the file.
                tables.Add(Connection.IsTableOpen(table) ? table : Connection.OpenTable(file));
            }
            // Only the D table is checked, so a map that shows the D table without the other
            // tables is still reused.
            int winID = Connection.MapperContainingTables(Name + "D");
            if (winID == 0)
                winID = Connection.NewMapper(tables.ToArray());
            else if (bringToFront)
                Connection.Do(string.Format("Set Window {0} Front", winID));
            return winID;
        }

        /// <summary>
        /// Marks a layer made for this section (e.g. a clipped background layer) with the
        /// section's metadata, so the section tools treat it as one of its tables.
        /// </summary>
        public bool SaveBlayerMetadata(string layerName)
        {
            // Numbers are written with a '.' decimal point, so Number can parse them back.
            CultureInfo us = ConnectionEnums.US_CULTURE;
            bool result = Connection.SetTableMetadata(layerName, "\\Discover\\Version", Connection.Version);
            // The date uses the current culture's short format.
            result &= Connection.SetTableMetadata(layerName, "\\Discover\\Date", DateTime.Now.ToShortDateString());
            result &= Connection.SetTableMetadata(layerName, "\\Discover\\Module", "xsects");
            result &= Connection.SetTableMetadata(layerName, KEY + "project", _project.Name);
            result &= Connection.SetTableMetadata(layerName, KEY + "name", Name);
            result &= Connection.SetTableMetadata(layerName, KEY + "type", _isHorizontalPlan ? "Plan" : "Section");
            result &= Connection.SetTableMetadata(layerName, KEY + "xs_r", _Z.ToString(us));
            result &= Connection.SetTableMetadata(layerName, KEY + "xs_w", _width.ToString(us));
            result &= Connection.SetTableMetadata(layerName, KEY + "xs_v", _verticalExageration.ToString(us));
            result &= Connection.SetTableMetadata(layerName, KEY + "xs_vr", _verticalExagerationBaseZ.ToString(us));
            // A plan stores no start, orientation, offset or length.
            if (!_isHorizontalPlan)
            {
                result &= Connection.SetTableMetadata(layerName, KEY + "xs_n", _startNorthing.ToString(us));
                result &= Connection.SetTableMetadata(layerName, KEY + "xs_e", _startEasting.ToString(us));
                result &= Connection.SetTableMetadata(layerName, KEY + "xs_o", _orientationRad.ToString(us));
                result &= Connection.SetTableMetadata(layerName, KEY + "xs_xs", _offset.ToString(us));
                result &= Connection.SetTableMetadata(layerName, KEY + "xs_l", _length.ToString(us));
            }
            return result;
        }

        /// <summary>
        /// Points the section at newPath in xs_mngr; Move also moves its files there (closing its
        /// open tables first), Copy copies them.
        /// </summary>
        public bool MoveSection(string newPath, FileOperation fileOperation)
        {
            try
            {
                // The files move before the record changes. If any file fails, false is returned
                // with the record untouched, though files already moved stay at newPath.
                if (fileOperation != FileOperation.None && !TransferFiles(newPath, Name, fileOperation))
                    return false;

                string table = MapInfoDrillholeSectionManager.SectionsTable(Connection);
                using (IDbCommand cmd = Connection.CreateCommand())
                {
                    // The matching rows are selected into a named result first, so that the UPDATE
                    // touches only this section's row.
                    string foundRows = "_forUpdate";
                    cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\" AND Section = \"{2}\" INTO {3} NoSelect",
                        table, _project.Name.Replace("\"", "\"\""), Name.Replace("\"", "\"\""), foundRows);
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = Queries.Format("UPDATE {T0} SET Path = \"{1}\"", foundRows, newPath.Replace("\"", "\"\""));
                    cmd.ExecuteNonQuery();
                    Connection.CloseTable(foundRows);
                    // Saving makes the new path last beyond the session.
                    Connection.SaveTable(table);
                }
                // The folder changes only after the record is saved. From then on, Files looks in
                // newPath.
                _sectionPath = newPath;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the section's tables and files to destinationPath under newName (the section
        /// name in each file name is replaced).
        /// </summary>
        public bool CopySection(string destinationPath, string newName)
        {
            // Only files are copied. No row is added to xs_mngr.
            return TransferFiles(destinationPath, newName, FileOperation.Copy);
        }

        private bool TransferFiles(string destinationPath, string newName, FileOperation fileOperation)
        {
            // Nothing happens when the folder already exists.
            Directory.CreateDirectory(destinationPath);
            List<string> files = new List<string>();
            foreach (string tab in Files)
            {
                // A move closes each table first, because the host holds its files open. A copy
                // leaves the tables open.
                if (fileOperation == FileOperation.Move)
                    Connection.CloseTable(Connection.FilenameToTableName(tab));
                files.AddRange(Connection.GetTableFileParts(tab, true));
            }
            // These files are looked for only in the section folder.
            foreach (string file in new[] { SectionPreviewImageFile, SectionDefinitionFile, DownholeSetupFile })
                if (File.Exists(Path.Combine(_sectionPath, file)))
                    files.Add(Path.Combine(_sectionPath, file));

            bool result = true;
            foreach (string file in files)
            {
                // Every file name starts with Name, so that prefix is replaced. Renaming S1 to S2
                // turns "S1D.tab" into "S2D.tab".
                string target = Path.Combine(destinationPath, newName + Path.GetFileName(file).Substring(Name.Length));
                try
                {
                    if (fileOperation == FileOperation.Move)
                        File.Move(file, target);
                    else
                        File.Copy(file, target, true);
                }
                catch
                {
                    // A failed file does not stop the rest, and the whole call then reports false.
                    result = false;
                }
            }
            return result;
        }
    }
}
