/*
 * Lets the user pick cross-section boundary tables from the open map session and writes their
 * shapes into one or more 3D feature databases, converting each vertex from section-local to world
 * coordinates. On load, PickStore opens the drillhole data store and BoundaryLayers fills the
 * table list. Choosing tables proposes an output path and rebuilds the split options, whose
 * parallel `_fieldSplit` array maps each combo entry to a field name. OK validates the controls,
 * starts the 3D side and passes an ExportSettings to ExportBoundaries, which deletes stale files
 * and calls ExportBoundariesFile once per output file. ExportBoundariesFile builds the database,
 * set, type and fields, and ExportTable then adds records carrying each shape's centre, vertices,
 * name and source table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galrono;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using Galrono.PAConnection;
using Galrono.Windows;
using Galrono.Windows.Forms;
using Boundary2Feature.Properties;

namespace Boundary2Feature
{    
    /// <summary>
    /// Dialog built on UtilityForm. `_mapInfo`, `_errorProvider`, `_warningProvider`, `_imageList`,
    /// AlertUser, ConnectMapInfo and UseOwnerParenting are used here but not declared in this
    /// class, so they come from the base form chain.
    /// </summary>
    public class FormBoundaryConverter : UtilityForm
    {
        /// <summary>
        /// Parallel to comboBoxOutputOptions.Items: entry 0 is "" (one output file), and entry k
        /// holds the field name shown in combo item k. SetupOutputOptions rebuilds both together,
        /// so okBtn_Click can index this array with the combo's SelectedIndex.
        /// </summary>
        private string[] _fieldSplit;
        /// <summary>
        /// Set by PickStore. BoundaryLayers uses it to look up sections, ExportBoundariesFile reads
        /// its collar tables, and ExportTable builds sections from it, so each of these needs a
        /// successful PickStore first.
        /// </summary>
        private DrillholeProject _drillholeProject;
        /// <summary>
        /// Data store connected to "DRILLHOLE" in PickStore. Its connection supplies the current
        /// drillhole project name.
        /// </summary>
        private DataStore _dataStore;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox listBoxBoundaries;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button outputFileSelectBtn;
        private System.Windows.Forms.TextBox outputFileText;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxOutputOptions;
        /// <summary>
        /// Starts true and is only cleared when Load finds no drillhole project while the form is
        /// owner-parented, because in that mode the form is not closed.
        /// </summary>
        private bool _loadedSuccessfully = true;

        /// <summary>
        /// Controls must exist before the connection is made. `_mapInfo` is created and connected
        /// here because the Load handler and the list, validation and help handlers all query it.
        /// </summary>
        public FormBoundaryConverter()
        {
            InitializeComponent();

            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        /// <summary>
        /// Returns true if the form was created and everything loaded OK
        /// </summary>
        public bool LoadedSuccessfully
        {
            // Callers of an owner-parented form read this after creation, since a failed load
            // leaves that form open instead of closing it.
            get { return _loadedSuccessfully; }
        }

        /// <summary>
        /// FormBoundaryConverter Load event.  Checks for a valid drillholes project and then populates the boundary list and the output options.
        /// </summary>
        private void FormBoundaryConverter_Load(object sender, EventArgs e)
        {
            // PickStore must succeed before BoundaryLayers runs, because BoundaryLayers
            // dereferences `_drillholeProject` for every table of type "Feature".
            if (!PickStore())
            {
                AlertUser(Resource.ErrorNoDrillholeProject);
                // An owner-parented form only records the failure for its owner to check. A
                // stand-alone form closes itself. Either way the list and options stay empty.
                if (UseOwnerParenting)
                {
                    _loadedSuccessfully = false;
                }
                else
                {
                    Close();
                }
                
                return;
            }
            // Only cross-section tables that pass the filters in BoundaryLayers are offered.
            // SetupOutputOptions then adds the single-file entry, so `_fieldSplit` exists before
            // OK can index it.
            listBoxBoundaries.Items.AddRange(BoundaryLayers());
            SetupOutputOptions();
        }

        /// <summary>
        /// Returns false when the connection reports no drillhole project name. On success,
        /// `_drillholeProject` is bound to that project through the same data store.
        /// </summary>
        private bool PickStore()
        {
            _dataStore = new DataStore(MapInfoProvider.Instance);
            _dataStore.Connect("DRILLHOLE");

            // The hard cast means a store connection of any other type throws InvalidCastException
            // here, and Load gets no chance to report the missing project.
            string project = ((MapInfoConnection)_dataStore.Connection).DrillholeProject();
            // test if a drillholeproject exists
            if (string.IsNullOrEmpty(project))
            {
                return false;
            }

            // The project object reuses `_dataStore`, so the store must stay connected for later
            // section and collar lookups.
            _drillholeProject = new MapInfoDrillholeProject(_dataStore, project);
            return true;
        }

        /// <summary>
        /// Runs every Validating handler first. A cancelled check, such as no table selected or an
        /// empty output path, stops the export before anything is started or deleted.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ValidateChildren())
            {
                return;
            }
            // The 3D side is started before any export so that ExportBoundaries can connect its
            // feature and application objects.
            Start3D();
            FormBoundaryConverter.ExportSettings settings = new FormBoundaryConverter.ExportSettings();
            // Selected list items are table names, stored as text in the order they appear in the
            // selection.
            foreach (object fileName in listBoxBoundaries.SelectedItems)
            {
                settings.Files.Add(fileName.ToString());
            }
            settings.FeatureDatabaseFilename = outputFileText.Text;
            // Every output database gets a feature set with this fixed name.
            settings.FeatureSetName = "Boundaries";
            // The form's progress bar serves as the callback, so Begin, StepTo and End calls
            // inside the export move the visible bar.
            settings.ProgressCallback = progressBar;
            // get the multi file field    
            settings.MultiFileBasedOnField = _fieldSplit[comboBoxOutputOptions.SelectedIndex];
            
            // Reset and show the bar before the export begins stepping it from 0.
            progressBar.Value = 0;
            progressBar.Visible = true;

            // A false result covers both failed feature calls and caught exceptions. For an
            // exception the user has already seen a message box with its text and then also gets
            // this alert.
            if (!ExportBoundaries(settings))
            {
                AlertUser(Resource.ErrorExportingBoundaries);
                return;
            }

            // Lets pending window messages, such as the last progress repaint, run before the
            // handler returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Lists the objects in the 3D application's current document as text. Each entry reads
        /// "Layer i = name, id1, id2", for example "Layer 0 = Pit, 3, 12", built from three arrays
        /// that the COM call fills.
        /// </summary>
        private string[] GetLayers()
        {
            PAApplicationOLD Application = PAConnectionOLD.CreateApplication();
            int DocType = 1;
            int PaDoc = -1;
            int Count = 0;
            List<string> layers = new List<string>();

            object PObjName = null;
            object PODocId = null;
            object PONodeId = null;

            object[] Objs = new object[0];
            int[] Ids1 = new int[0];
            int[] Ids2 = new int[0];

            // Finds the current document of type DocType. Its handle replaces -1 in PaDoc and
            // becomes the document argument for the enumeration.
            Application.GetCurrentDocument(DocType, ref PaDoc);
            // Wrapping each array in a VariantWrapper makes interop pass it as a VARIANT by
            // reference, so the callee can hand back arrays of its own size through the same
            // argument.
            PObjName = new VariantWrapper(Objs);
            PODocId = new VariantWrapper(Ids1);
            PONodeId = new VariantWrapper(Ids2);
            Application.EnumerateTreeObjects(PaDoc, ref Count, ref PObjName, ref PODocId, ref PONodeId);
            // After the call, the ref arguments hold the returned arrays and are cast back to
            // their element types. Count says how many entries to read.
            Objs = (object[])PObjName;
            Ids1 = (int[])PODocId;
            Ids2 = (int[])PONodeId;

            // Reads Count entries from each array, so each returned array needs at least Count
            // elements or indexing throws.
            for (int i = 0; i < Count; i++)
            {
                layers.Add(string.Format("Layer {0} = {1}, {2}, {3}", i, Objs[i], Ids1[i], Ids2[i]));
            }

            // Disconnect runs only on the normal path. An exception above leaves this application
            // object connected.
            Application.Disconnect();

            return layers.ToArray();
        }

        /// <summary>
        /// Closing without exporting. The designer also gives this button DialogResult.Cancel.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Starts from the table names GetTableArray returns and keeps those whose
        /// "\Discover\xsects\type" metadata is "Feature" and whose section is not a polyline
        /// section. The loop runs backwards so RemoveAt never shifts an item still to be visited.
        /// With [A,B,C], removing B at index 1 leaves A at index 0 to be checked next.
        /// </summary>
        private string[] BoundaryLayers()
        {
            List<string> layers = new List<string>();
            layers.AddRange(_mapInfo.GetTableArray(false, true, false, false, false));
            for (int i = layers.Count - 1; i >= 0; i--)
            {
                if (_mapInfo.GetTableMetadata(layers[i], "\\Discover\\xsects\\type") != "Feature")
                {
                    layers.RemoveAt(i);
                }
                else
                {
                    string sectionName = _mapInfo.GetTableMetadata(layers[i], "\\Discover\\xsects\\name");
                    // The section is looked up by the name stored in the table's metadata, and
                    // feature tables drawn on polyline sections are dropped from the list.
                    if (_drillholeProject.SectionManager[sectionName].IsPolylineSection)
                    {
                        layers.RemoveAt(i);
                    }
                }
            }
            return layers.ToArray();
        }

        /// <summary>
        /// Plain field bag describing one export run. okBtn_Click overwrites the defaults. An empty
        /// MultiFileBasedOnField means one output file, and any other value names the field whose
        /// values split the output.
        /// </summary>
        public class ExportSettings
        {
            /// <summary>
            /// Receives Begin, StepTo and End from both export methods. It must not be null,
            /// because the finally blocks call End on it unconditionally.
            /// </summary>
            public IProgressCallback ProgressCallback;
            public string FeatureDatabaseFilename = "c:\\test.fdb";
            public string FeatureSetName = "set1";
            public string MultiFileBasedOnField = "";
            /// <summary>
            /// Table names to export, in selection order. Each table is visited once per output
            /// file.
            /// </summary>
            public List<string> Files = new List<string>();
        }

        /// <summary>
        /// Connects the feature and application COM objects, removes any existing output file, then
        /// writes one database, or one per distinct value of MultiFileBasedOnField. Returns the AND
        /// of the per-file results. Any exception shows a message and returns false.
        /// </summary>
        public bool ExportBoundaries(ExportSettings settings)
        {
            Features features = PAConnectionOLD.CreateFeatures();
            PAApplicationOLD application = PAConnectionOLD.CreateApplication();
            MIConnection mapInfo = MIConnection.Instance;
            
            bool result = true;
            // Tracks whether the two objects still need disconnecting, so finally disconnects them
            // only when the normal path did not already do so, as when an exception is thrown
            // mid-export.
            bool connected = false;

            try
            {
                features.Connect();
                application.Connect();
                connected = true;
                
                // clean out an old version
                DeleteFeatureDatabase(features, settings.FeatureDatabaseFilename);

                // With no split field, every selected table goes into the single database named by
                // the settings, and fieldValue is passed as empty.
                if (string.IsNullOrEmpty(settings.MultiFileBasedOnField))
                {
                    // SINGLE EXPORT
                    result = ExportBoundariesFile(settings, string.Empty, application, features);
                }
                else
                {
                    // MULTI EXPORT

                    // first have to get a list of all the files
                    List<string> outputLevels = new List<string>();
                    // Collects output levels: distinct values of the split field from tables that
                    // have it, kept in first-seen order, plus one null level if any table lacks
                    // the field. With T1 {N,S}, T2 {S,E} and T3 without the field, the levels are
                    // [N,S,E,null].
                    for (int i = 0; i < settings.Files.Count; i++)
                    {
                        if (mapInfo.GetTableFieldExist(settings.Files[i], settings.MultiFileBasedOnField))
                        {
                            string[] levelsPerFile = mapInfo.GetTableFieldDistinctArray(settings.Files[i], settings.MultiFileBasedOnField);
                            foreach (string level in levelsPerFile)
                            {
                                if (!outputLevels.Contains(level))
                                {
                                    outputLevels.Add(level);
                                }
                            }
                        }
                        else
                        {
                            // Null stands for all tables lacking the field. Contains keeps it to
                            // one entry however many such tables there are.
                            if (!outputLevels.Contains(null))
                            {
                                outputLevels.Add(null);
                            }
                        }
                    }
                    
                    // Strips the extension while keeping the folder. "C:\out\bounds.fdb" gives
                    // "C:\out\bounds", which is the stem for every split file name.
                    string dirname = Path.Combine(Path.GetDirectoryName(settings.FeatureDatabaseFilename), Path.GetFileNameWithoutExtension(settings.FeatureDatabaseFilename));
                    
                    // Each level gets its own database. Level "N" yields "C:\out\bounds_N.fdb" and
                    // the null level yields "C:\out\bounds.fdb", each passed through
                    // ValidFilename.
                    foreach (string level in outputLevels)
                    {
                        if (level == null)
                        {
                            // The settings object is reused. ExportBoundariesFile reads
                            // FeatureDatabaseFilename both as the file to create and as its
                            // feature type name, so this must be set before each call. After the
                            // loop the caller's settings hold the last level's file name.
                            settings.FeatureDatabaseFilename = mapInfo.ValidFilename(string.Format("{0}.fdb", dirname));
                        }
                        else
                        {
                            settings.FeatureDatabaseFilename = mapInfo.ValidFilename(string.Format("{0}_{1}.fdb", dirname, level));
                        }

                        // clean out an old version
                        DeleteFeatureDatabase(features, settings.FeatureDatabaseFilename);

                        // A failed level marks the whole result false, but the remaining levels
                        // are still exported.
                        if (!ExportBoundariesFile(settings, level, application, features))
                        {
                            result = false;
                        }
                    }
                }

                // Normal-path disconnect. Clearing connected stops finally from disconnecting a
                // second time.
                features.Disconnect();
                application.Disconnect();
                connected = false;
            }
            catch (Exception ex)
            {
                // The message uses the exception text. Returning here still runs the finally
                // block, which disconnects if needed and ends the progress callback.
                MessageBox.Show(string.Format(Resource.ErrorExportingBoundaries_0, ex.Message));
                return false;
            }
            finally
            {
                if (connected)
                {
                    features.Disconnect();
                    application.Disconnect();
                    connected = false;
                }

                // Ends progress on every path, including after ExportBoundariesFile has already
                // ended it for its own file.
                settings.ProgressCallback.End();
            }

            return result;
        }

        /// <summary>
        /// Deletes an old feature database, closing it first if the 3D application has it open.
        /// </summary>
        private static void DeleteFeatureDatabase(Features features, string filename)
        {
            // Does nothing when the file does not exist. Otherwise it checks the open feature
            // databases, closes the first one whose full path matches filename ignoring case, and
            // then deletes the file.
            if (File.Exists(filename))
            {
                //CLOSE DBASE IF OPEN
                int number_open = 0;
                // The open count bounds the index loop below. Database indexes run from 0 to
                // number_open - 1.
                features.GetNumberFeatureDatabases(ref number_open);
                for (int i = 0; i < number_open; i++)
                {
                    object name = null;
                    features.GetFeatureDatabaseNameAndPath(i, ref name);
                    // The returned name is compared as a string. A value that is not a string
                    // becomes null and does not match.
                    if ((string.Compare(filename, name as string, true)==0))
                    {
                        features.CloseFeatureDatabase(i);
                        break;
                    }
                }

                // Any exception File.Delete throws, such as one for a file still in use,
                // propagates to ExportBoundaries, whose catch reports it and returns false.
                File.Delete(filename);
            }
        }

        /// <summary>
        /// Creates the database at settings.FeatureDatabaseFilename, sets its coordinate system,
        /// and adds the feature set, a feature type and two text fields. It then exports the
        /// selected tables chosen by fieldValue and displays the result. A non-success code at any
        /// setup step returns false, and finally still ends progress.
        /// </summary>
        public bool ExportBoundariesFile(ExportSettings settings, string fieldValue, PAApplicationOLD application, Features features)
        {
            int databaseID = 0;
            int featureSetID = 0;
            int featureTypeID = -1;

            RCResult mfRet;
            
            MIConnection mapInfo = MIConnection.Instance;
            MapInfoConnection mapInfoConnection = new MapInfoConnection();

            // The feature type is named after the output file. "C:\out\bounds_N.fdb" gives the
            // type "bounds_N".
            string featureType = Path.GetFileNameWithoutExtension(settings.FeatureDatabaseFilename);
            string nameField = "Feature_Code";
            string tableField = "TableName";
            int featureDisplay = 1;
            int oldDocID = -1;

            try
            {
                // The progress range is one step per table. StepTo(i + 1) below advances it after
                // each table, whether or not that table was exported.
                settings.ProgressCallback.Begin(0, settings.Files.Count);
               
                // create the feature database in one step
                mfRet = features.CreateFeatureDatabase(settings.FeatureDatabaseFilename, ref databaseID);
                if(mfRet != RCResult.Success)
                    return false;
                
                // configure the coord system of the feature database.                
                string collarTable = _drillholeProject.DrillholeCollarTable.Name;
                if (string.IsNullOrEmpty(collarTable))
                {
                    collarTable = _drillholeProject.CosteanCollarTable.Name;
                }
                string seam;
                string coordSystemInfo = mapInfo.GetTableCoordSys(collarTable, out seam);                
                mfRet = features.SetCoordSystem(databaseID, coordSystemInfo);
                if(mfRet != RCResult.Success)
                    return false;

                mfRet = features.CreateFeatureSet(settings.FeatureSetName, databaseID, ref featureSetID);

                if(mfRet != RCResult.Success)
                   return false;
                // Even after Success, an id left at -1 is treated as failure.
                if (databaseID == -1 || featureSetID == -1)
                    return false;

                if (features.CreateFeatureType(featureType, databaseID, featureSetID, ref featureTypeID) != RCResult.Success)
                    return false;

                // These names must match nameField and tableField in ExportTable, which looks the
                // fields up by name to write each record's code and source table.
                if (features.AddField(nameField, 10, 64, databaseID, featureSetID, (short)featureTypeID) != RCResult.Success)
                    return false;

                if (features.AddField(tableField, 10, 64, databaseID, featureSetID, (short)featureTypeID) != RCResult.Success)
                    return false;

                for (int i = 0; i < settings.Files.Count; i++)
                {
                    // In split mode a null fieldValue exports only tables without the split field.
                    // A non-null value exports only tables that have it, and ExportTable filters
                    // their rows to that value. With no split field, every table is exported
                    // unfiltered.
                    if (!string.IsNullOrEmpty(settings.MultiFileBasedOnField) && fieldValue == null)
                    {
                        if (!mapInfo.GetTableFieldExist(settings.Files[i], settings.MultiFileBasedOnField))
                        {
                            ExportTable(mapInfoConnection, mapInfo, application, features, databaseID, featureSetID, featureTypeID, settings.Files[i], settings.MultiFileBasedOnField, fieldValue);
                        }
                    }
                    else if (!string.IsNullOrEmpty(settings.MultiFileBasedOnField) && fieldValue != null)
                    {
                        if (mapInfo.GetTableFieldExist(settings.Files[i], settings.MultiFileBasedOnField))
                        {
                            ExportTable(mapInfoConnection, mapInfo, application, features, databaseID, featureSetID, featureTypeID, settings.Files[i], settings.MultiFileBasedOnField, fieldValue);
                        }
                    }
                    else
                    {
                        ExportTable(mapInfoConnection, mapInfo, application, features, databaseID, featureSetID, featureTypeID, settings.Files[i], settings.MultiFileBasedOnField, fieldValue);
                    }
                    // Steps progress after each table, including tables skipped by the split
                    // rules.
                    settings.ProgressCallback.StepTo(i + 1);
                }

                // display the feature database
                application.GetCurrentDocument(featureDisplay, ref oldDocID);
                features.DisplayFeatureType(oldDocID, databaseID, featureSetID, featureTypeID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Resource.ErrorExportingBoundaries_0, ex.Message));
                return false;
            }
            finally
            {
                settings.ProgressCallback.End();
            }

            return true;
        }

        /// <summary>
        /// Copies one table's objects into the feature type. The driver path opens the table file
        /// and writes one record per part of each non-deleted object. The COM path writes one
        /// record per row and succeeds only if every row does. Each record holds the centre of the
        /// object's world-space bounding box, a type code, the shape's vertices, a name and the
        /// source table name.
        /// </summary>
        private unsafe bool ExportTable(MapInfoConnection mapInfoConnection, MIConnection mapInfo, PAApplicationOLD application, Features features, int databaseID, int featureSetID, int featureTypeID, string featureTable, string subsetField, string subsetFieldValue)
        {
            // export a table as is, by extracting each feature and adding it as a feature
            string nameField = "Feature_Code";
            string tableField = "TableName";

            bool result = false;
            // True selects the native table reader branch below. The COM branch runs only when
            // this is false.
            bool useDriver = true;
            // Indexes of the code and table-name fields. They are filled on each record by
            // GetFieldIndex and written back into the record.
            int driverFieldCode = -1;
            int driverFieldTableName = -1;
            RCResult mfRet;
            double ecx, ncx, xx1, yy1, zz1, xx2, yy2, zz2, zz;
            double pointType;
            int procType = 0;
            string name;

            // Each boundary table names its cross-section in metadata. That section converts the
            // table's local vertex coordinates to world coordinates.
            string sectionName = _mapInfo.GetTableMetadata(featureTable, "\\Discover\\xsects\\name");
            MapInfoDrillholeSection section = new MapInfoDrillholeSection((MapInfoDrillholeProject)_drillholeProject, sectionName);

            if (useDriver)
            {
                String mapDocumentPath = mapInfo.GetTablePath(featureTable);
                // The table is opened from its file path. A zero handle skips the export and
                // leaves result false.
                IntPtr mfl = Galrono.MiTab.mitab_mfal_c_open(mapDocumentPath);
                if (mfl != IntPtr.Zero)
                {
                    int fieldForSubsetIndex = -1;
                    int fieldForCodeIndex = -1;

                    int fieldCount = Galrono.MiTab.mitab_mfal_c_get_field_count(mfl);
                    for (int fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++)
                    {
                        string fieldName = Galrono.MiTab.mitab_mfal_c_get_field_name(mfl, fieldIndex);
                        // The subset field is looked for only when a filter value is given.
                        // Without it fieldForSubsetIndex stays -1 and every object passes. Field
                        // names must match exactly, including case.
                        if (!string.IsNullOrEmpty(subsetField) && subsetFieldValue != null)
                        {
                            if (fieldName.CompareTo(subsetField) == 0)
                            {
                                fieldForSubsetIndex = fieldIndex;
                            }
                        }
                        if (fieldName.CompareTo(nameField) == 0)
                        {
                            fieldForCodeIndex = fieldIndex;
                        }
                    }

                    // Objects are visited by index. next_feature_id maps each index to the id that
                    // read_feature needs.
                    int featureCount = Galrono.MiTab.mitab_mfal_c_get_feature_count(mfl);
                    for (int featureIndex = 0; featureIndex < featureCount; featureIndex++)
                    {
                        int featureId = Galrono.MiTab.mitab_mfal_c_next_feature_id(mfl, featureIndex);
                        IntPtr featurePtr = Galrono.MiTab.mitab_mfal_c_read_feature(mfl, featureId);
                        // Objects flagged as deleted are skipped and produce no records.
                        if (!Galrono.MiTab.mitab_mfal_c_get_deleted(featurePtr))
                        {
                            // make sure we want to process this feature, since we want to deal with certain fields, for certain attributes
                            if (fieldForSubsetIndex != -1)
                            {
                                string attribute = Galrono.MiTab.mitab_mfal_c_get_field_as_string(featurePtr, fieldForSubsetIndex);
                                // Objects whose subset attribute does not compare equal to
                                // subsetFieldValue are skipped.
                                if (attribute.CompareTo(subsetFieldValue) != 0)
                                {
                                    continue;
                                }
                            }

                            // Used when the table has no Feature_Code field or the object's code
                            // is empty.
                            string featureName = "UnnamedFeature";
                            if (fieldForCodeIndex != -1)
                            {
                                string attribute = Galrono.MiTab.mitab_mfal_c_get_field_as_string(featurePtr, fieldForCodeIndex);
                                if (attribute.Length >= 1)
                                {
                                    featureName = attribute;
                                }
                            }

                            Galrono.MiTab.FeatureType fType = Galrono.MiTab.mitab_mfal_c_get_type(featurePtr);

                            // convert the feature type
                            switch (fType)
                            {
                                // Closed shapes (region, rectangle, ellipse) get type code 1001
                                // and proc 1. Every other shape gets 1000 and 0. Both are written
                                // into the record and passed to SetShape.
                                case Galrono.MiTab.FeatureType.TABFC_Region:
                                case Galrono.MiTab.FeatureType.TABFC_Rectangle:
                                case Galrono.MiTab.FeatureType.TABFC_Ellipse:
                                    {
                                        pointType = 1001;
                                        procType = 1;
                                        break;
                                    }
                                default:
                                    {
                                        pointType = 1000;
                                        procType = 0;
                                        break;
                                    }
                            }
                            name = featureName;

                            // get the number of parts and process them
                            int partCount = Galrono.MiTab.mitab_mfal_c_get_parts(featurePtr);
                            for (int partIndex = 0; partIndex < partCount; partIndex++)
                            {
                                // get the vertex count                            
                                int vertexCount = Galrono.MiTab.mitab_mfal_c_get_vertex_count(featurePtr, partIndex);
                                double[] vertexX = new double[vertexCount];
                                double[] vertexY = new double[vertexCount];

                                // read each of the vertices in local space
                                for (int vertexIndex = 0; vertexIndex < vertexCount; vertexIndex++)
                                {
                                    vertexX[vertexIndex] = Galrono.MiTab.mitab_mfal_c_get_vertex_x(featurePtr, partIndex, vertexIndex);
                                    vertexY[vertexIndex] = Galrono.MiTab.mitab_mfal_c_get_vertex_y(featurePtr, partIndex, vertexIndex);
                                }

                                // convert them from local to world coordinates
                                double[] z = new double[vertexX.Length];
                                // LocalToWorld overwrites X and Y in place and fills the matching
                                // z, so the arrays hold world coordinates from here on.
                                for (int vertexIndex = 0; vertexIndex < vertexX.Length; vertexIndex++)
                                {
                                    section.LocalToWorld(vertexX[vertexIndex], vertexY[vertexIndex], out vertexX[vertexIndex], out vertexY[vertexIndex], out z[vertexIndex]);
                                }

                                // The centre is the midpoint of each axis range. X from 100 to 140
                                // gives ecx = 100 + 40 / 2 = 120.
                                Statistics.MinMax(vertexX, out xx1, out xx2);
                                Statistics.MinMax(vertexY, out yy1, out yy2);
                                Statistics.MinMax(z, out zz1, out zz2);
                                ecx = (xx1 + ((xx2 - xx1) / 2));
                                ncx = (yy1 + ((yy2 - yy1) / 2));
                                zz = (zz1 + ((zz2 - zz1) / 2));

                                int record = 0;
                                // A new record is appended and then addressed by index.
                                mfRet = features.AddRecord(databaseID, featureSetID, featureTypeID);
                                if (mfRet == RCResult.Success)
                                {
                                    mfRet = features.GetRecordCount(databaseID, featureSetID, featureTypeID, ref record);
                                    if (mfRet == RCResult.Success)
                                    {
                                        // The new record is taken to be the last one. After the
                                        // third AddRecord the count is 3, so recordIndex is 2.
                                        int recordIndex = record - 1; // Assumes AddRecord makes you current
                                        int driverFieldX = -1, driverFieldY = -1, driverFieldZ = -1, driverFieldDataExType = -1, driverFieldDataEx = -1;
                                        
                                        // Only the code returned by the last lookup, the
                                        // table-name field, is checked before writing. A failed
                                        // earlier lookup leaves its index at -1.
                                        mfRet = features.GetFieldIndex("X", databaseID, featureSetID, featureTypeID, ref driverFieldX);
                                        mfRet = features.GetFieldIndex("Y", databaseID, featureSetID, featureTypeID, ref driverFieldY);
                                        mfRet = features.GetFieldIndex("Z", databaseID, featureSetID, featureTypeID, ref driverFieldZ);
                                        mfRet = features.GetFieldIndex("DataExType", databaseID, featureSetID, featureTypeID, ref driverFieldDataExType);
                                        mfRet = features.GetFieldIndex("DataEx", databaseID, featureSetID, featureTypeID, ref driverFieldDataEx);
                                        mfRet = features.GetFieldIndex(nameField, databaseID, featureSetID, featureTypeID, ref driverFieldCode);
                                        mfRet = features.GetFieldIndex(tableField, databaseID, featureSetID, featureTypeID, ref driverFieldTableName);    

                                        if (mfRet == RCResult.Success)
                                        {
                                            // Each write runs only if the previous one succeeded.
                                            // The first failure leaves the record partly filled
                                            // and moves on to the next part, and the method result
                                            // does not change.
                                            object value = new VariantWrapper(ecx);
                                            mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldX, recordIndex, ref value);
                                            if (mfRet == RCResult.Success)
                                            {
                                                value = new VariantWrapper(ncx);
                                                mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldY, recordIndex, ref value);
                                                if (mfRet == RCResult.Success)
                                                {
                                                    value = new VariantWrapper(zz);
                                                    mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldZ, recordIndex, ref value);
                                                    if (mfRet == RCResult.Success)
                                                    {
                                                        // add the point type field
                                                        value = new VariantWrapper(pointType);
                                                        mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldDataExType, recordIndex, ref value);
                                                        if (mfRet == RCResult.Success)
                                                        {
                                                            // The world-space arrays are wrapped as VARIANTs.
                                                            // SetShape writes vertexCount vertices into the
                                                            // DataEx field, using procType from the shape class.
                                                            object valueVertexX = new VariantWrapper(vertexX);
                                                            object valueVertexY = new VariantWrapper(vertexY);
                                                            object valueVertexZ = new VariantWrapper(z);
                                                            mfRet = features.SetShape(databaseID, featureSetID, featureTypeID, driverFieldDataEx, recordIndex, vertexCount, procType, ref valueVertexX, ref valueVertexY, ref valueVertexZ);
                                                            if (mfRet == RCResult.Success)
                                                            {
                                                                value = new VariantWrapper(name);
                                                                mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldCode, recordIndex, ref value);
                                                                if (mfRet == RCResult.Success)
                                                                {
                                                                    value = new VariantWrapper(featureTable);
                                                                    mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldTableName, recordIndex, ref value);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The native object is released after all of its parts are written.
                            Galrono.MiTab.mitab_mfal_c_destroy_feature(featurePtr);
                        }
                    }
                    // The table is closed after all objects. Result becomes true whenever the file
                    // was opened and walked, whatever happened to individual records.
                    Galrono.MiTab.mitab_mfal_c_close(mfl);
                    result = true;
                }
            }
            else
            {
                // use the old COM method
                int count = mapInfo.GetTableRowCount(featureTable);

                // Each row's geometry is loaded into the named object and read back from it.
                string objectName = "_boundaryObj";
                int recordsExported = 0;

                for (int i = 0; i < count; i++)
                {
                    // Rows that cannot be made current are skipped and so count against
                    // recordsExported.
                    if (!mapInfo.SetTableCurrentRec(featureTable, i))
                    {
                        continue;
                    }

                    if (!string.IsNullOrEmpty(subsetField) && subsetFieldValue != null)
                    {
                        // With a filter value, only rows whose subset field text equals it are
                        // exported.
                        if (mapInfo.GetTableFieldValue(featureTable, subsetField) != subsetFieldValue)
                        {
                            continue;
                        }
                    }

                    // Rows whose object fails to load, and rows with no vertices, are skipped.
                    if (mapInfo.LoadObject(objectName, featureTable) == false)
                    {
                        continue;
                    }

                    double[] vertexX;
                    double[] vertexY;
                    int vertexCount = mapInfo.GetObjectPoints(objectName, out vertexX, out vertexY);
                    if (vertexCount < 1)
                    {
                        continue;
                    }

                    // Same split as the driver path: closed shapes, including frame and rounded
                    // rectangle here, get 1001 and 1, and all others get 1000 and 0.
                    ObjectType objectType = mapInfo.GetObjectType(objectName);
                    switch (objectType)
                    {
                        case ObjectType.Ellipse:                                
                        case ObjectType.Frame:
                        case ObjectType.Region:
                        case ObjectType.Rect:
                        case ObjectType.RoundRect:
                            {
                                pointType = 1001;
                                procType = 1;
                                break;
                            }
                        default:
                            {
                                pointType = 1000;
                                procType = 0;
                                break;
                            }
                    }
                    
                    // convert them from local to world coordinates
                    double[] z = new double[vertexX.Length];
                    for (int vertexIndex = 0; vertexIndex < vertexX.Length; vertexIndex++)
                    {
                        section.LocalToWorld(vertexX[vertexIndex], vertexY[vertexIndex], out vertexX[vertexIndex], out vertexY[vertexIndex], out z[vertexIndex]);
                    }

                    Statistics.MinMax(vertexX, out xx1, out xx2);
                    Statistics.MinMax(vertexY, out yy1, out yy2);
                    Statistics.MinMax(z, out zz1, out zz2);
                    ecx = (xx1 + ((xx2 - xx1) / 2));
                    ncx = (yy1 + ((yy2 - yy1) / 2));
                    zz = (zz1 + ((zz2 - zz1) / 2));

                    // The name is the row's Feature_Code value, with "UnnamedFeature" used when it
                    // is empty.
                    name = mapInfo.GetTableFieldValue(featureTable, nameField);
                    if (name.Length < 1)
                    {
                        name = "UnnamedFeature";
                    }

                    int record = 0;
                    mfRet = features.AddRecord(databaseID, featureSetID, featureTypeID);
                    if (mfRet == RCResult.Success)
                    {
                        mfRet = features.GetRecordCount(databaseID, featureSetID, featureTypeID, ref record);
                        if (mfRet == RCResult.Success)
                        {
                            int recordIndex = record - 1; // Assumes AddRecord makes you current
                            int driverFieldX = -1, driverFieldY = -1, driverFieldZ = -1, driverFieldDataExType = -1, driverFieldDataEx = -1;

                            mfRet = features.GetFieldIndex("X", databaseID, featureSetID, featureTypeID, ref driverFieldX);
                            mfRet = features.GetFieldIndex("Y", databaseID, featureSetID, featureTypeID, ref driverFieldY);
                            mfRet = features.GetFieldIndex("Z", databaseID, featureSetID, featureTypeID, ref driverFieldZ);
                            mfRet = features.GetFieldIndex("DataExType", databaseID, featureSetID, featureTypeID, ref driverFieldDataExType);
                            mfRet = features.GetFieldIndex("DataEx", databaseID, featureSetID, featureTypeID, ref driverFieldDataEx);
                            mfRet = features.GetFieldIndex(nameField, databaseID, featureSetID, featureTypeID, ref driverFieldCode);
                            mfRet = features.GetFieldIndex(tableField, databaseID, featureSetID, featureTypeID, ref driverFieldTableName);    
                            
                            if (mfRet == RCResult.Success)
                            {
                                object value = new VariantWrapper(ecx);
                                mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldX, recordIndex, ref value);
                                if (mfRet == RCResult.Success)
                                {
                                    value = new VariantWrapper(ncx);
                                    mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldY, recordIndex, ref value);
                                    if (mfRet == RCResult.Success)
                                    {
                                        value = new VariantWrapper(zz);
                                        mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldZ, recordIndex, ref value);
                                        if (mfRet == RCResult.Success)
                                        {
                                            // add the point type field
                                            value = new VariantWrapper(pointType);
                                            mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldDataExType, recordIndex, ref value);
                                            if (mfRet == RCResult.Success)
                                            {
                                                object valueVertexX = new VariantWrapper(vertexX);
                                                object valueVertexY = new VariantWrapper(vertexY);
                                                object valueVertexZ = new VariantWrapper(z);
                                                mfRet = features.SetShape(databaseID, featureSetID, featureTypeID, driverFieldDataEx, recordIndex, vertexCount, procType, ref valueVertexX, ref valueVertexY, ref valueVertexZ);
                                                if (mfRet == RCResult.Success)
                                                {
                                                    value = new VariantWrapper(name);
                                                    mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldCode, recordIndex, ref value);
                                                    if (mfRet == RCResult.Success)
                                                    {
                                                        value = new VariantWrapper(featureTable);
                                                        mfRet = features.SetValue(databaseID, featureSetID, featureTypeID, driverFieldTableName, recordIndex, ref value);                                                                
                                                        if (mfRet == RCResult.Success)
                                                        {
                                                            // Counts a row only after all seven writes have
                                                            // succeeded.
                                                            recordsExported++;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Rows skipped for any reason, including the subset filter, are not counted, so
                // result is true only when every row produced a complete record.
                if (recordsExported == count)
                {
                    // all records were exported
                    result = true;
                }
                else            
                {
                    // not all records were exported, something went wrong
                    result = false;
                }
            }            

            return result;            
        }

        // helper functions for late-bound COM calls
        // example use:
        // object obj = FormBoundaryConverter.COMCall(type, comObj, "GetDataValue", new object[] { "Hole_ID", "SD-99_03" });

        public static object COMCreateObject(string sProgID)
        {
            // GetTypeFromProgID returns null for an unregistered ProgID, and in that case this
            // method returns null without creating anything.
            System.Type type = System.Type.GetTypeFromProgID(sProgID);
            object baseObj = null;

            if (type != null)
            {
                baseObj = Activator.CreateInstance(type);
            }

            return baseObj;
        }

        public static object COMCall(System.Type comType, object comObj, string function, params object[] paramaters)
        {
            // Late-bound call through reflection. The member is resolved by name at run time, and
            // exceptions thrown by the COM method surface wrapped in TargetInvocationException.
            return comType.InvokeMember(function, BindingFlags.InvokeMethod, null, comObj, paramaters);
        }

        /// <summary>
        /// With at least one table selected, proposes an output file named Resource.FilenameOutput
        /// in the drillhole project's folder, or in the first selected table's folder when there is
        /// no project path. The split options are then rebuilt for the new selection.
        /// </summary>
        private void listBoxBoundaries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxBoundaries.SelectedItems.Count > 0)
            {
                string path = _mapInfo.GetDrillholeProjectPath();
                if (path.Length < 1)
                {
                    path = _mapInfo.GetTablePath(listBoxBoundaries.SelectedItems[0].ToString());
                }
                // SetOutputFilename replaces any name the user typed each time the selection
                // changes.
                SetOutputFilename(Path.Combine(Path.GetDirectoryName(path), Resource.FilenameOutput));
                SetupOutputOptions();
            }
        }

        /// <summary>
        /// Rebuilds the split combo from the fields of every selected table, keeping the previous
        /// choice when its index still exists. Entries are deduplicated by their shown text, so a
        /// field shared by two tables appears once and `_fieldSplit` stays aligned. A previous
        /// index 3 with only two new entries falls back to 0.
        /// </summary>
        private void SetupOutputOptions()
        {
            int idx = comboBoxOutputOptions.SelectedIndex;
            List<string> fieldSplit = new List<string>();
            if (idx == -1)
            {
                idx = 0;
            }

            comboBoxOutputOptions.Items.Clear();
            comboBoxOutputOptions.Items.Add(Resource.ItemSingleFile);
            // The "" at index 0 pairs with the single-file entry. ExportBoundaries treats an empty
            // field as no split.
            fieldSplit.Add("");

            foreach (object layerTable in listBoxBoundaries.SelectedItems)
            {
                string[] fieldArray = _mapInfo.GetTableFieldArray(layerTable.ToString());
                foreach (string field in fieldArray)
                {
                    string opt = string.Format(Resource.ItemMultiFile_0, field);
                    if (!comboBoxOutputOptions.Items.Contains(opt))
                    {
                        comboBoxOutputOptions.Items.Add(opt);
                        fieldSplit.Add(field);
                    }
                }
            }

            _fieldSplit = fieldSplit.ToArray();
            if (idx >= comboBoxOutputOptions.Items.Count)
            {
                idx = 0;
            }
            // Setting SelectedIndex keeps the combo from being left unselected, so okBtn_Click
            // always finds a valid `_fieldSplit` index.
            comboBoxOutputOptions.SelectedIndex = idx;
        }

        /// <summary>
        /// Puts the caret at the end of the path and re-runs validation, so the extension, error
        /// and overwrite checks apply to every programmatic change.
        /// </summary>
        private void SetOutputFilename(string filename)
        {
            outputFileText.Text = filename;
            outputFileText.SelectionStart = outputFileText.Text.Length;
            ValidateChildren();
        }

        /// <summary>
        /// An empty selection shows an error and cancels validation, which makes okBtn_Click stop
        /// before exporting.
        /// </summary>
        private void listBoxBoundaries_Validating(object sender, CancelEventArgs e)
        {
            if (listBoxBoundaries.SelectedItems.Count < 1)
            {
                _errorProvider.SetError(listBoxBoundaries, Resource.ErrorMustSelectBoundary);
                e.Cancel = true;
                return;
            }
            _errorProvider.SetError(listBoxBoundaries, String.Empty);

            return;
        }

        private void outputFileText_Validating(object sender, CancelEventArgs e)
        {
            // A name without the .fdb extension gets it appended: "C:\out\bounds" becomes
            // "C:\out\bounds.fdb" and "bounds.txt" becomes "bounds.txt.fdb". SetOutputFilename
            // re-runs validation on the new text, so the remaining checks happen in that pass.
            if (outputFileText.Text.Length > 0 && Path.GetExtension(outputFileText.Text).ToLower() != ".fdb")
            {
                SetOutputFilename(string.Format("{0}.fdb", outputFileText.Text));
                return;
            }
            if (outputFileText.Text.Length < 1)
            {
                _errorProvider.SetError(outputFileSelectBtn, Resource.ErrorNoOutput);
                e.Cancel = true;
            }
            else
            {
                _errorProvider.SetError(outputFileSelectBtn, String.Empty);
            }

            // An existing file only raises a warning, since the export deletes it before writing.
            if (File.Exists(outputFileText.Text))
            {
                _warningProvider.SetError(outputFileSelectBtn, Resource.WarningFileExists);
            }
            else
            {
                _warningProvider.SetError(outputFileSelectBtn, String.Empty);
            }

            return;
        }

        private void outputFileSelectBtn_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current path, and a confirmed choice goes through
            // SetOutputFilename so it is validated.
            saveFileDialog.FileName = outputFileText.Text;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                SetOutputFilename(saveFileDialog.FileName);                
            }
        }

        /// <summary>
        /// Picks the 3D start mode from the help file name. A help file named "discover", in any
        /// case, selects DisplayModeOLD.Discover, and any other name selects
        /// DisplayModeOLD.Drillworks.
        /// </summary>
        private void Start3D()
        {
            if (Path.GetFileNameWithoutExtension(_mapInfo.HelpPath()).ToLower() == "discover")
            {
                // in discover
                PAConnectionOLD.Start(DisplayModeOLD.Discover);
            }
            else
            {
                // we should assume drillworks
                PAConnectionOLD.Start(DisplayModeOLD.Drillworks);
            }
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            // Opens the 3D help file at a fixed topic id.
            System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath3D(), HelpNavigator.TopicId, "601090");
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls from resources and wires the Load, click, selection
        /// and Validating handlers. MultiExtended lets several tables be selected.
        /// EnableAllowFocusChange lets focus leave a control that fails validation while the error
        /// icon stays shown.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBoundaryConverter));
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBoxBoundaries = new System.Windows.Forms.ListBox();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.comboBoxOutputOptions = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.outputFileSelectBtn = new System.Windows.Forms.Button();
            this.outputFileText = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.listBoxBoundaries);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // listBoxBoundaries
            // 
            resources.ApplyResources(this.listBoxBoundaries, "listBoxBoundaries");
            this.listBoxBoundaries.FormattingEnabled = true;
            this.listBoxBoundaries.Name = "listBoxBoundaries";
            this.listBoxBoundaries.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxBoundaries.SelectedIndexChanged += new System.EventHandler(this.listBoxBoundaries_SelectedIndexChanged);
            this.listBoxBoundaries.Validating += new System.ComponentModel.CancelEventHandler(this.listBoxBoundaries_Validating);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = Resources.featureEditorSmall;
            this.brandedTitleBar.ImageWidth = 47;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.comboBoxOutputOptions);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.outputFileSelectBtn);
            this.groupBox3.Controls.Add(this.outputFileText);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // comboBoxOutputOptions
            // 
            resources.ApplyResources(this.comboBoxOutputOptions, "comboBoxOutputOptions");
            this.comboBoxOutputOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOutputOptions.FormattingEnabled = true;
            this.comboBoxOutputOptions.Name = "comboBoxOutputOptions";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // outputFileSelectBtn
            // 
            resources.ApplyResources(this.outputFileSelectBtn, "outputFileSelectBtn");
            this.outputFileSelectBtn.ImageList = this._imageList;
            this.outputFileSelectBtn.Name = "outputFileSelectBtn";
            this.outputFileSelectBtn.Click += new System.EventHandler(this.outputFileSelectBtn_Click);
            // 
            // outputFileText
            // 
            resources.ApplyResources(this.outputFileText, "outputFileText");
            this.outputFileText.Name = "outputFileText";
            this.outputFileText.Validating += new System.ComponentModel.CancelEventHandler(this.outputFileText_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = true;
            this.progressBar.Name = "progressBar";
            // 
            // FormBoundaryConverter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.okBtn);
            this.Name = "FormBoundaryConverter";
            this.Load += new System.EventHandler(this.FormBoundaryConverter_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
