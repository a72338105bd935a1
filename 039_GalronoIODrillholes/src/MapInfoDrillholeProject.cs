/*
 * Binds a drillhole and costean project to MapInfo tables. Each constructor takes a DataStore
 * whose connection must be a MapInfo connection. The project's tables are then opened either from
 * rows in a projects table or from a serialised setup XML file, and each table's metadata is read
 * into depth units, dip sign, costean survey settings and per-field column maps. While
 * _applyPropChanges is true, the overridden property setters write changes straight back to table
 * metadata, to the sections table or to section files. OnSave writes every table's column
 * assignments back as one-based column numbers under fixed paths, and the MetaDataKey overloads
 * supply those paths for both reading and writing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galrono.IO.MapInfoProvider;
using System.Data;
using System.Text;

namespace Galrono.IO.Drillholes
{
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using Galrono.Annotations;
    using System.Linq;

    /// <summary>
    /// Defines a MapInfoDrillholeProject type
    /// </summary>
    [System.Serializable()]
    public class MapInfoDrillholeProject : DrillholeProject, IMapInfoDrillholeProject
    {

        /// <summary>
        /// Keys for table-level settings, each turned into a metadata path by
        /// MetaDataKey(MetadataKeys). Some pairs resolve to the same path, such as the two
        /// depth-unit keys and the two topo-file keys, so on any one table they read and write the
        /// same entry.
        /// </summary>
        public enum MetadataKeys
        {
            /// <summary>
            /// The first five entries back the overridden project properties, and each of those
            /// setters writes its value under the matching key when write-back is on.
            /// </summary>
            DrillholeCollarDepthUnits,
            DrillholeCollarNegativeDipDown,
            ConsteanSegmentLengthType,
            ConsteanSurveyType,
            CosteanZOffset,

            /// <summary>
            /// Version, Date and Module are stamped on a table by SaveStandardMetadata, and
            /// TableType by each Save*Table method. IsCosteanSurvey is written only by
            /// SaveCosteanSurveyTable.
            /// </summary>
            Version,
            Date,
            TableType,
            Module,
            IsDrillholeCollar,
            IsDrillholeSurvey,
            IsCosteanCollar,
            IsCosteanSurvey,
            ConsteanCollarDepthUnits,
            ConsteanCollarTopoFile,
            DrillholeCollarTopoFile
        }

        #region --- Static Fields Methods ---

        /// <summary>
        /// Stores our projects version number.
        /// </summary>
        private string _version = Galrono.MIConnection.Instance.GetVersion();

        /// <summary>
        /// Get or Sets our project version number.
        /// </summary>
        public string Version
        {
            // The field starts as the version reported by MIConnection.Instance whenever any
            // constructor runs, including the one XmlSerializer uses. A deserialised setup file
            // then replaces it through this setter.
            get { return _version; }
            set
            {
                // Only the in-memory value changes; unlike the setters below, nothing is written
                // to table metadata. SaveStandardMetadata stamps tables with _connection.Version,
                // not with this property.
                _version = value;
            }
        }

        /// <summary>
        /// A field indicating if we want to Validate our project when creating it.
        /// </summary>
        private bool _Validate = true;

        /// <summary>
        /// Get or Sets a boolean field indicating if we want to Validate our project when creating it.
        /// </summary>
        public bool Validate
        {
            // The two-argument constructor copies this flag from the setup file, but the XML-path
            // constructor does not.
            get { return _Validate; }
            set
            {
                _Validate = value;
            }
        }
        #endregion --- Static Fields Methods ---

        #region --- Instance Variables ---
        /// <summary>
        /// XmlSerializer only handles public members, so this field is never serialised. Each
        /// constructor sets it from the DataStore's connection. The parameterless one leaves it
        /// null when DataStore.DefaultStore is null or its connection is not a MapInfoConnection,
        /// and then every metadata call through it would throw.
        /// </summary>
        [XmlIgnore]
        private IMapInfoConnection _connection = null;
        #endregion --- Instance Variables ---

        #region --- Instance Fields ---

        /// <summary>
        /// Indicates whether property changes are written back to the MapInfo tables.
        /// </summary>
        private bool _applyPropChanges = true;

        /// <summary>
        /// Gets or sets the ProjectName. 
        /// </summary>
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                // An unchanged name does nothing. Otherwise the base name changes when write-back
                // is off, as on an object built by XmlSerializer, or when RenameProjectName
                // succeeds. RenameProjectName selects rows by the current Name, so it has to run
                // before the base name is replaced. On failure the old name stays.
                if (base.Name != value)
                {
                    if (!_applyPropChanges || RenameProjectName(value))
                        base.Name = value;
                }
            }
        }

        /// <summary>
        /// Gets the MapInfo connection used by the project.
        /// </summary>
        public Galrono.IO.MapInfoProvider.IMapInfoConnection MapInfoConnection
        {
            // This is null on a project built by the parameterless constructor when no default
            // store with a MapInfoConnection exists.
            get { return _connection; }
        }

        /// <summary>
        /// Gets or sets where all files are stored
        /// </summary>
        private string _projectPath = null;
        public string ProjectPath
        {
            get
            {
                // When no constructor, setup file or setter has supplied a path, it is read lazily
                // from the DrillPath variable of xsects.mbx and then cached, so later changes to
                // that variable are not seen. With a null _connection this throws.
                if (_projectPath == null)
                    _projectPath = _connection.GetMBXVariable("xsects.mbx", "DrillPath");

                return _projectPath;
            }
            set
            {
                // The path changes only when write-back is off or MoveProjectPath succeeds.
                // FileOperation.None is passed to each section's MoveSection, whereas
                // ProjectPathAndSections passes Move; that is the only difference between the two
                // setters.
                if (_projectPath != value)
                {
                    if (!_applyPropChanges || MoveProjectPath(value, MapInfoDrillholeSection.FileOperation.None))
                    {
                        _projectPath = value;
                    }
                }
            }
        }

        /// <summary>
        /// This property gets/sets the path of the project and the associate sections.
        /// After updating the path, sections within the project are moved to the new path.
        /// </summary>
        [XmlIgnore]
        public string ProjectPathAndSections
        {
            get
            {
                // This getter uses the same lazy DrillPath lookup and the same cached field as
                // ProjectPath, so the two properties always agree.
                if (_projectPath == null)
                    _projectPath = _connection.GetMBXVariable("xsects.mbx", "DrillPath");

                return _projectPath;
            }
            set
            {
                if (_projectPath != value)
                {
                    // Because this property is XmlIgnore, the setup file stores the path once,
                    // under ProjectPath. That also means deserialisation never triggers a section
                    // move through this setter.
                    if (!_applyPropChanges || MoveProjectPath(value, MapInfoDrillholeSection.FileOperation.Move))
                    {
                        _projectPath = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether a negative dip points down. The value is stored in the drillhole collar table metadata.
        /// </summary>
        public override bool IsNegativeDipDown
        {
            get { return base.IsNegativeDipDown; }
            set
            {
                // The check compares against the base field, not the getter. True is stored as the
                // text "-1" and false as "1". InitTablesMetadata reads any other value as false,
                // including a missing key, whose default there is "1".
                if (_negativeDipDown != value)
                {
                    base.IsNegativeDipDown = value;
                    // When write-back is off or no collar table is assigned yet, only the field
                    // changes. SaveDrillholeCollarTable writes the flag again on every OnSave.
                    if (_applyPropChanges && _drillholeCollarTable != null)
                    {
                        if (value == true)
                            _connection.SetTableMetadata(_drillholeCollarTable.Name, MetaDataKey(MetadataKeys.DrillholeCollarNegativeDipDown), "-1");
                        else
                            _connection.SetTableMetadata(_drillholeCollarTable.Name, MetaDataKey(MetadataKeys.DrillholeCollarNegativeDipDown), "1");
                    }
                }
            }
        }

        /// <summary>
        /// Read only property of the map units, as this is taken from the collar table. To update this property, set the collar table.
        /// </summary>
        public override string MapUnits { get { return base.MapUnits; } }

        /// <summary>
        /// Sets or reads the depth units of the drillhole and costean tables. 
        /// Sets the metadata to both the CosteanCollar table and DrillholeCollar table.
        /// </summary>
        public override string DepthUnits
        {
            get { return base.DepthUnits; }
            set
            {
                // One value goes to both collar tables. Each table keeps its own copy, even though
                // the two keys resolve to one path. On loading, InitTablesMetadata reads the
                // costean collar table second, so its units win when both tables exist.
                if (_depthUnits != value)
                {
                    base.DepthUnits = value;
                    if (_applyPropChanges && _drillholeCollarTable != null)
                        _connection.SetTableMetadata(_drillholeCollarTable.Name, MetaDataKey(MetadataKeys.DrillholeCollarDepthUnits), value);
                    if (_applyPropChanges && _costeanCollarTable != null)
                        _connection.SetTableMetadata(_costeanCollarTable.Name, MetaDataKey(MetadataKeys.ConsteanCollarDepthUnits), value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the costean segment length type. Either Segments or Cumalative
        /// </summary>
        /// <remarks>
        ///  When Path > CosteanSegmentLengthType = Cumalative, then the length
        ///  value in each row of the costean survey table is the cumalative 
        ///  distance from the collar. Thus it is permissible for the Length
        ///  value to be zero for some rows.
        /// </remarks>
        public override CosteanSegmentLengthType CosteanSegmentLengthType
        {
            get { return base.CosteanSegmentLengthType; }
            set
            {
                // The value is stored as the literal text "Cumalative" or "Segments", spelled as
                // here. InitTablesMetadata compares case-insensitively with "cumalative", treats a
                // missing key as Cumalative and any other text as Segments, so the spelling must
                // stay in step.
                if (_costeanSegmentLengthType != value)
                {
                    base.CosteanSegmentLengthType = value;
                    if (_applyPropChanges && _costeanSurveyTable != null)
                    {
                        // An enum value outside these two cases writes nothing, although the base
                        // property has already changed.
                        switch (value)
                        {
                            case CosteanSegmentLengthType.Cumalative:
                                _connection.SetTableMetadata(_costeanSurveyTable.Name, MetaDataKey(MetadataKeys.ConsteanSegmentLengthType), "Cumalative");
                                break;
                            case CosteanSegmentLengthType.Segments:
                                _connection.SetTableMetadata(_costeanSurveyTable.Name, MetaDataKey(MetadataKeys.ConsteanSegmentLengthType), "Segments");
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the costean survey type. Either XYZ or DistanceBearing
        /// </summary>
        /// <remarks>
        ///  When Path > CosteanSurveyType = XYZ then the Length value in each
        ///  row of the survey table is the horizontal separation of the points.
        ///  
        /// </remarks>
        public override CosteanSurveyType CosteanSurveyType
        {
            get { return base.CosteanSurveyType; }
            set
            {
                // The value is stored as "DistanceBearing" or "XYZ". On reading, both match
                // case-insensitively, any other non-empty text becomes XYZ, and a missing key is
                // inferred from the stored survey X column.
                if (_costeanSurveyType != value)
                {
                    base.CosteanSurveyType = value;
                    if (_applyPropChanges && _costeanSurveyTable != null)
                    {
                        switch (value)
                        {
                            case CosteanSurveyType.DistanceBearing:
                                _connection.SetTableMetadata(_costeanSurveyTable.Name, MetaDataKey(MetadataKeys.ConsteanSurveyType), "DistanceBearing");
                                break;
                            case CosteanSurveyType.XYZ:
                                _connection.SetTableMetadata(_costeanSurveyTable.Name, MetaDataKey(MetadataKeys.ConsteanSurveyType), "XYZ");
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the offset to be used in visualisation for Costean sections.
        /// This may not always be required and is only utilised if desired.
        /// </summary>
        public override double CosteanZOffset
        {
            get { return base.CosteanZOffset; }
            set
            {
                // The value is formatted with the same ConnectionEnums.US_CULTURE that
                // InitTablesMetadata parses with, so the stored text reads back as the same number
                // whatever the machine's culture is. The change test is an exact double
                // comparison.
                if (_costeanZOffset != value)
                {
                    base.CosteanZOffset = value;
                    if (_applyPropChanges && _costeanCollarTable != null)
                        _connection.SetTableMetadata(_costeanCollarTable.Name, MetaDataKey(MetadataKeys.CosteanZOffset), value.ToString(ConnectionEnums.US_CULTURE));
                }
            }
        }

        /// <summary>
        /// Gets the directory path to the .sdf file where all the tables for this
        /// project are stored.
        /// </summary>
        [XmlIgnore]
        public virtual string CachePath
        {
            get
            {
                // The path is built from the ApplicationData folder, a Galrono folder, the shell
                // name and the current Name plus ".sdf". It is recomputed on every call, so after
                // a rename it points at a different file. For a project named Pit1 the last part
                // is Pit1.sdf. Nothing here creates the file or folders.
                return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                string.Format("Galrono\\" + MIConnection.Instance.ShellName() + "\\{0}.sdf", Name));
            }
        }

        /// <summary>
        /// Returns the ProjectName.preview.png file name (name of the view image file)
        /// </summary>
        [XmlIgnore]
        public string PreviewImageFile
        {
            // Only a file name, with no directory part; a project named Pit1 gives
            // Pit1.preview.png.
            get { return String.Format("{0}.preview.png", Name); }
        }

        /// <summary>
        /// Returns the ProjectName.setup.xml file name where the serialised project data is stored.
        /// </summary>
        [XmlIgnore]
        public string SetupFile
        {
            // The same file name that SaveMetadata and LoadMetadata(path, name) build for
            // themselves, without the directory.
            get { return String.Format("{0}.setup.xml", Name); }
        }

        #endregion --- Instance Fields ---

        #region --- Construtors ---

        /// <summary>
        /// Initializes a new instance of the <see cref="MapInfoDrillholeProject"/> class.
        /// </summary>
        public MapInfoDrillholeProject()
        {
            // XmlSerializer builds objects through this constructor and then assigns properties
            // such as Name and ProjectPath. With write-back off those assignments only set fields
            // instead of renaming rows or moving sections. Nothing in this code sets the flag back
            // to true for such an object.
            _applyPropChanges = false;
            // If there is no default store, or its connection is not a MapInfoConnection,
            // _connection stays null.
            _projectDatabase = DataStore.DefaultStore;
            if (_projectDatabase != null)
                _connection = (_projectDatabase.Connection as MapInfoConnection);
        }

        //Constructor used when creating a new drillhole project
        public MapInfoDrillholeProject(DataStore projectDatabase, string project)
        {
            // This constructor requires the concrete MapInfoConnection type, while the XML-path
            // constructor accepts any IMapInfoConnection. Otherwise a plain Exception is thrown
            // before any shared state is touched.
            _connection = (projectDatabase.Connection as MapInfoConnection);
            if (_connection == null)
                throw new Exception("Must have a MapInfo connection for a MapInfoDrillhole Project");

            if (DrillholeProject._defaultProject == null)  //the first time we call this constructor, we create the default project
                DrillholeProject._defaultProject = this;

            _projectDatabase = projectDatabase;
            _currentProject = project;

            // A null project skips the lookup, which leaves _projectPath null so that ProjectPath
            // falls back to DrillPath. Otherwise the project's own path row is the one with this
            // project and an empty Section value, the same row MoveProjectPath rewrites. Only the
            // first match is read; if there is none, the path also stays null.
            if (project != null)
            {
                string sectionTableName = DrillholeSectionManagerTable();

                using (IDbCommand cmd = _connection.CreateCommand())
                {
                    cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\" AND Section = \"\"", sectionTableName, project);
                    using (var record = cmd.ExecuteReader())
                    {
                        if (record.Read())
                        {
                            _projectPath = record["Path"].ToString();
                        }
                    }
                }
            }

            // After the tables are set up, the metadata pass reads only tables already assigned to
            // the table fields. It writes backing fields directly, so loading writes nothing back
            // to metadata.
            InitTables();

            InitTablesMetadata();

            // Refresh our project metadata
            {
                // From the setup file only Description, Created, Modified and Validate are taken;
                // tables and units come from the projects table and table metadata. A null path or
                // name, a missing file or an unreadable file gives null, and the defaults stay.
                MapInfoDrillholeProject proj = LoadMetadata(_projectPath, project);
                if (proj != null)
                {
                    Description = proj.Description;
                    Created = proj.Created;
                    Modified = proj.Modified;
                    Validate = proj.Validate;
                }
            }
        }

        /// <summary>
        /// Construct from an exisiting XML file. Used by the ProjectManager when opening an XML project.
        /// </summary>
        /// <param name="projectDatabase"></param>
        /// <param name="xmlPath"></param>
        public MapInfoDrillholeProject(DataStore projectDatabase, string project, string xmlPath)
        {
            // Any IMapInfoConnection is accepted here, not only MapInfoConnection.
            _connection = (projectDatabase.Connection as IMapInfoConnection);
            if (_connection == null)
                throw new Exception("Must have a MapInfo connection for a MapInfoDrillhole Project");

            if (DrillholeProject._defaultProject == null)  //the first time we call this constructor, we create the default project
                DrillholeProject._defaultProject = this;

            _projectDatabase = projectDatabase;
            _currentProject = project;
            // The project directory is taken as the folder that holds the setup file.
            // DeSerializeDrillholeTable then prefers table files found in that folder over the
            // stored absolute paths.
            _projectPath = System.IO.Path.GetDirectoryName(xmlPath);

            // The steps run in order. The XML fills the table fields, OpenTables opens their
            // files, and then settings and column mappings are read from the open tables. Unlike
            // the other constructor, this one loads the field mappings explicitly, because no
            // Create*Table method runs here.
            InitFromXML(xmlPath);
            OpenTables();
            InitTablesMetadata();
            InitTableFieldMappingMetadata();

            // The same file is deserialised a second time with XmlSerializer, only to copy the
            // descriptive fields; Validate is not copied.
            MapInfoDrillholeProject proj = LoadMetadata(xmlPath);
            if (proj != null)
            {
                Description = proj.Description;
                Created = proj.Created;
                Modified = proj.Modified;
            }
        }

        #endregion --- Construtors ---

        #region --- Housekeeping ---

        #region --- Shared Methods

        /// <summary>
        /// Returns the text between the first pair of double quotes in a coordinate-system string,
        /// or "m" when there is no quote or no closing quote. For example, text containing , "ft",
        /// gives ft, and "" gives an empty string rather than the default. A null argument throws.
        /// </summary>
        public static string GetCoordSysUnits(string strCoordSys)
        {
            string unit = "m"; //Default to meters

            var index = strCoordSys.IndexOf('"');
            if (index >= 0)
            {
                index++;
                var end = strCoordSys.IndexOf('"', index);
                if (end >= 0)
                    unit = strCoordSys.Substring(index, end - index);
            }

            return unit;
        }

        #endregion --- Shared Methods

        #region --- Serialising Methods ---

        /// <summary>
        /// Saves the projects to a file in the .ini (XML) format.
        /// </summary>
        /// <returns></returns>
        public bool SaveMetadata()
        {
            // The file is written into ProjectPath as Name plus ".setup.xml", the same file the
            // LoadMetadata overloads and the XML-path constructor read. Reading ProjectPath can
            // trigger the DrillPath lookup first. The result is SerialiseAs's, which is false on
            // any I/O or serialisation error.
            bool success = false;
            // Always save our project file
            string filename = System.IO.Path.Combine(ProjectPath, String.Format("{0}.setup.xml", Name));
            success = SerialiseAs(this, filename);
            return success;
        }

        /// <summary>
        /// Method to Serialise the project class.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool SerialiseAs(MapInfoDrillholeProject project, string filename)
        {
            bool success = false;
            try
            {
                // FileMode.Create overwrites any existing file. Code page 28591 must stay the same
                // as the one LoadMetadata reads with.
                using (var writer = new System.IO.StreamWriter(new System.IO.FileStream(filename, System.IO.FileMode.Create), Encoding.GetEncoding(28591)))
                {
                    // XmlSerializer writes the public read-write properties not marked XmlIgnore,
                    // including the overrides above. Get-only ones such as MapUnits are not
                    // written. On reading, those properties are assigned through their setters.
                    var serializer = new XmlSerializer(typeof(MapInfoDrillholeProject));
                    serializer.Serialize(writer, project);
                }
                success = true;
            }
            catch
            {
                // Every exception is swallowed, so callers only learn that the save failed.
                success = false;
            }
            return success;
        }

        public static MapInfoDrillholeProject LoadMetadata(string projectPath, string projectName)
        {
            // A null or empty argument returns null without touching the disk. Otherwise the file
            // name is built the same way as SetupFile.
            if (!string.IsNullOrEmpty(projectPath) && !String.IsNullOrEmpty(projectName))
            {
                string filename = System.IO.Path.Combine(projectPath, String.Format("{0}.setup.xml", projectName));
                return LoadMetadata(filename);
            }
            return null;
        }

        // Static methods to Deserialise the project class.
        public static MapInfoDrillholeProject LoadMetadata(string xmlFilename)
        {
            MapInfoDrillholeProject project = null;
            try
            {
                // A missing file returns null instead of throwing, and so does any read or
                // deserialisation error caught below.
                if (System.IO.File.Exists(xmlFilename))
                {
                    using (var reader = new System.IO.StreamReader(new System.IO.FileStream(xmlFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read), Encoding.GetEncoding(28591)))
                    {
                        var serializer = new XmlSerializer(typeof(MapInfoDrillholeProject));
                        // Deserialising runs the parameterless constructor, so the returned object
                        // takes DataStore.DefaultStore's connection and has write-back off.
                        project = (MapInfoDrillholeProject)serializer.Deserialize(reader);
                    }
                }
            }
            catch
            {
                project = null;
            }
            return project;
        }

        /// <summary>
        /// Used when opening a project from XML.
        /// </summary>
        /// <param name="xmlPath"></param>
        protected void InitFromXML(string xmlPath)
        {
            // First we must create an XmlNamespaceManager object to 
            // properly parse out the namespace prefixes. 
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(new NameTable());
            // The xsi and xsd prefixes that XmlSerializer output uses are declared up front, so
            // ParseElement can resolve them when it reparses the root element as a fragment.
            xmlnsManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            xmlnsManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");

            //load our project file into an XMLDcoument
            XDocument xDoc;
            // DTD processing is ignored and no resolver is set, so a doctype or external entity in
            // the file is not fetched.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var xmlReader = XmlReader.Create(xmlPath, settings))
                xDoc = XDocument.Load(xmlReader);

            //parse our serialised mapbasic object
            XElement project = ParseElement(xDoc.Root.ToString(), xmlnsManager);

            // Each single-table element is optional, and a missing one leaves that field null. The
            // child element names must match the names under which those tables were serialised.
            _drillholeCollarTable = DeSerializeDrillholeTable(this, project.Element("DrillholeCollarTable"));
            _drillholeSurveyTable = DeSerializeDrillholeTable(this, project.Element("DrillholeSurveyTable"));
            _costeanCollarTable = DeSerializeDrillholeTable(this, project.Element("CosteanCollarTable"));
            _costeanSurveyTable = DeSerializeDrillholeTable(this, project.Element("CosteanSurveyTable"));

            // The AssayTables and SurfaceTables elements are required: if either is absent,
            // Element returns null and calling Elements on it throws. Tables are appended, so any
            // already in the lists are kept.
            _assayTables.AddRange(DeSerializeDrillholeTables(this, project.Element("AssayTables").Elements()));
            _surfaceTables.AddRange(DeSerializeDrillholeTables(this, project.Element("SurfaceTables").Elements()));

            _polygonTable = DeSerializeDrillholeTable(this, project.Element("PolygonTable"));
            _topographyTable = DeSerializeDrillholeTable(this, project.Element("TopographyTable"));
        }

        /// <summary>
        /// Reads strXml as an element fragment, using the supplied manager to resolve prefixes,
        /// with no DTD processing and no resolver.
        /// </summary>
        public static XElement ParseElement(string strXml, XmlNamespaceManager mngr)
        {
            XmlParserContext context = new XmlParserContext(null, mngr, null, XmlSpace.None);
            XmlTextReader textReader = new XmlTextReader(strXml, XmlNodeType.Element, context);
            textReader.DtdProcessing = DtdProcessing.Ignore;
            textReader.XmlResolver = null;
            return XElement.Load(textReader);
        }

        /// <summary>
        /// A null element returns null. Type and Usage must be exact enum names, or Enum.Parse
        /// throws and the whole XML load fails.
        /// </summary>
        public static DrillholeTable DeSerializeDrillholeTable(MapInfoDrillholeProject project, XElement tableElement)
        {
            if (tableElement == null)
                return null;

            string path = (string)tableElement.Element("Path");
            // If a file with the same name exists in the project directory, that local copy wins.
            // For example, a stored C:\old\collar.tab with collar.tab present under ProjectPath
            // resolves to the ProjectPath copy; otherwise the stored path is kept.
            string localPath = System.IO.Path.Combine(project.ProjectPath, System.IO.Path.GetFileName(path));
            if (System.IO.File.Exists(localPath))
                path = localPath;

            return new DrillholeTable(project,
                                                (string)tableElement.Element("Name"),
                                                path,
                                                (DrillholeTable.TableType)Enum.Parse(typeof(DrillholeTable.TableType), (string)tableElement.Element("Type")),
                                                (DrillholeTable.TableUsage)Enum.Parse(typeof(DrillholeTable.TableUsage), (string)tableElement.Element("Usage")));
        }

        /// <summary>
        /// The XML children keep their order in the result. Elements never yields null, so every
        /// entry is a table.
        /// </summary>
        public static DrillholeTable[] DeSerializeDrillholeTables(MapInfoDrillholeProject project, IEnumerable<XElement> tableElements)
        {
            List<DrillholeTable> tables = new List<DrillholeTable>();
            foreach (XElement element in tableElements)
            {
                tables.Add(DeSerializeDrillholeTable(project, element));
            }
            return tables.ToArray();
        }
        #endregion --- Serialising Methods ---

        #region --- Initialisation Methods ---

        /// <summary>
        /// Get the metadata stored with a Collar or Costean table
        /// </summary>
        /// <remarks>
        /// Call this function when project is created or opened.
        /// </remarks>
        protected void InitTablesMetadata()
        {
            // Backing fields are set directly, bypassing the setters, so loading never writes
            // metadata. When both collar tables exist, the costean collar table is read second,
            // and its map units and depth units replace the drillhole collar's.
            if (_drillholeCollarTable != null)
            {
                // Map units come from the table's coordinate system, not from metadata; see
                // GetCoordSysUnits.
                _mapUnits = GetCoordSysUnits(_connection.TableCoordSys(_drillholeCollarTable.Name));
                // Missing depth units default to "m".
                _depthUnits = _connection.GetTableMetadata(_drillholeCollarTable.Name, MetaDataKey(MetadataKeys.DrillholeCollarDepthUnits), "m");
                if (_connection.GetTableMetadata(_drillholeCollarTable.Name, MetaDataKey(MetadataKeys.DrillholeCollarNegativeDipDown), "1") == "-1")
                    _negativeDipDown = true;
                else
                    _negativeDipDown = false;
            }

            if (_costeanCollarTable != null)
            {
                _mapUnits = GetCoordSysUnits(_connection.TableCoordSys(_costeanCollarTable.Name));
                _depthUnits = _connection.GetTableMetadata(_costeanCollarTable.Name, MetaDataKey(MetadataKeys.ConsteanCollarDepthUnits), "m");
                // Only an optional leading sign and a decimal point are allowed, so text such as
                // "1e3" or "1,000" fails and the offset falls back to 0. A missing key defaults to
                // "0.0".
                if (double.TryParse(_connection.GetTableMetadata(_costeanCollarTable.Name, MetaDataKey(MetadataKeys.CosteanZOffset), "0.0"), System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, ConnectionEnums.US_CULTURE, out _costeanZOffset) == false)
                    _costeanZOffset = 0;
            }

            if (_costeanSurveyTable != null)
            {
                // The default is empty, so the "" case below can tell a never-written key apart
                // from a stored value.
                var value = _connection.GetTableMetadata(_costeanSurveyTable.Name, MetaDataKey(MetadataKeys.ConsteanSurveyType), "");
                switch (value.ToLower())
                {
                    case "distancebearing":
                        _costeanSurveyType = CosteanSurveyType.DistanceBearing;
                        break;
                    case "xyz":
                        _costeanSurveyType = CosteanSurveyType.XYZ;
                        break;
                    // With no stored type, the table counts as XYZ when the survey X key holds a
                    // column number. It counts as DistanceBearing when that key is missing or
                    // holds "0".
                    case "":
                        if (_connection.GetTableMetadata(_costeanSurveyTable.Name, MetaDataKey(CosteanSurveyFields.X), "0") == "0")
                            _costeanSurveyType = CosteanSurveyType.DistanceBearing;
                        else
                            _costeanSurveyType = CosteanSurveyType.XYZ;
                        break;
                    // Any other non-empty stored text counts as XYZ.
                    default:
                        _costeanSurveyType = CosteanSurveyType.XYZ;
                        break;
                }
                // The default "Cumalative" makes a table with no stored length type read as
                // cumulative.
                if (_connection.GetTableMetadata(_costeanSurveyTable.Name, MetaDataKey(MetadataKeys.ConsteanSegmentLengthType), "Cumalative").ToLower() == "cumalative")
                    _costeanSegmentLengthType = CosteanSegmentLengthType.Cumalative;
                else
                    _costeanSegmentLengthType = CosteanSegmentLengthType.Segments;
            }
        }

        /// <summary>
        /// Get the column heading to actual names mapping used by MapInfo.
        /// The metadata is then used to look up by header the actual column name.
        /// </summary>
        protected void InitTableFieldMappingMetadata()
        {
            // Each single-table loader fills its map only while the map is empty, so a map already
            // filled by a Create*Table call is kept. Assay maps are reassigned for every table on
            // each call.
            if (_drillholeCollarTable != null)
                LoadDrillholeCollarTable(_drillholeCollarTable);
            if (_drillholeSurveyTable != null)
                LoadDrillholeSurveyTable(_drillholeSurveyTable);
            if (_costeanCollarTable != null)
                LoadCosteanCollarTable(_costeanCollarTable);
            if (_costeanSurveyTable != null)
                LoadCosteanSurveyTable(_costeanSurveyTable);
            if (_assayTables != null)
            {
                foreach (var assayTable in _assayTables)
                    LoadDrillholeAssayTable(assayTable);
            }
            if (_surfaceTables != null)
            {
                foreach (var surfaceTable in _surfaceTables)
                    LoadDrillholeSurfaceTable(surfaceTable);
            }

            if (_polygonTable != null)
                LoadDrillholeGeologyPlanTable(_polygonTable);

            if (_topographyTable != null)
            {
                if (_drillholeCollarTable != null)
                    LoadDrillholeTopographyTable(_drillholeCollarTable);
                else
                    LoadDrillholeTopographyTable(_costeanCollarTable);
            }
        }


        #endregion --- Initialisation Methods ---

        #region --- Load/ Save table Methods ---

        /// <summary>
        /// Maps from the number stored in the MIXLSYSTEM table to simpler enum TableUsage
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int TableUsageToMapInfoType(DrillholeTable.TableUsage usage)
        {
            // The numbers are the Table_Type codes that LoadTable matches in the projects table.
            // Drillhole usages take 1 to 6 in a fixed, non-sequential order, and costean usages
            // take -1 and -2. Unknown usages give 0. MapInfoTypeToTableUsage is the reverse
            // mapping.
            switch (usage)
            {
                case DrillholeTable.TableUsage.DrillholeCollar:
                    return 1;
                case DrillholeTable.TableUsage.DrillholeSurvey:
                    return 2;
                case DrillholeTable.TableUsage.Assay:
                    return 3;
                case DrillholeTable.TableUsage.Surface:
                    return 6;
                case DrillholeTable.TableUsage.GeologyPlan:
                    return 5;
                case DrillholeTable.TableUsage.Topography:
                    return 4;
                case DrillholeTable.TableUsage.CosteanCollar:
                    return -1;
                case DrillholeTable.TableUsage.CosteanSurvey:
                    return -2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Any code not listed, including 0, maps to DrillholeCollar. An unknown usage that goes
        /// through TableUsageToMapInfoType and back therefore comes back as DrillholeCollar.
        /// </summary>
        public static DrillholeTable.TableUsage MapInfoTypeToTableUsage(int usage)
        {
            switch (usage)
            {
                case 1:
                    return DrillholeTable.TableUsage.DrillholeCollar;
                case 2:
                    return DrillholeTable.TableUsage.DrillholeSurvey;
                case 3:
                    return DrillholeTable.TableUsage.Assay;
                case 6:
                    return DrillholeTable.TableUsage.Surface;
                case 5:
                    return DrillholeTable.TableUsage.GeologyPlan;
                case 4:
                    return DrillholeTable.TableUsage.Topography;
                case -1:
                    return DrillholeTable.TableUsage.CosteanCollar;
                case -2:
                    return DrillholeTable.TableUsage.CosteanSurvey;
                default:
                    return DrillholeTable.TableUsage.DrillholeCollar;
            }
        }

        /// <summary>
        /// Stamps a table with the connection's version, today's date as a short date string in the
        /// current culture, and the module text "xsects". The returned value is always true and
        /// does not reflect whether the writes took effect.
        /// </summary>
        public bool SaveStandardMetadata(string tableName)
        {
            bool success = true;
            _connection.SetTableMetadata(tableName, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.Version), _connection.Version);
            _connection.SetTableMetadata(tableName, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.Date), System.DateTime.Now.ToShortDateString());
            _connection.SetTableMetadata(tableName, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.Module), "xsects");
            return success;
        }

        #region DrillholeCollar

        /// <summary>
        /// Derives a table alias from the file name, opens the file under that alias, wraps it as
        /// an Internal collar table and loads its column mapping. The other Create*Table methods
        /// follow the same steps with their own usage and loader.
        /// </summary>
        private DrillholeTable CreateDrillholeCollarTable(string tablePath)
        {
            DrillholeTable table = null;

            string name = _connection.FilenameToTableName(tablePath);
            _connection.OpenTable(tablePath, name);

            table = new DrillholeTable(this, name, tablePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
            LoadDrillholeCollarTable(table);
            return table;
        }

        private void LoadDrillholeCollarTable(DrillholeTable table)
        {
            // The map is filled only while it is empty, so the first collar table read keeps its
            // mapping. Each entry is the column name found from the one-based number stored under
            // the field's key. A missing or out-of-range number gives an empty string.
            if (_drillholeCollarFieldMap.Count == 0)
            {
                // Metadata is read through the .tab file path, not through the open table alias.
                var dict = _connection.GetTabMetadata(table.Path);
                _drillholeCollarFieldMap.Add(DrillholeCollarFields.HoleID, FieldAssignment(table, dict, MetaDataKey(DrillholeCollarFields.HoleID)));
                _drillholeCollarFieldMap.Add(DrillholeCollarFields.Length, FieldAssignment(table, dict, MetaDataKey(DrillholeCollarFields.Length)));
                _drillholeCollarFieldMap.Add(DrillholeCollarFields.X, FieldAssignment(table, dict, MetaDataKey(DrillholeCollarFields.X)));
                _drillholeCollarFieldMap.Add(DrillholeCollarFields.Y, FieldAssignment(table, dict, MetaDataKey(DrillholeCollarFields.Y)));
                _drillholeCollarFieldMap.Add(DrillholeCollarFields.Z, FieldAssignment(table, dict, MetaDataKey(DrillholeCollarFields.Z)));
                _drillholeCollarFieldMap.Add(DrillholeCollarFields.Azimuth, FieldAssignment(table, dict, MetaDataKey(DrillholeCollarFields.Azimuth)));
                _drillholeCollarFieldMap.Add(DrillholeCollarFields.Dip, FieldAssignment(table, dict, MetaDataKey(DrillholeCollarFields.Dip)));
            }
        }

        /// <summary>
        /// The table is stamped and saved first, then its type and field numbers are written.
        /// FieldMetaDataIndex turns each field's current column name back into a one-based number.
        /// A name not in the table gives 0, which deletes that key instead of storing a stale
        /// number.
        /// </summary>
        private bool SaveDrillholeCollarTable(DrillholeTable table)
        {
            bool success = true;

            SaveStandardMetadata(table.Name);
            _connection.SaveTable(table.Name);

            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.TableType), "Collar");

            SetFieldMetaData(table.Name, MetaDataKey(DrillholeCollarFields.HoleID), FieldMetaDataIndex(table, this[DrillholeCollarFields.HoleID]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeCollarFields.Length), FieldMetaDataIndex(table, this[DrillholeCollarFields.Length]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeCollarFields.X), FieldMetaDataIndex(table, this[DrillholeCollarFields.X]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeCollarFields.Y), FieldMetaDataIndex(table, this[DrillholeCollarFields.Y]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeCollarFields.Z), FieldMetaDataIndex(table, this[DrillholeCollarFields.Z]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeCollarFields.Azimuth), FieldMetaDataIndex(table, this[DrillholeCollarFields.Azimuth]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeCollarFields.Dip), FieldMetaDataIndex(table, this[DrillholeCollarFields.Dip]));

            // The dip sign and depth units are written again here even though the setters write
            // them, so a collar table assigned after those properties were set still gets the
            // values.
            if (_negativeDipDown)
                _connection.SetTableMetadata(table.Name, MetaDataKey(MetadataKeys.DrillholeCollarNegativeDipDown), "-1");
            else
                _connection.SetTableMetadata(table.Name, MetaDataKey(MetadataKeys.DrillholeCollarNegativeDipDown), "1");

            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.DrillholeCollarDepthUnits), _depthUnits);

            return success;
        }

        #endregion DrillholeCollar

        #region DrillholeSurvey

        private DrillholeTable CreateDrillholeSurveyTable(string tablePath)
        {
            DrillholeTable table = null;

            string name = _connection.FilenameToTableName(tablePath);
            _connection.OpenTable(tablePath, name);

            table = new DrillholeTable(this, name, tablePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeSurvey);
            LoadDrillholeSurveyTable(table);
            return table;
        }

        /// <summary>
        /// Same fill-once rule as the collar map, covering depth, mid-point and coordinate fields
        /// as well as hole ID, azimuth and dip.
        /// </summary>
        private void LoadDrillholeSurveyTable(DrillholeTable table)
        {
            if (_drillholeSurveyFieldMap.Count == 0)
            {
                var dict = _connection.GetTabMetadata(table.Path);
                _drillholeSurveyFieldMap.Add(DrillholeSurveyFields.HoleID, FieldAssignment(table, dict, MetaDataKey(DrillholeSurveyFields.HoleID)));
                _drillholeSurveyFieldMap.Add(DrillholeSurveyFields.Azimuth, FieldAssignment(table, dict, MetaDataKey(DrillholeSurveyFields.Azimuth)));
                _drillholeSurveyFieldMap.Add(DrillholeSurveyFields.Depth, FieldAssignment(table, dict, MetaDataKey(DrillholeSurveyFields.Depth)));
                _drillholeSurveyFieldMap.Add(DrillholeSurveyFields.Dip, FieldAssignment(table, dict, MetaDataKey(DrillholeSurveyFields.Dip)));
                _drillholeSurveyFieldMap.Add(DrillholeSurveyFields.MidPoint, FieldAssignment(table, dict, MetaDataKey(DrillholeSurveyFields.MidPoint)));
                _drillholeSurveyFieldMap.Add(DrillholeSurveyFields.X, FieldAssignment(table, dict, MetaDataKey(DrillholeSurveyFields.X)));
                _drillholeSurveyFieldMap.Add(DrillholeSurveyFields.Y, FieldAssignment(table, dict, MetaDataKey(DrillholeSurveyFields.Y)));
                _drillholeSurveyFieldMap.Add(DrillholeSurveyFields.Z, FieldAssignment(table, dict, MetaDataKey(DrillholeSurveyFields.Z)));
            }
        }

        /// <summary>
        /// Same steps as the collar save. The type text is "Downhole Surveys", which
        /// SaveCosteanSurveyTable also uses.
        /// </summary>
        private bool SaveDrillholeSurveyTable(DrillholeTable table)
        {
            bool success = true;

            SaveStandardMetadata(table.Name);
            _connection.SaveTable(table.Name);
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.TableType), "Downhole Surveys");

            SetFieldMetaData(table.Name, MetaDataKey(DrillholeSurveyFields.HoleID), FieldMetaDataIndex(table, this[DrillholeSurveyFields.HoleID]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeSurveyFields.Azimuth), FieldMetaDataIndex(table, this[DrillholeSurveyFields.Azimuth]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeSurveyFields.Depth), FieldMetaDataIndex(table, this[DrillholeSurveyFields.Depth]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeSurveyFields.Dip), FieldMetaDataIndex(table, this[DrillholeSurveyFields.Dip]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeSurveyFields.MidPoint), FieldMetaDataIndex(table, this[DrillholeSurveyFields.MidPoint]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeSurveyFields.X), FieldMetaDataIndex(table, this[DrillholeSurveyFields.X]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeSurveyFields.Y), FieldMetaDataIndex(table, this[DrillholeSurveyFields.Y]));
            SetFieldMetaData(table.Name, MetaDataKey(DrillholeSurveyFields.Z), FieldMetaDataIndex(table, this[DrillholeSurveyFields.Z]));

            return success;
        }

        #endregion DrillholeSurvey

        #region DrillholeAssay

        private DrillholeTable CreateDrillholeAssayTable(string tablePath)
        {
            DrillholeTable table = null;

            string name = _connection.FilenameToTableName(tablePath);
            _connection.OpenTable(tablePath, name);

            table = new DrillholeTable(this, name, tablePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Assay);
            LoadDrillholeAssayTable(table);
            return table;
        }

        /// <summary>
        /// Unlike the single-table loaders, assay maps are keyed by table name, and every field is
        /// reassigned on each call, so a reload refreshes the mapping. Two tables with the same
        /// Name share one map.
        /// </summary>
        private void LoadDrillholeAssayTable(DrillholeTable drillholeTable)
        {
            if (!_assayFieldMaps.ContainsKey(drillholeTable.Name))
                _assayFieldMaps[drillholeTable.Name] = new Dictionary<AssayFields, string>();
            var dict = _connection.GetTabMetadata(drillholeTable.Path);
            _assayFieldMaps[drillholeTable.Name][AssayFields.HoleID] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.HoleID));
            _assayFieldMaps[drillholeTable.Name][AssayFields.From] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.From));
            _assayFieldMaps[drillholeTable.Name][AssayFields.To] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.To));

            _assayFieldMaps[drillholeTable.Name][AssayFields.X_From] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.X_From));
            _assayFieldMaps[drillholeTable.Name][AssayFields.Y_From] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.Y_From));
            _assayFieldMaps[drillholeTable.Name][AssayFields.Z_From] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.Z_From));
            _assayFieldMaps[drillholeTable.Name][AssayFields.X_To] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.X_To));
            _assayFieldMaps[drillholeTable.Name][AssayFields.Y_To] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.Y_To));
            _assayFieldMaps[drillholeTable.Name][AssayFields.Z_To] = FieldAssignment(drillholeTable, dict, MetaDataKey(AssayFields.Z_To));
        }

        /// <summary>
        /// Hole ID, From and To come from GetAssayFieldAssignments, which may borrow column numbers
        /// from other assay tables, rather than from the stored map. From and To then go through
        /// FieldMetaDataIndexAssay, so a name missing from this table can still take a column
        /// number found in another assay table. Hole ID uses the plain lookup.
        /// </summary>
        private bool SaveDrillholeAssayTable(DrillholeTable table)
        {
            bool success = true;

            SaveStandardMetadata(table.Name);
            _connection.SaveTable(table.Name);

            string holeIdField, fromField, toField;
            GetAssayFieldAssignments(table.Name, out holeIdField, out fromField, out toField);

            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.TableType), "Downhole Data");

            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.HoleID), FieldMetaDataIndex(table, holeIdField));
            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.From), FieldMetaDataIndexAssay(table, fromField));
            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.To), FieldMetaDataIndexAssay(table, toField));

            // The coordinate fields come from the per-table map through the indexer. As with the
            // other fields, each is stored when found and deleted when not.
            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.X_From), FieldMetaDataIndex(table, this[table.Name, AssayFields.X_From]));
            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.Y_From), FieldMetaDataIndex(table, this[table.Name, AssayFields.Y_From]));
            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.Z_From), FieldMetaDataIndex(table, this[table.Name, AssayFields.Z_From]));
            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.X_To), FieldMetaDataIndex(table, this[table.Name, AssayFields.X_To]));
            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.Y_To), FieldMetaDataIndex(table, this[table.Name, AssayFields.Y_To]));
            SetFieldMetaData(table.Name, MetaDataKey(AssayFields.Z_To), FieldMetaDataIndex(table, this[table.Name, AssayFields.Z_To]));

            return success;
        }

        #endregion DrillholeAssay

        #region DrillholeGeologyPlan

        private DrillholeTable CreateDrillholeGeologyPlanTable(string tablePath)
        {
            DrillholeTable table = null;

            string name = _connection.FilenameToTableName(tablePath);
            _connection.OpenTable(tablePath, name);

            table = new DrillholeTable(this, name, tablePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.GeologyPlan);
            LoadDrillholeGeologyPlanTable(table);
            return table;
        }

        /// <summary>
        /// Only the polygon ID column is mapped here. The same _polygonFieldMap also receives the
        /// topography Z mapping from LoadDrillholeTopographyTable.
        /// </summary>
        private void LoadDrillholeGeologyPlanTable(DrillholeTable drillholeTable)
        {
            var dict = _connection.GetTabMetadata(drillholeTable.Path);
            _polygonFieldMap.Add(PolygonFields.ID, FieldAssignment(drillholeTable, dict, MetaDataKey(PolygonFields.ID)));
        }

        /// <summary>
        /// Writes the standard stamp, the "Polygon Surface" type text and the polygon ID column
        /// number; a missing ID column deletes the key.
        /// </summary>
        private bool SaveDrillholeGeologyPlanTable(DrillholeTable table)
        {
            bool success = true;

            SaveStandardMetadata(table.Name);
            _connection.SaveTable(table.Name);
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.TableType), "Polygon Surface");
            SetFieldMetaData(table.Name, MetaDataKey(PolygonFields.ID), FieldMetaDataIndex(table, this[PolygonFields.ID]));

            return success;
        }

        #endregion DrillholeGeologyPlan

        #region DrillholeTopography

        private DrillholeTable CreateDrillholeTopographyTable(string tablePath)
        {
            DrillholeTable table = null;

            string name = _connection.FilenameToTableName(tablePath);
            _connection.OpenTable(tablePath, name);

            table = new DrillholeTable(this, name, tablePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Topography);
            LoadDrillholeTopographyTable(table);
            return table;
        }

        /// <summary>
        /// A null table is ignored. This matters because InitTableFieldMappingMetadata passes the
        /// costean collar table whenever the drillhole collar table is null, and that table may be
        /// null too.
        /// </summary>
        private void LoadDrillholeTopographyTable(DrillholeTable drillholeTable)
        {
            if (drillholeTable != null)
            {
                var dict = _connection.GetTabMetadata(drillholeTable.Path);
                _polygonFieldMap.Add(PolygonFields.Z, FieldAssignment(drillholeTable, dict, MetaDataKey(PolygonFields.Z)));
            }
        }

        private bool SaveDrillholeTopographyTable(DrillholeTable table)
        {
            bool success = true;

            SaveStandardMetadata(table.Name);
            _connection.SaveTable(table.Name);
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.TableType), "Topo Surface");

            // Any exception from looking up or writing the Z column is dropped, so the save still
            // returns true after the stamp and type have been written.
            try
            {   // stop exception writing preference file
                SetFieldMetaData(table.Name, MetaDataKey(PolygonFields.Z), FieldMetaDataIndex(table, this[PolygonFields.Z]));
            }
            catch { }

            return success;
        }

        #endregion DrillholeTopography

        #region DrillholeSurface

        /// <summary>
        /// Surface tables keep their Z column name in Tag rather than in a shared map, because
        /// there can be several of them. A null metadata store leaves Tag untouched, and OnSave
        /// later skips any surface table whose Tag is empty.
        /// </summary>
        private void LoadDrillholeSurfaceTable(DrillholeTable drillholeTable)
        {
            var dict = _connection.GetTabMetadata(drillholeTable.Path);
            if (dict != null)
                drillholeTable.Tag = FieldAssignment(drillholeTable, dict, MetaDataKey(PolygonFields.Z));
        }

        private bool SaveDrillholeSurfaceTable(DrillholeTable table)
        {
            bool success = true;

            SaveStandardMetadata(table.Name);
            _connection.SaveTable(table.Name);
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.TableType), "Surface");

            try
            {   // stop exception writing preference file
                // If Tag does not hold a string, the name passed on is null, FieldMetaDataIndex
                // finds no column and the key is deleted.
                SetFieldMetaData(table.Name, MetaDataKey(PolygonFields.Z), FieldMetaDataIndex(table, table.Tag as string));
            }
            catch { }

            return success;
        }

        private DrillholeTable CreateDrillholeSurfaceTable(string tablePath)
        {
            DrillholeTable table = null;

            string name = _connection.FilenameToTableName(tablePath);
            _connection.OpenTable(tablePath, name);

            table = new DrillholeTable(this, name, tablePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Surface);
            LoadDrillholeSurfaceTable(table);
            return table;
        }

        #endregion DrillholeSurface

        #region CosteanCollar

        private DrillholeTable CreateCosteanCollarTable(string tablePath)
        {
            DrillholeTable table = null;

            string name = _connection.FilenameToTableName(tablePath);
            _connection.OpenTable(tablePath, name);

            table = new DrillholeTable(this, name, tablePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.CosteanCollar);
            LoadCosteanCollarTable(table);
            return table;
        }

        private void LoadCosteanCollarTable(DrillholeTable drillholeTable)
        {
            // Same fill-once rule as the drillhole collar map. There is no dip field, and Bearing
            // takes the place of azimuth.
            if (_costeanCollarFieldMap.Count == 0)
            {
                var dict = _connection.GetTabMetadata(drillholeTable.Path);

                _costeanCollarFieldMap.Add(CosteanCollarFields.HoleID, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanCollarFields.HoleID)));
                _costeanCollarFieldMap.Add(CosteanCollarFields.Length, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanCollarFields.Length)));
                _costeanCollarFieldMap.Add(CosteanCollarFields.X, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanCollarFields.X)));
                _costeanCollarFieldMap.Add(CosteanCollarFields.Y, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanCollarFields.Y)));
                _costeanCollarFieldMap.Add(CosteanCollarFields.Z, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanCollarFields.Z)));
                _costeanCollarFieldMap.Add(CosteanCollarFields.Bearing, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanCollarFields.Bearing)));
            }
        }

        /// <summary>
        /// Costean collars get the same "Collar" type text as drillhole collars and the same key
        /// paths for hole ID, length and coordinates. Bearing shares the path that drillhole
        /// Azimuth uses, so one table's mapping reads the same either way.
        /// </summary>
        private bool SaveCosteanCollarTable(DrillholeTable table)
        {
            bool success = true;

            SaveStandardMetadata(table.Name);
            _connection.SaveTable(table.Name);
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.TableType), "Collar");

            SetFieldMetaData(table.Name, MetaDataKey(CosteanCollarFields.HoleID), FieldMetaDataIndex(table, this[CosteanCollarFields.HoleID]));
            SetFieldMetaData(table.Name, MetaDataKey(CosteanCollarFields.Length), FieldMetaDataIndex(table, this[CosteanCollarFields.Length]));
            SetFieldMetaData(table.Name, MetaDataKey(CosteanCollarFields.X), FieldMetaDataIndex(table, this[CosteanCollarFields.X]));
            SetFieldMetaData(table.Name, MetaDataKey(CosteanCollarFields.Y), FieldMetaDataIndex(table, this[CosteanCollarFields.Y]));
            SetFieldMetaData(table.Name, MetaDataKey(CosteanCollarFields.Z), FieldMetaDataIndex(table, this[CosteanCollarFields.Z]));
            SetFieldMetaData(table.Name, MetaDataKey(CosteanCollarFields.Bearing), FieldMetaDataIndex(table, this[CosteanCollarFields.Bearing]));

            // The Z offset uses the same culture as its setter and InitTablesMetadata.
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.CosteanZOffset), _costeanZOffset.ToString(ConnectionEnums.US_CULTURE));
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.ConsteanCollarDepthUnits), _depthUnits);

            return success;
        }

        #endregion CosteanCollar

        #region CosteanSurvey

        private DrillholeTable CreateCosteanSurveyTable(string tablePath)
        {
            DrillholeTable table = null;

            string name = _connection.FilenameToTableName(tablePath);
            _connection.OpenTable(tablePath, name);

            table = new DrillholeTable(this, name, tablePath, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.CosteanSurvey);
            LoadCosteanSurveyTable(table);
            return table;
        }

        private void LoadCosteanSurveyTable(DrillholeTable drillholeTable)
        {
            // Fills every costean survey field, both distance-bearing and XYZ, regardless of the
            // survey type, and only while the map is empty.
            if (_costeanSurveyFieldMap.Count == 0)
            {
                var dict = _connection.GetTabMetadata(drillholeTable.Path);
                _costeanSurveyFieldMap.Add(CosteanSurveyFields.HoleID, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanSurveyFields.HoleID)));
                _costeanSurveyFieldMap.Add(CosteanSurveyFields.Order, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanSurveyFields.Order)));
                _costeanSurveyFieldMap.Add(CosteanSurveyFields.Bearing, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanSurveyFields.Bearing)));
                _costeanSurveyFieldMap.Add(CosteanSurveyFields.Inclination, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanSurveyFields.Inclination)));
                _costeanSurveyFieldMap.Add(CosteanSurveyFields.Length, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanSurveyFields.Length)));
                _costeanSurveyFieldMap.Add(CosteanSurveyFields.X, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanSurveyFields.X)));
                _costeanSurveyFieldMap.Add(CosteanSurveyFields.Y, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanSurveyFields.Y)));
                _costeanSurveyFieldMap.Add(CosteanSurveyFields.Z, FieldAssignment(drillholeTable, dict, MetaDataKey(CosteanSurveyFields.Z)));
            }
        }

        /// <summary>
        /// Only the group matching _costeanSurveyType is written. DistanceBearing writes bearing,
        /// inclination, length and the length type; XYZ writes the three coordinates. Keys of the
        /// other group are neither written nor deleted, so an old X number can remain on a table
        /// saved as DistanceBearing.
        /// </summary>
        private bool SaveCosteanSurveyTable(DrillholeTable table)
        {
            bool success = true;

            SaveStandardMetadata(table.Name);
            _connection.SaveTable(table.Name);
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.TableType), "Downhole Surveys");

            SetFieldMetaData(table.Name, MetaDataKey(CosteanSurveyFields.HoleID), FieldMetaDataIndex(table, this[CosteanSurveyFields.HoleID]));
            SetFieldMetaData(table.Name, MetaDataKey(CosteanSurveyFields.Order), FieldMetaDataIndex(table, this[CosteanSurveyFields.Order]));

            switch (_costeanSurveyType)
            {
                case CosteanSurveyType.DistanceBearing:
                    SetFieldMetaData(table.Name, MetaDataKey(CosteanSurveyFields.Bearing), FieldMetaDataIndex(table, this[CosteanSurveyFields.Bearing]));
                    SetFieldMetaData(table.Name, MetaDataKey(CosteanSurveyFields.Inclination), FieldMetaDataIndex(table, this[CosteanSurveyFields.Inclination]));
                    SetFieldMetaData(table.Name, MetaDataKey(CosteanSurveyFields.Length), FieldMetaDataIndex(table, this[CosteanSurveyFields.Length]));

                    _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.ConsteanSurveyType), "DistanceBearing");
                    switch (_costeanSegmentLengthType)
                    {
                        case CosteanSegmentLengthType.Cumalative:
                            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.ConsteanSegmentLengthType), "Cumalative");
                            break;
                        case CosteanSegmentLengthType.Segments:
                            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.ConsteanSegmentLengthType), "Segments");
                            break;
                        default:
                            break;
                    }
                    break;
                case CosteanSurveyType.XYZ:
                    SetFieldMetaData(table.Name, MetaDataKey(CosteanSurveyFields.X), FieldMetaDataIndex(table, this[CosteanSurveyFields.X]));
                    SetFieldMetaData(table.Name, MetaDataKey(CosteanSurveyFields.Y), FieldMetaDataIndex(table, this[CosteanSurveyFields.Y]));
                    SetFieldMetaData(table.Name, MetaDataKey(CosteanSurveyFields.Z), FieldMetaDataIndex(table, this[CosteanSurveyFields.Z]));

                    _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.ConsteanSurveyType), "XYZ");
                    break;
                default:
                    break;
            }

            // Marks the table as a costean survey with "1" on every save, whichever survey type
            // was written above.
            _connection.SetTableMetadata(table.Name, MetaDataKey(MapInfoDrillholeProject.MetadataKeys.IsCosteanSurvey), "1");

            return success;
        }

        #endregion CosteanSurvey


        #endregion --- Load/Save table Methods ---

        #region --- Init Tables ---

        /// <summary>
        /// Queries the projects table for rows with this project's Name and the usage's Table_Type
        /// code, then opens the table named in the match at position tableIndex. For example,
        /// tableIndex 2 needs three matching rows; with only two, null is returned. Only Assay and
        /// Surface honour indexes above 0; every other usage returns null for those.
        /// </summary>
        protected override DrillholeTable LoadTable(DrillholeTable.TableUsage usage, int tableIndex)
        {
            // open the project's pointer table and parse it to get the information about the given table
            string tableName = DrillholeProjectTable();
            int mapInfoType = TableUsageToMapInfoType(usage);

            DrillholeTable drillholeTable = null;

            //loop through the projects table and find the current tables full path.
            using (IDbCommand cmd = _connection.CreateCommand())
            {
                cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE (Project_Name = \"{1}\") AND (Table_Type = {2})", tableName, Name, mapInfoType);

                using (var record = cmd.ExecuteReader())
                {
                    // Reading tableIndex + 1 times leaves the reader on the wanted row, and
                    // running out early returns null before anything is opened.
                    for (int i = 0; i <= tableIndex; i++)
                    {
                        if (!record.Read())
                            return drillholeTable;
                    }

                    switch (usage)
                    {
                        case DrillholeTable.TableUsage.DrillholeCollar:
                            if (tableIndex == 0)
                                drillholeTable = CreateDrillholeCollarTable(record["Table_Name"].ToString());
                            break;
                        case DrillholeTable.TableUsage.DrillholeSurvey:
                            if (tableIndex == 0)
                                drillholeTable = CreateDrillholeSurveyTable(record["Table_Name"].ToString());
                            break;
                        case DrillholeTable.TableUsage.Assay:
                            drillholeTable = CreateDrillholeAssayTable(record["Table_Name"].ToString());
                            break;
                        case DrillholeTable.TableUsage.Surface:
                            drillholeTable = CreateDrillholeSurfaceTable(record["Table_Name"].ToString());
                            break;
                        case DrillholeTable.TableUsage.GeologyPlan:
                            if (tableIndex == 0)
                                drillholeTable = CreateDrillholeGeologyPlanTable(record["Table_Name"].ToString());
                            break;
                        case DrillholeTable.TableUsage.Topography:
                            if (tableIndex == 0)
                                drillholeTable = CreateDrillholeTopographyTable(record["Table_Name"].ToString());
                            break;
                        case DrillholeTable.TableUsage.CosteanCollar:
                            if (tableIndex == 0)
                                drillholeTable = CreateCosteanCollarTable(record["Table_Name"].ToString());
                            break;
                        case DrillholeTable.TableUsage.CosteanSurvey:
                            if (tableIndex == 0)
                                drillholeTable = CreateCosteanSurveyTable(record["Table_Name"].ToString());
                            break;
                        default:
                            break;
                    }
                }
            }
            return drillholeTable;
        }

        /// <summary>
        /// Fields are resolved in order. First comes the named table's own metadata. Next, for any
        /// field still empty, the first column number stored on another assay table is applied to
        /// this table's columns. Last, the base implementation is used if any of the three is still
        /// missing. If no assay table has the given name, the method goes straight to the base.
        /// </summary>
        public override bool GetAssayFieldAssignments(string assayTableName, out string strHoleIDField, out string strFromField, out string strToField)
        {
            DrillholeTable assayTable = null;
            var found = false;
            strHoleIDField = null;
            strFromField = null;
            strToField = null;
            // The loop does not stop at the first match, so if several tables share the name, the
            // last one wins.
            foreach (var table in _assayTables)
            {
                if (table.Name == assayTableName)
                    assayTable = table;
            }
            
            if (assayTable != null)
            {
                // First look in the current assay table's metadata store
                var metadataStore = _connection.GetTabMetadata(assayTable.Path);
                strHoleIDField = FieldAssignment(assayTable, metadataStore, MetaDataKey(AssayFields.HoleID));
                strFromField = FieldAssignment(assayTable, metadataStore, MetaDataKey(AssayFields.From));
                strToField = FieldAssignment(assayTable, metadataStore, MetaDataKey(AssayFields.To));
                if (!string.IsNullOrEmpty(strHoleIDField) && !string.IsNullOrEmpty(strFromField) && !string.IsNullOrEmpty(strToField))
                {
                    found = true;
                }
                else
                {
                    // A value of -1 means no number has been found yet. The first other table that
                    // stores a number sets it, and later tables cannot change it.
                    var holeIdCol = -1;
                    var fromCol = -1;
                    var toCol = -1;
                    foreach (var table in _assayTables)
                    {
                        if (table.Name != assayTableName)
                        {
                            metadataStore = _connection.GetTabMetadata(table.Path);
                            if (holeIdCol == -1 && metadataStore.ContainsKey(MetaDataKey(AssayFields.HoleID)) && int.TryParse(metadataStore[MetaDataKey(AssayFields.HoleID)].ToString(), out var val))
                                holeIdCol = val;
                            if (fromCol == -1 && metadataStore.ContainsKey(MetaDataKey(AssayFields.From)) && int.TryParse(metadataStore[MetaDataKey(AssayFields.From)].ToString(), out val))
                                fromCol = val;
                            if (toCol == -1 && metadataStore.ContainsKey(MetaDataKey(AssayFields.To)) && int.TryParse(metadataStore[MetaDataKey(AssayFields.To)].ToString(), out val))
                                toCol = val;
                        }
                    }

                    // The stored number is one-based, so column 2 in another table selects
                    // FieldNames[1] here. A number beyond this table's FieldNames length is
                    // ignored.
                    if (string.IsNullOrEmpty(strHoleIDField) && holeIdCol > 0 && holeIdCol <= assayTable.FieldNames.Length)
                        strHoleIDField = assayTable.FieldNames[holeIdCol - 1];
                    if (string.IsNullOrEmpty(strFromField) && fromCol > 0 && fromCol <= assayTable.FieldNames.Length)
                        strFromField = assayTable.FieldNames[fromCol - 1];
                    if (string.IsNullOrEmpty(strToField) && toCol > 0 && toCol <= assayTable.FieldNames.Length)
                        strToField = assayTable.FieldNames[toCol - 1];

                    if (!string.IsNullOrEmpty(strHoleIDField) && !string.IsNullOrEmpty(strFromField) && !string.IsNullOrEmpty(strToField))
                    {
                        found = true;
                    }
                }
            }

            // Partial results in the out values are discarded here, because the base call assigns
            // all three again.
            if (!found)
                found = base.GetAssayFieldAssignments(assayTableName, out strHoleIDField, out strFromField, out strToField);

            return found;
        }

        /// <summary>
        /// Returns the one-based position of field in table, matched case-insensitively. When it is
        /// absent, the first positive position of that name in the project's assay tables is
        /// returned instead, which is a column number from another table; 0 means none has it. For
        /// example, From missing here but third in another assay table gives 3.
        /// </summary>
        protected int FieldMetaDataIndexAssay([NotNull] DrillholeTable table, string field)
        {
            var index = Array.FindIndex(table.FieldNames, a => string.Compare(a, field, true) == 0);
            index++;  // MapInfo is one based

            if (index <= 0)
            {
                foreach (var assayTable in _assayTables)
                {
                    index = FieldMetaDataIndex(assayTable, field);
                    if (index > 0)
                        return index;
                }
            }
            return index;
        }

        protected int FieldMetaDataIndex([NotNull] DrillholeTable table, string field)
        {
            // Not found gives -1 plus one, which is 0, and SetFieldMetaData treats that as a
            // deletion. A match on the first column gives 1.
            var index = Array.FindIndex(table.FieldNames, a => string.Compare(a, field, true) == 0);
            index++;  // MapInfo is one based
            return index;
        }

        /// <summary>
        /// Turns a stored one-based column number back into a column name of table. A missing key,
        /// non-integer text, 0, a negative number or a number past the end gives an empty string,
        /// never null. For example, "3" on a table with columns A, B, C, D gives C, while "5" gives
        /// an empty string.
        /// </summary>
        internal static string FieldAssignment(DrillholeTable table, Hashtable metadataStore, string metadataKey)
        {
            if (metadataStore.ContainsKey(metadataKey)
                && int.TryParse(metadataStore[metadataKey].ToString(), out var index)
                && index > 0 && index <= table.FieldNames.Length)
                return table.FieldNames[index - 1];
            else
                return string.Empty;
        }

        /// <summary>
        /// Positive indexes are stored as numbers. Zero or less removes the key, so FieldAssignment
        /// will not find a stale column number later.
        /// </summary>
        private void SetFieldMetaData(string tableName, string strMetadataKey, int fieldIndex)
        {
            if (fieldIndex > 0)
                _connection.SetTableMetadata(tableName, strMetadataKey, fieldIndex);
            else
                _connection.DeleteTableMetadata(tableName, strMetadataKey, false);
        }

        /// <summary>
        /// Gives the fixed metadata path for each collar field and an empty string for any other
        /// value. These paths are what tables already carry, so changing one would leave previously
        /// saved assignments unread.
        /// </summary>
        public static string MetaDataKey(DrillholeCollarFields column)
        {
            switch (column)
            {
                case DrillholeCollarFields.Azimuth:
                    return "\\Discover\\xsects\\collar\\CA";
                case DrillholeCollarFields.Dip:
                    return "\\Discover\\xsects\\collar\\CD";
                case DrillholeCollarFields.HoleID:
                    return "\\Discover\\xsects\\collar\\CH";
                case DrillholeCollarFields.X:
                    return "\\Discover\\xsects\\collar\\CE";
                case DrillholeCollarFields.Y:
                    return "\\Discover\\xsects\\collar\\CN";
                case DrillholeCollarFields.Z:
                    return "\\Discover\\xsects\\collar\\CR";
                case DrillholeCollarFields.Length:
                    return "\\Discover\\xsects\\collar\\CB";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Costean collar fields use the same paths as the drillhole collar fields, with Bearing on
        /// the azimuth path. A table read as either kind therefore maps its columns the same way.
        /// </summary>
        public static string MetaDataKey(CosteanCollarFields column)
        {
            switch (column)
            {
                case CosteanCollarFields.Bearing:
                    return "\\Discover\\xsects\\collar\\CA";
                case CosteanCollarFields.HoleID:
                    return "\\Discover\\xsects\\collar\\CH";
                case CosteanCollarFields.X:
                    return "\\Discover\\xsects\\collar\\CE";
                case CosteanCollarFields.Y:
                    return "\\Discover\\xsects\\collar\\CN";
                case CosteanCollarFields.Z:
                    return "\\Discover\\xsects\\collar\\CR";
                case CosteanCollarFields.Length:
                    return "\\Discover\\xsects\\collar\\CB";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Both depth-unit keys share one path, and so do both topo-file keys. Unlisted keys give
        /// an empty string.
        /// </summary>
        public static string MetaDataKey(MetadataKeys key)
        {
            switch (key)
            {
                case MetadataKeys.ConsteanSurveyType:
                    return "\\Discover\\xsects\\dhsurvey\\DSType";
                case MetadataKeys.ConsteanSegmentLengthType:
                    return "\\Discover\\xsects\\dhsurvey\\DSLengthType";
                case MetadataKeys.CosteanZOffset:
                    return "\\Discover\\xsects\\collar\\ZOffset";
                case MetadataKeys.DrillholeCollarDepthUnits:
                    return @"\Discover\xsects\collar\DU";
                case MetadataKeys.ConsteanCollarDepthUnits:
                    return @"\Discover\xsects\collar\DU";
                case MetadataKeys.DrillholeCollarNegativeDipDown:
                    return @"\Discover\xsects\collar\DS";
                case MetadataKeys.ConsteanCollarTopoFile:
                    return @"\Discover\xsects\collar\Topogrid";
                case MetadataKeys.DrillholeCollarTopoFile:
                    return @"\Discover\xsects\collar\Topogrid";
                case MetadataKeys.Version:
                    return @"\Discover\Version";
                case MetadataKeys.Date:
                    return @"\Discover\Date";
                case MetadataKeys.TableType:
                    return @"\Discover\xsects\type";
                case MetadataKeys.Module:
                    return @"\Discover\Module";
                case MetadataKeys.IsDrillholeCollar:
                    return @"\Discover\xsects\collar\IsDownhole";
                case MetadataKeys.IsDrillholeSurvey:
                    return @"\Discover\xsects\dhsurvey\IsDownhole";
                case MetadataKeys.IsCosteanCollar:
                    return @"\Discover\xsects\collar\IsTrench";
                case MetadataKeys.IsCosteanSurvey:
                    return @"\Discover\xsects\dhsurvey\IsTrench";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// HoleID and Bearing share their paths with drillhole survey HoleID and Azimuth, so those
        /// two assignments are common to both kinds of survey table.
        /// </summary>
        public static string MetaDataKey(CosteanSurveyFields column)
        {
            switch (column)
            {
                case CosteanSurveyFields.HoleID:
                    return "\\Discover\\xsects\\dhsurvey\\DSH";
                case CosteanSurveyFields.Order:
                    return "\\Discover\\xsects\\dhsurvey\\DSO";
                case CosteanSurveyFields.Bearing:
                    return "\\Discover\\xsects\\dhsurvey\\DA";
                case CosteanSurveyFields.Inclination:
                    return "\\Discover\\xsects\\dhsurvey\\DSI";
                case CosteanSurveyFields.Length:
                    return "\\Discover\\xsects\\dhsurvey\\DSLength";
                case CosteanSurveyFields.X:
                    return "\\Discover\\xsects\\dhsurvey\\DSX";
                case CosteanSurveyFields.Y:
                    return "\\Discover\\xsects\\dhsurvey\\DSY";
                case CosteanSurveyFields.Z:
                    return "\\Discover\\xsects\\dhsurvey\\DSZ";
                default:
                    return "";
            }
        }

        /// <summary>
        /// GetAssayFieldAssignments reads the HoleID, From and To paths from every assay table when
        /// it borrows column numbers, so these three must stay the same on all of them.
        /// </summary>
        public static string MetaDataKey(AssayFields column)
        {
            switch (column)
            {
                case AssayFields.HoleID:
                    return "\\Discover\\xsects\\dhdata\\DH";
                case AssayFields.From:
                    return "\\Discover\\xsects\\dhdata\\DFrom";
                case AssayFields.To:
                    return "\\Discover\\xsects\\dhdata\\DTo";
                case AssayFields.X_From:
                    return "\\Discover\\xsects\\dhdata\\DXFrom";
                case AssayFields.Y_From:
                    return "\\Discover\\xsects\\dhdata\\DYFrom";
                case AssayFields.Z_From:
                    return "\\Discover\\xsects\\dhdata\\DZFrom";
                case AssayFields.X_To:
                    return "\\Discover\\xsects\\dhdata\\DXTo";
                case AssayFields.Y_To:
                    return "\\Discover\\xsects\\dhdata\\DYTo";
                case AssayFields.Z_To:
                    return "\\Discover\\xsects\\dhdata\\DZTo";
                default:
                    return "";
            }
        }

        /// <summary>
        /// ID and Z sit under different groups. The Z path is used for the topography table and,
        /// through Tag, for each surface table.
        /// </summary>
        public static string MetaDataKey(PolygonFields column)
        {
            switch (column)
            {
                case PolygonFields.ID:
                    return "\\Discover\\xsects\\polygonplan\\GS";
                case PolygonFields.Z:
                    return "\\Discover\\xsects\\topoplan\\TS";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Survey X, Y and Z map to the mid-point coordinate keys, next to MidPoint itself.
        /// </summary>
        public static string MetaDataKey(DrillholeSurveyFields column)
        {
            switch (column)
            {
                case DrillholeSurveyFields.Depth:
                    return "\\Discover\\xsects\\dhsurvey\\DSTo";
                case DrillholeSurveyFields.HoleID:
                    return "\\Discover\\xsects\\dhsurvey\\DSH";
                case DrillholeSurveyFields.Azimuth:
                    return "\\Discover\\xsects\\dhsurvey\\DA";
                case DrillholeSurveyFields.Dip:
                    return "\\Discover\\xsects\\dhsurvey\\DD";
                case DrillholeSurveyFields.MidPoint:
                    return "\\Discover\\xsects\\dhsurvey\\DSMid";
                case DrillholeSurveyFields.X:
                    return "\\Discover\\xsects\\dhsurvey\\DSMidX";
                case DrillholeSurveyFields.Y:
                    return "\\Discover\\xsects\\dhsurvey\\DSMidY";
                case DrillholeSurveyFields.Z:
                    return "\\Discover\\xsects\\dhsurvey\\DSMidZ";
                default:
                    return "";
            }
        }

        /// <summary>
        /// MoveProjectPath and RefreshSections cast SectionManager to this manager type, so those
        /// casts throw if a different manager is created here.
        /// </summary>
        protected override DrillholeSectionManager CreateSectionManager()
        {
            return new MapInfoDrillholeSectionManager(this);
        }

        #endregion --- Init Tables ---


        public string DrillholeSectionManagerTable()
        {
            // The name is asked for again on every call. MoveProjectPath relies on this to get a
            // fresh name after it closes the sections table.
            return MapInfoDrillholeSectionManager.SectionsTable(_connection);
        }

        public string DrillholeProjectTable()
        {
            return MapInfoDrillholeProjectManager.ProjectsTable(_connection);
        }

        /// <summary>
        /// When changed, the project table will be updated with the new name,
        /// and all section entries will also be updated.
        /// </summary>
        /// <param name="newProjectName"></param>
        private bool RenameProjectName(string newProjectName)
        {
            // Project rows for the current Name are selected into a temporary result, and
            // Project_Name is updated there. The same is then done for the Project column of the
            // section rows. Afterwards both tables are packed and closed. Any exception returns
            // false, and the Name setter then keeps the old name.
            bool success = false;
            try
            {
                string sectionTableName = DrillholeSectionManagerTable();
                string projectTableName = DrillholeProjectTable();

                using (var temp = _connection.CreateCommand())
                {
                    // The same temporary name holds both selections one after the other, and it is
                    // closed once after the second update.
                    string foundRows = "_forUpdate";
                    temp.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project_Name = \"{1}\" INTO {2} NoSelect", projectTableName, Name, foundRows);
                    temp.ExecuteNonQuery();
                    temp.CommandText = Queries.Format("UPDATE {T0} SET Project_Name = \"{1}\"", foundRows, newProjectName);
                    temp.ExecuteNonQuery();

                    temp.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\" INTO {2} NoSelect", sectionTableName, Name, foundRows);
                    temp.ExecuteNonQuery();
                    temp.CommandText = Queries.Format("UPDATE {T0} SET Project = \"{1}\"", foundRows, newProjectName);
                    temp.ExecuteNonQuery();

                    _connection.CloseTable(foundRows);
                    _connection.PackTable(projectTableName);
                    _connection.PackTable(sectionTableName);
                    _connection.CloseTable(projectTableName);
                    _connection.CloseTable(sectionTableName);
                    success = true;
                }
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Method to move the project's Section files as well as files such as:
        ///     collar, dhsurvey, drillingpolygon, asssays, and the Surface prefernce
        ///     files
        /// </summary>
        /// <param name="newProjectPath"></param>
        /// <param name="sectionFileOperations"></param>
        /// <returns></returns>
        internal bool MoveProjectPath(string newProjectPath, MapInfoDrillholeSection.FileOperation sectionFileOperations)
        {
            // The project's path row, the one with an empty Section, is deleted and inserted again
            // with newProjectPath. Then, if the old and new paths differ ignoring case and
            // trailing slashes, each section under the old folder is moved. ProjectPath still
            // returns the old value here, because both setters assign the field only after this
            // returns true. Success reflects the last section moved, if any, and an exception
            // gives false.
            bool success = false;
            try
            {
                string sectionTableName = DrillholeSectionManagerTable();

                using (var temp = _connection.CreateCommand())
                {
                    string foundRows = "_forDelete";
                    temp.CommandText = Queries.Format("SELECT * FROM {T0} WHERE (Project = \"{1}\") AND (Section = \"\")INTO {2} NoSelect", sectionTableName, Name, foundRows);
                    temp.ExecuteNonQuery();
                    temp.CommandText = Queries.Format("DELETE FROM {T0}", foundRows);
                    temp.ExecuteNonQuery();
                    _connection.CloseTable(foundRows);
                    temp.CommandText = Queries.Format("INSERT INTO {T0} (Project, Path, Section) VALUES (\"{1}\", \"{2}\", \"{3}\")", sectionTableName, Name, newProjectPath, "");
                    temp.ExecuteNonQuery();

                    _connection.PackTable(sectionTableName);
                    _connection.CloseTable(sectionTableName);
                    sectionTableName = DrillholeSectionManagerTable();

                    success = true;
                }

                // also move section if exist
                {
                    // For example, old C:\Data\Proj\ and new D:\Work become C:\DATA\PROJ and
                    // D:\WORK. A section at C:\Data\Proj\S1 is then upper-cased and becomes
                    // D:\WORK\S1.
                    string oldPath = ProjectPath.TrimEnd(new char[] { '/', '\\' }).ToUpper();
                    string newPath = newProjectPath.TrimEnd(new char[] { '/', '\\' }).ToUpper();
                    if (string.Compare(oldPath, newPath, true) != 0)
                    {
                        var mgr = (MapInfoDrillholeSectionManager)SectionManager;
                        int count = mgr.Count;
                        for (int i = 0; i < count; ++i)
                        {
                            var section = (MapInfoDrillholeSection)mgr[i];
                            // Only sections strictly inside the old folder are moved, and the
                            // prefix check ignores case. A section whose path equals the folder
                            // itself is skipped.
                            if (section.SectionPath.Length > ProjectPath.Length && section.SectionPath.StartsWith(ProjectPath, StringComparison.CurrentCultureIgnoreCase))
                            {
                                var strPath = section.SectionPath.ToUpper();
                                strPath = strPath.Replace(oldPath, newPath);
                                success = section.MoveSection(strPath, sectionFileOperations);
                            }
                        }
                    }
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        // added to handle web service client wanting to display the sections
        // names/number in the drillhole project when the project was loaded.
        public void RefreshSections()
        {
            // The sections are copied out, the manager is cleared and the sections are added back
            // in the same order, so whatever the manager's Add does runs again for each of them.
            var mgr = (MapInfoDrillholeSectionManager)SectionManager;
            var count = mgr.Count;
            var sections = new MapInfoDrillholeSection[count];
            mgr.CopyTo(sections, 0);
            mgr.Clear();
            for (int i = 0; i < count; i++)
                SectionManager.Add(sections[i]);
        }

        #region ---OnAction Events---

        /// <summary>
        /// Each table present is saved in a fixed order: collar, survey, assays, topography,
        /// polygon, costean collar, costean survey, then surfaces. The bool results of the helpers
        /// are ignored, so a failed write does not stop the later tables.
        /// </summary>
        public override void OnSave()
        {
            // Collar Table
            if (_drillholeCollarTable != null)
                SaveDrillholeCollarTable(_drillholeCollarTable);

            // Survey Table
            if (_drillholeSurveyTable != null)
                SaveDrillholeSurveyTable(_drillholeSurveyTable);

            // Assay Tables
            foreach (DrillholeTable assayTable in _assayTables)
            {
                SaveDrillholeAssayTable(assayTable);
            }

            // Topography Table
            if (_topographyTable != null)
                SaveDrillholeTopographyTable(_topographyTable);

            //Polygon / Geology Table
            if (_polygonTable != null)
                SaveDrillholeGeologyPlanTable(_polygonTable);

            // Costean 
            if (_costeanCollarTable != null)
                SaveCosteanCollarTable(_costeanCollarTable);
            if (_costeanSurveyTable != null)
                SaveCosteanSurveyTable(_costeanSurveyTable);

            // Surface tables
            if (_surfaceTables != null && _surfaceTables.Count > 0)
            {
                foreach (DrillholeTable surfaceTable in _surfaceTables)
                {
                    string strSurfaceField = surfaceTable.Tag as string;
                    if (!string.IsNullOrEmpty(strSurfaceField))  // saving a surface table without a field assignment makes the project broken, don't do it
                        SaveDrillholeSurfaceTable(surfaceTable);
                }
            }
        }

        #endregion ---OnAction Events---

        /// <summary>
        /// Every project table file is opened in TablePaths order with its original case. The
        /// result holds whatever OpenTable returns for each file, in the same order.
        /// </summary>
        public string[] OpenTables()
        {
            List<string> paths = new List<string>();
            foreach (var path in TablePaths(false))
            {
                paths.Add(_connection.OpenTable(path));
            }
            
            return paths.ToArray();
        }

        /// <summary>
        /// Lower-cased paths from TablePaths(true) are compared with each open table's lower-cased
        /// path. A matching table is closed and its path removed, and the loop stops once every
        /// project path has been matched. Open tables that do not belong to the project are left
        /// open.
        /// </summary>
        public void CloseTables()
        {
            var paths = new List<string>(TablePaths(true));

            foreach (var table in _connection.Tables())
            {
                var path = _connection.TablePath(table).ToLower();
                if (paths.Contains(path))
                {
                    _connection.CloseTable(table);
                    paths.Remove(path);
                    if (paths.Count == 0)
                        break;
                }
            }
        }

        /// <summary>
        /// Lazily yields the paths of the tables that are present, in the order collar, survey,
        /// assays, topography, polygon, costean collar, costean survey, surfaces. The two branches
        /// differ only in lower-casing. Nothing runs until the sequence is enumerated, so it
        /// reflects the table fields at that moment.
        /// </summary>
        public IEnumerable<string> TablePaths(bool forceLowerCase)
        {
            string table;
            if (forceLowerCase)
            {
                if (_drillholeCollarTable != null)
                {
                    table = _drillholeCollarTable.Path.ToLower();
                    yield return table;
                }
                if (_drillholeSurveyTable != null)
                {
                    table = _drillholeSurveyTable.Path.ToLower();
                    yield return table;
                }
                foreach (var assayTable in _assayTables)
                {
                    table = assayTable.Path.ToLower();
                    yield return table;
                }
                if (_topographyTable != null)
                {
                    table = _topographyTable.Path.ToLower();
                    yield return table;
                }
                if (_polygonTable != null)
                {
                    table = _polygonTable.Path.ToLower();
                    yield return table;
                }
                if (_costeanCollarTable != null)
                {
                    table = _costeanCollarTable.Path.ToLower();
                    yield return table;
                }
                if (_costeanSurveyTable != null)
                {
                    table = _costeanSurveyTable.Path.ToLower();
                    yield return table;
                }
                if (_surfaceTables != null)
                {
                    foreach (var surfaceTable in _surfaceTables)
                    {
                        table = surfaceTable.Path.ToLower();
                        yield return table;
                    }
                }
            }
            else
            {
                if (_drillholeCollarTable != null)
                {
                    table = _drillholeCollarTable.Path;
                    yield return table;
                }
                if (_drillholeSurveyTable != null)
                {
                    table = _drillholeSurveyTable.Path;
                    yield return table;
                }
                foreach (var assayTable in _assayTables)
                {
                    table = assayTable.Path;
                    yield return table;
                }
                if (_topographyTable != null)
                {
                    table = _topographyTable.Path;
                    yield return table;
                }
                if (_polygonTable != null)
                {
                    table = _polygonTable.Path;
                    yield return table;
                }
                if (_costeanCollarTable != null)
                {
                    table = _costeanCollarTable.Path;
                    yield return table;
                }
                if (_costeanSurveyTable != null)
                {
                    table = _costeanSurveyTable.Path;
                    yield return table;
                }
                if (_surfaceTables != null)
                {
                    foreach (var surfaceTable in _surfaceTables)
                    {
                        table = surfaceTable.Path;
                        yield return table;
                    }
                }
            }
        }

        /// <summary>
        /// The file is SectionLines_ plus Name plus .tab in _projectPath, and it is created on the
        /// first request. The field is used rather than ProjectPath, so no DrillPath lookup
        /// happens; a null _projectPath makes Path.Combine throw.
        /// </summary>
        public string GetSectionLineTabFile()
        {
            // Path is now set to Project path
            var path = System.IO.Path.Combine(_projectPath, "SectionLines_" + Name + ".tab");

            if (!File.Exists(path))
                if (!CreateProjectSectionLineTable())
                    // there is no table that we could read geometry information from
                    return string.Empty;

            return path;
        }

        public string GetSectionLineTable()
        {
            // The alias of an already open file is returned unchanged; otherwise the name
            // OpenTable gives is returned. When the file cannot be created, the empty path from
            // GetSectionLineTabFile is passed to these calls.
            var mapInfo = MIConnection.Instance;
            var tabFile = GetSectionLineTabFile();
            if (mapInfo.GetTablePathOpen(tabFile))
                return mapInfo.GetTablePathTableName(tabFile);
            else
                return mapInfo.OpenTable(tabFile);
        }

        /// <summary>
        /// Creates a Section Line table in the project's directory.
        /// </summary>
        /// <returns>false if the table could not be created</returns>
        private bool CreateProjectSectionLineTable()
        {
            // The three lists are parallel: entry i of columns, types and lengths describes one
            // column. The decimal and logical columns take an empty length.
            var columns = new List<string>();
            var types = new List<Galrono.ColumnType>();
            var lengths = new List<string>();

            columns.Add("SectionName");
            types.Add(Galrono.ColumnType.Char);
            lengths.Add("80");
            columns.Add("EnvelopeWidth");
            types.Add(Galrono.ColumnType.Decimal);
            lengths.Add("");
            columns.Add("ReverseViewDirection");
            types.Add(Galrono.ColumnType.Logical);
            lengths.Add("");
            columns.Add("ReadOnly");
            types.Add(Galrono.ColumnType.Logical);
            lengths.Add("");
            columns.Add("Description");
            types.Add(Galrono.ColumnType.Char);
            lengths.Add("254");

            var mapInfo = MIConnection.Instance;
            const string TempTable = "_Galrono_Temp_Section_Line";
            // Any table still open under the temporary alias is closed first, so CreateTable can
            // use that alias again.
            mapInfo.CloseTable(TempTable);
            if (mapInfo.CreateTable(TempTable, System.IO.Path.Combine(_projectPath, "SectionLines_" + Name + ".tab"), columns.ToArray(), types.ToArray(), lengths.ToArray()))
            {
                string coordSys;
                // Create a dummy map cause it will create Map-id table
                string tableName = string.Empty;
                // The coordinate system comes from the drillhole collar table, or else from the
                // costean collar table. With neither table, the lookup is given an empty name.
                if (DrillholeCollarTable != null)
                    tableName = DrillholeCollarTable.Name;
                else if (CosteanCollarTable != null)
                    tableName = CosteanCollarTable.Name;

                if (mapInfo.CreateTableMap(TempTable, mapInfo.GetTableCoordSys(tableName, out coordSys)))
                {
                    // The temporary alias is closed on both outcomes. Only the result of
                    // CreateTableMap decides whether true or false is returned.
                    mapInfo.CloseTable(TempTable);
                    return true;
                }
                else
                {
                    mapInfo.CloseTable(TempTable);
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// The section-line table is closed first. Going through GetSectionLineTable creates the
        /// file if it is missing. The remaining layers are then matched by lower-cased path, as in
        /// CloseTables.
        /// </summary>
        public void CloseProjectTablesInteractive()
        {
            // First close the invisible sections layer
            _connection.CloseTableInteractive(GetSectionLineTable());

            // Close all the others
            var paths = new List<string>(TablePaths(true));

            // The loop runs over a copy of Layers(), so closing layers does not disturb the
            // enumeration.
            foreach (var layer in new List<string>(_connection.Layers()))
            {
                var path = _connection.TablePath(layer).ToLower();
                if (paths.Contains(path))
                {
                    _connection.CloseTableInteractive(layer);
                    paths.Remove(path);
                    if (paths.Count == 0)
                        break;
                }
            }
        }

        public static string GetMapBasicProjectPath(MapInfoConnection connection)
        {
            // Reads the same DrillPath variable that ProjectPath falls back to, without needing a
            // project instance.
            return connection.GetMBXVariable("xsects.mbx", "DrillPath");
        }

        #endregion --- Housekeeping ---
    }
}
