using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Data.SqlClient;

using Galrono;
using Galrono.IO;

namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// Base for a project's tables and field maps. Concrete projects supply LoadTable; all field
    /// lookups go through the maps, so a table is only usable once its columns are mapped.
    /// </summary>
    public abstract class DrillholeProject : IDrillholeProject
    {
        public DrillholeProject()
        {
            // The first project built by either constructor becomes DefaultProject; later ones
            // leave it alone unless it is set explicitly.
            if (_defaultProject == null)
                _defaultProject = this;
            // This constructor loads no tables, so the lists start empty to keep the indexer,
            // Tables() and the array properties from hitting null.
            _assayTables = new List<DrillholeTable>();
            _surfaceTables = new List<DrillholeTable>();
        }

        /// <summary>
        /// When the first drillhole project is created, it sets itself up as DefaultProject.
        /// This can be overridden by setting the value of DefaultProject.
        /// </summary>
        public DrillholeProject(DataStore projectDatabase, string project)
        {
            _projectDatabase = projectDatabase;
            _currentProject = project;
            if (_defaultProject == null)
                _defaultProject = this;
            // Calls the virtual LoadTable before a derived constructor body has run, so an
            // override must not rely on fields the subclass sets in its own constructor.
            InitTables();
        }

        #region -------------- fields
        protected string _currentProject;

        protected string _description = string.Empty;

        private DateTime _created, _modified;
        /// <summary>
        /// Static, so it is shared by every project in the process and holds that project alive
        /// until it is replaced.
        /// </summary>
        protected static DrillholeProject _defaultProject;
        protected DataStore _projectDatabase;
        protected DrillholeTable _drillholeCollarTable, _drillholeSurveyTable;
        protected DrillholeTable _costeanCollarTable, _costeanSurveyTable;
        protected List<DrillholeTable> _assayTables;
        protected List<DrillholeTable> _surfaceTables;
        protected DrillholeTable _topographyTable;
        protected DrillholeTable _polygonTable;

        protected Dictionary<DrillholeCollarFields, string> _drillholeCollarFieldMap = new Dictionary<DrillholeCollarFields, string>();
        protected Dictionary<DrillholeSurveyFields, string> _drillholeSurveyFieldMap = new Dictionary<DrillholeSurveyFields, string>();
        /// <summary>
        /// Keyed by assay table name; each table has its own HoleID, From, To and Z_From column
        /// mapping.
        /// </summary>
        protected Dictionary<string, Dictionary<AssayFields, string>> _assayFieldMaps = new Dictionary<string, Dictionary<AssayFields, string>>();

        protected Dictionary<PolygonFields, string> _polygonFieldMap = new Dictionary<PolygonFields, string>();

        protected Dictionary<CosteanCollarFields, string> _costeanCollarFieldMap = new Dictionary<CosteanCollarFields, string>();
        protected Dictionary<CosteanSurveyFields, string> _costeanSurveyFieldMap = new Dictionary<CosteanSurveyFields, string>();
        protected double _costeanZOffset;

        protected CosteanSegmentLengthType _costeanSegmentLengthType = CosteanSegmentLengthType.Segments;
        protected CosteanSurveyType _costeanSurveyType = CosteanSurveyType.DistanceBearing;

        protected DrillholeSectionManager _sectionManager;
        #endregion

        #region -------------- properties
        public virtual string Name
        {
            get { return _currentProject; }
            set { _currentProject = value; }
        }

        public virtual string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public virtual DateTime Created { get { return _created; } set { _created = value; } }
        public virtual DateTime Modified { get { return _modified; } set { _modified = value; } }

        public static DrillholeProject DefaultProject
        {
            get { return _defaultProject; }
            set { _defaultProject = value; }
        }

        public virtual DataStore ProjectDatabase { get { return _projectDatabase; } }

        public virtual DrillholeTable DrillholeCollarTable { get { return _drillholeCollarTable; } set { _drillholeCollarTable = value; } }
        public virtual DrillholeTable DrillholeSurveyTable { get { return _drillholeSurveyTable; } set { _drillholeSurveyTable = value; } }
        public virtual DrillholeTable CosteanCollarTable { get { return _costeanCollarTable; } set { _costeanCollarTable = value; } }
        public virtual DrillholeTable CosteanSurveyTable { get { return _costeanSurveyTable; } set { _costeanSurveyTable = value; } }

        /// <summary>
        /// Returns the assay tables as an array. Setting the value replaces the current list;
        /// a null value leaves it empty.
        /// </summary>
        public virtual DrillholeTable[] AssayTables
        {
            // Returns a copy, so changing the array does not change the project; assign the
            // property to replace the list.
            get { return _assayTables.ToArray(); }
            set
            {
                _assayTables.Clear();
                // A null array clears the list rather than storing null, which keeps the loops
                // over _assayTables valid.
                if(value!=null)
                {
                    _assayTables.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Similar to what is done with AssayTables.
        /// </summary>
        public virtual DrillholeTable[] SurfaceTables
        {
            get { return _surfaceTables.ToArray(); }
            set
            {
                // Cleared first, so the new array replaces the old list instead of being appended
                // to it.
                _surfaceTables.Clear();
                if(value!=null)
                {
                    _surfaceTables.AddRange(value);
                }

            }
        }

        public virtual DrillholeTable TopographyTable { get { return _topographyTable; } set { _topographyTable = value; } }
        public virtual DrillholeTable PolygonTable { get { return _polygonTable; } set { _polygonTable = value; } }

        /// <summary>
        /// On get only. Given the name of a table, will return a reference to that table.
        /// 
        /// This occurs just often enough that it would be helpful to have it around.
        /// </summary>
        public virtual DrillholeTable this[string table]
        {
            get
            {
                // Names are compared exactly and the first match wins in this order, so a table
                // under two roles is returned as the single table it comes to first.
                if (_drillholeCollarTable != null && _drillholeCollarTable.Name == table)
                    return _drillholeCollarTable;
                if (_drillholeSurveyTable != null && _drillholeSurveyTable.Name == table)
                    return _drillholeSurveyTable;
                if (_costeanCollarTable != null && _costeanCollarTable.Name == table)
                    return _costeanCollarTable;
                if (_costeanSurveyTable != null && _costeanSurveyTable.Name == table)
                    return _costeanSurveyTable;
                if (_topographyTable != null && _topographyTable.Name == table)
                    return _topographyTable;
                if (_polygonTable != null && _polygonTable.Name == table)
                    return _polygonTable;
                for (int a = 0; a < _assayTables.Count; a++)
                    if (_assayTables[a].Name == table)
                        return _assayTables[a];
                for (int s = 0; s < _surfaceTables.Count; s++)
                    if (_surfaceTables[s].Name == table)
                        return _surfaceTables[s];

                return null;
            }
        }

        /// <summary>
        /// Associates a field in the drillhole collar table with fields that represent some or all of the data in
        /// a drillhole collar (DrillholeCollarFields)
        /// </summary>
        public virtual string this[DrillholeCollarFields mapping]
        {
            get
            {
                // An unmapped key reads back as an empty string, never null and never an
                // exception; the same holds for the other map indexers.
                if (_drillholeCollarFieldMap.ContainsKey(mapping))
                    return _drillholeCollarFieldMap[mapping];
                return string.Empty;
            }
            set
            {
                _drillholeCollarFieldMap[mapping] = value;
            }
        }

        /// <summary>
        /// Associates a field in the drillhole survey table with fields that represent some or all of
        /// a drillhole survey (DrillholeSurveyFields)
        /// </summary>
        public virtual string this[DrillholeSurveyFields mapping]
        {
            get
            {
                if (_drillholeSurveyFieldMap.ContainsKey(mapping))
                    return _drillholeSurveyFieldMap[mapping];
                return string.Empty;
            }
            set
            {
                _drillholeSurveyFieldMap[mapping] = value;
            }
        }

        /// <summary>
        /// Associates a field in the costean table with fields that represent some or all of
        /// a costean collar (CosteanCollarFields)
        /// </summary>
        public virtual string this[CosteanCollarFields mapping]
        {
            get
            {
                if (_costeanCollarFieldMap.ContainsKey(mapping))
                    return _costeanCollarFieldMap[mapping];
                return string.Empty;
            }
            set
            {
                _costeanCollarFieldMap[mapping] = value;
            }
        }

        /// <summary>
        /// Associates a field in the costean survey table with fields that represent some or all of
        /// a costean survey (CosteanSurveyFields)
        /// </summary>
        public virtual string this[CosteanSurveyFields mapping]
        {
            get
            {
                if (_costeanSurveyFieldMap.ContainsKey(mapping))
                    return _costeanSurveyFieldMap[mapping];
                return string.Empty;
            }
            set
            {
                _costeanSurveyFieldMap[mapping] = value;
            }
        }

        /// <summary>
        /// Associates a field in assayTableName (this can be either drillhole or costean assays) to 
        /// fields that represent some or all of an assay; i.e. from, to, holeid... (AssayFields).
        /// </summary>
        public virtual string this[string assayTableName, AssayFields mapping]
        {
            get
            {
                if (_assayFieldMaps.ContainsKey(assayTableName))
                {
                    if (_assayFieldMaps[assayTableName].ContainsKey(mapping))
                        return _assayFieldMaps[assayTableName][mapping];
                }
                return string.Empty;
            }
            set
            {
                // The inner map for a table is created on first write, so setting a field for a
                // new table name needs no prior setup.
                if (!_assayFieldMaps.ContainsKey(assayTableName))
                    _assayFieldMaps[assayTableName] = new Dictionary<AssayFields, string>();
                _assayFieldMaps[assayTableName][mapping] = value;
            }
        }

        /// <summary>
        /// Associates a field in the polygon table with specific instructions of how to build
        /// those polygons.
        /// </summary>
        public virtual string this[PolygonFields mapping]
        {
            get
            {
                if (_polygonFieldMap.ContainsKey(mapping))
                    return _polygonFieldMap[mapping];
                return string.Empty;
            }
            set
            {
                _polygonFieldMap[mapping] = value;
            }
        }

        public virtual CosteanSegmentLengthType CosteanSegmentLengthType
        {
            get { return _costeanSegmentLengthType; }
            set { _costeanSegmentLengthType = value; }
        }

        public virtual CosteanSurveyType CosteanSurveyType
        {
            get { return _costeanSurveyType; }
            set { _costeanSurveyType = value; }
        }

        public virtual double CosteanZOffset
        {
            get { return _costeanZOffset; }
            set { _costeanZOffset = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public virtual DrillholeSectionManager SectionManager
        {
            get
            {
                // Created lazily on first read; it is marked XmlIgnore so serialising the project
                // does not build one.
                if (_sectionManager == null)
                    _sectionManager = CreateSectionManager();
                return _sectionManager;
            }
        }

        protected bool _negativeDipDown = false;

        /// <summary>
        /// Returns whether negative numbers in the drillhole dip field
        /// indicate a hole whose head is down.
        /// 
        /// False by default.
        /// </summary>
        public virtual bool IsNegativeDipDown
        {
            get { return _negativeDipDown; }
            set { _negativeDipDown = value; }
        }

        /// <summary>
        /// Returns the units used for depth for drillholes (metres or feet).
        /// </summary>
        public virtual string DepthUnits { get { return _depthUnits; } set { _depthUnits = value; } }
        protected string _depthUnits = "m";

        /// <summary>
        /// Returns the units used for all map data (collars, collar layer, polygon layer) 
        /// (metres, feet, or lat/lon).
        /// </summary>
        public virtual string MapUnits { get { return _mapUnits; } set { _mapUnits = value; } }
        protected string _mapUnits = "m";

        #endregion

        #region _-------------- methods

        #region ------------ initialization
        /// <summary>
        /// Loads the table of the given usage at the given index, or returns null if there is none.
        /// </summary>
        protected abstract DrillholeTable LoadTable(DrillholeTable.TableUsage usage, int tableIndex);

        /// <summary>
        /// Initializes the tables associated with the drillhole project.
        /// </summary>
        protected void InitTables()
        {
            // Single-role tables use index 0 only; anything at a higher index for those usages is
            // never loaded.
            _drillholeCollarTable = LoadTable(DrillholeTable.TableUsage.DrillholeCollar, 0);
            _drillholeSurveyTable = LoadTable(DrillholeTable.TableUsage.DrillholeSurvey, 0);
            _costeanCollarTable = LoadTable(DrillholeTable.TableUsage.CosteanCollar, 0);
            _costeanSurveyTable = LoadTable(DrillholeTable.TableUsage.CosteanSurvey, 0);
            // Replaces the lists made empty in the parameterless constructor; LoadTables always
            // returns a list, possibly empty.
            _assayTables = LoadTables(DrillholeTable.TableUsage.Assay);
            _surfaceTables = LoadTables(DrillholeTable.TableUsage.Surface);
            _polygonTable = LoadTable(DrillholeTable.TableUsage.GeologyPlan, 0);
            _topographyTable = LoadTable(DrillholeTable.TableUsage.Topography, 0);
        }

        /// <summary>
        /// Called by InitTables() to create a list of tables to use
        /// </summary>
        /// <param name="usage">Type of table being looked for</param>
        /// <returns>List of tables that may be empty</returns>
        protected List<DrillholeTable> LoadTables(DrillholeTable.TableUsage usage)
        {
            List<DrillholeTable> tables = new List<DrillholeTable>();
            DrillholeTable table;
            int count = 0;

            // Loading stops at the first null, so indices must run with no gap; a table after a
            // missing index is never reached. Example: tables at 0, 1 and 3 give a list of two.
            do
            {
                table = LoadTable(usage, count);
                if (table != null)
                    tables.Add(table);
                count++;
            }
            while (table != null);

            return tables;
        }

        /// <summary>
        /// Used to iterate through all tables. Tables are returned in groups (the drillhole collar
        /// table is returned first, followed by the drillhole survey table, etc.). Tables that are
        /// not set are skipped.
        /// </summary>
        public IEnumerable<DrillholeTable> Tables()
        {
            // Same order as the name indexer, so a table filling two roles is yielded twice here.
            if (_drillholeCollarTable != null)
                yield return _drillholeCollarTable;
            if (_drillholeSurveyTable != null)
                yield return _drillholeSurveyTable;
            if (_costeanCollarTable != null)
                yield return _costeanCollarTable;
            if (_costeanSurveyTable != null)
                yield return _costeanSurveyTable;
            if (_topographyTable != null)
                yield return _topographyTable;
            if (_polygonTable != null)
                yield return _polygonTable;
            for (int a = 0; a < _assayTables.Count; a++)
                yield return _assayTables[a];
            for (int s = 0; s < _surfaceTables.Count; s++)
                yield return _surfaceTables[s];
        }

        /// <summary>
        /// Returns an array of the values in the "mapped" drillhole collar field that is mapped to
        /// DrillholeCollarFields.Holeid
        /// </summary>
        public virtual string[] CollarList()
        {
            if (_drillholeCollarTable != null)
                return _drillholeCollarTable.GetColumnValues<string>(_drillholeCollarFieldMap[DrillholeCollarFields.HoleID], "");
            return null;
        }

        /// <summary>
        /// Returns an array of the values in the "mapped" costean collar field that is mapped to
        /// CosteanCollarFields.Holeid
        /// </summary>
        public virtual string[] CosteanCollarList()
        {
            if (_costeanCollarTable != null)
                return _costeanCollarTable.GetColumnValues<string>(_costeanCollarFieldMap[CosteanCollarFields.HoleID], "");
            return null;
        }

        /// <summary>
        /// Given an assay table, returns all fields in the assay table that aren't
        /// mapped in the table's assay field map.
        /// </summary>
        public virtual string[] AssayColumns(DrillholeTable assayTable)
        {
            // Returns null rather than an empty array when the table has no field map, so callers
            // must tell apart "not mapped" and "no spare columns".
            if (_assayFieldMaps.ContainsKey(assayTable.Name))
            {
                List<string> columns = new List<string>();
                string[] setFields = new string[_assayFieldMaps[assayTable.Name].Values.Count];
                _assayFieldMaps[assayTable.Name].Values.CopyTo(setFields, 0);

                DrillholeTable.Field[] allFields = assayTable.Fields;
                for (int a = 0; a < allFields.Length; a++)
                    if (Array.IndexOf(setFields, allFields[a].Name) < 0)
                        columns.Add(string.Format("{0}.{1}", assayTable.Name, allFields[a].Name));

                return columns.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Returns whether HoleID, From and To field assignments are defined for an assay table.
        /// </summary>
        public virtual bool GetAssayFieldAssignments(string assayTableName, out string strHoleIDField,
            out string strFromField, out string strToField)
        {
            bool ret = true;
            // Every field is checked even after one is missing, so all three out values are set
            // and any missing one reads as an empty string.
            if (_assayFieldMaps.ContainsKey(assayTableName) && _assayFieldMaps[assayTableName].ContainsKey(AssayFields.HoleID))
                strHoleIDField = _assayFieldMaps[assayTableName][AssayFields.HoleID];
            else
            {
                strHoleIDField = string.Empty;
                ret = false;
            }
            if (_assayFieldMaps.ContainsKey(assayTableName) && _assayFieldMaps[assayTableName].ContainsKey(AssayFields.From))
                strFromField = _assayFieldMaps[assayTableName][AssayFields.From];
            else
            {
                strFromField = string.Empty;
                ret = false;
            }
            if (_assayFieldMaps.ContainsKey(assayTableName) && _assayFieldMaps[assayTableName].ContainsKey(AssayFields.To))
                strToField = _assayFieldMaps[assayTableName][AssayFields.To];
            else
            {
                strToField = string.Empty;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Gets all the assay values for a hole and table from a project database. The assay values are extracted in the order of 
        /// depth from field
        /// </summary>
        public virtual List<double> GetAssayValues(string hole, string table, string field)
        {
            string fieldDepthFrom;
            string fieldHoleId;
            string fieldDepthTo;
            // Read straight from the dictionary, so this throws when the table has no map or no
            // Z_From mapping. Rows are ordered by the Z_From column, not by the From column.
            string zFrom = _assayFieldMaps[table][AssayFields.Z_From];
            DbCommand cmd = _projectDatabase.Connection.CreateCommand();
            List<double> vals = new List<double>();
            // The return value is ignored; a missing HoleID mapping becomes an empty quoted
            // identifier, which the database rejects when the command runs.
            GetAssayFieldAssignments(table, out fieldHoleId, out fieldDepthFrom, out fieldDepthTo);
            cmd.CommandText = string.Format(
                   "SELECT {0} FROM {1} WHERE ({2} = @hole) ORDER BY {3}",
                   QuoteIdentifier(field), QuoteIdentifier(table), QuoteIdentifier(fieldHoleId), QuoteIdentifier(zFrom));
            DbParameter holeParam = cmd.CreateParameter();
            holeParam.ParameterName = "@hole";
            // A null hole is sent as an empty string, so the query matches holes with an empty ID
            // rather than none.
            holeParam.Value = hole ?? string.Empty;
            cmd.Parameters.Add(holeParam);
            double val;
            using (System.Data.IDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The value is read by the field's name, so the column name must come back
                    // unchanged from the SELECT.
                    if (double.TryParse(reader[field].ToString(), out val))
                    {
                        vals.Add(val);
                    }
                    else
                    {
                        // An unparsable or null cell becomes NaN rather than being skipped, so the
                        // list keeps one entry per row in depth order.
                        vals.Add(double.NaN);
                    }
                }
            }
            return vals;
        }

        private static string QuoteIdentifier(string name)
        {
            // Doubling a closing bracket keeps a name such as "a]b" inside one identifier as
            // [a]]b]; null becomes "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        #endregion
        protected virtual DrillholeSectionManager CreateSectionManager()
        {
            return new DrillholeSectionManager(this);
        }

        public virtual void OnSave()
        {
        }
        #endregion
    }

}
