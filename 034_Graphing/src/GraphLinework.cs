/*
 * Displays vector linework (lines, polygons and text labels) as one graph layer, and can build,
 * draw and export it. The data sits in a DataSet whose Point rows hold their coordinates and
 * colour as named Element rows. Data arrives from an XML file, from an XML string through the
 * Unsaved Linework property, or from the AddLine, AddPolygon and AddLabel helpers, which first
 * create any missing tables and relations. OnCreateMainVertexBuffer, called with a null sender,
 * allocates a buffer and then calls itself to fill it, recording per-shape vertex counts and
 * building label meshes that Render depends on. RowPointXYZ turns a row into a scaled, offset
 * coordinate and colour for buffer filling, mesh-less label drawing and export, and
 * _projectVerties chooses throughout between world-space and pretransformed screen coordinates.
 */
namespace Graphing {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Xml;
    using Galrono.GraphicsStream;


    using SlimDX;
    using SlimDX.Direct3D9;
    using SlimDX.Windows;


    /// <summary>
    /// A graph layer whose content comes entirely from the DataSet in _dataSet; every count, table
    /// lookup and drawing pass reads that DataSet again instead of keeping copies.
    /// </summary>
    public class GraphLinework : Graph {

        /// <summary>
        /// Placement of one label mesh, filled from a Label row during the buffer fill and read by
        /// RenderText at the same index as its mesh in _textMeshs; angle is in radians about Z and
        /// size is a uniform scale factor.
        /// </summary>
        public struct TextLocation {
            public float x, y, z;
            public Color color;
            public float size;
            public float angle;
        }

        #region Members

        /// <summary>
        /// Resolved path of the loaded or last saved file; set by the Filename setter through
        /// FileLocator, and by SaveTable only after its write succeeded.
        /// </summary>
        protected string _strFilename;

        /// <summary>
        /// Line, Polygon and Label rows reach their Point rows through their first child relation,
        /// and each Point's coordinates and colour are Element rows named X, Y, Z and Color. Null
        /// until a file, XML string or Add call creates it; every count and table property treats
        /// null as empty.
        /// </summary>
        protected DataSet _dataSet;

        /// <summary>
        /// Shared by every label in RenderText; its diffuse and ambient colours are overwritten
        /// before each mesh is drawn.
        /// </summary>
        protected Material _textMaterial = new Material();

        /// <summary>
        /// Font used to build the 3D label meshes; its family and point size also seed the exporter
        /// before each label sets its own size.
        /// </summary>
        protected System.Drawing.Font _labelFont = new System.Drawing.Font("Arial", 14.0f);

        /// <summary>
        /// True: vertices are world coordinates transformed by the device, labels are meshes and
        /// DataBounds computes extents. False: x and y are pretransformed screen pixels, mesh-less
        /// labels fall back to a screen font, and DataBounds reports nothing.
        /// </summary>
        protected bool _projectVerties = true;

        /// <summary>
        /// One mesh per Label row, rebuilt on every buffer fill after the previous meshes are
        /// disposed, and disposed again in Dispose; a slot stays null when its row failed.
        /// </summary>
        protected Mesh[] _textMeshs;

        protected TextLocation[] _textLocations;

        /// <summary>
        /// Layout of the main buffer: index 0 holds the number of line vertices (two per drawn
        /// line, or 0), and each later entry is one polygon's vertex count including its repeated
        /// first point. Render walks this array to find each shape's start vertex.
        /// </summary>
        protected int[] _objectVertexCounts;

        /// <summary>
        /// Semicolon-separated old=new pairs applied to the text column of Label rows, for example
        /// "N1=North;N2=South".
        /// </summary>
        private string _labelReplacements = "";

        /// <summary>
        /// Extra multiplier applied to every coordinate before the axis scale and offset, and to
        /// label sizes.
        /// </summary>
        private float _scale = 1.0f;

        /// <summary>
        /// Set when data is added or merged from the Unsaved Linework text and cleared by a
        /// successful SaveTable; the Unsaved Linework getter returns XML only while it is set.
        /// </summary>
        private bool _unsaved;

        /// <summary>
        /// Gate for Render. It is cleared while a new buffer is allocated and set after the fill;
        /// an unprojected label-only layer sets it directly.
        /// </summary>
        private bool _readyToRender;

        /// <summary>
        /// When true, Render also draws each polygon as a filled triangle fan under its outline.
        /// </summary>
        private bool _fillPolygons = false;
        protected Material _fillMaterial = new Material();

        #endregion Members

        #region Constructors

        /// <summary>
        /// Registers the editable settings with their current values: Filename among the user
        /// properties, the other four among the system properties. All five are read and written
        /// back by name through UserProperties_GetValue and UserProperties_SetValue. The layer is
        /// made unselectable, gets the System flag, and adds hints that suppress the X and Y axes.
        /// </summary>
        public GraphLinework() {

            this.Selectable = false;
            this.System = true;

            this._userProperties.Properties.Add(new PropertySpec("Filename",
                                                                  typeof(string),
                                                                  "Linework",
                                                                  "",
                                                                  this.Filename));
            this._systemProperties.Properties.Add(new PropertySpec("Label Replacements",
                                                                  typeof(string),
                                                                  "Linework",
                                                                  "",
                                                                  this.LabelReplacements));
            this._systemProperties.Properties.Add(new PropertySpec("Project Verties",
                                                                  typeof(bool),
                                                                  "Linework",
                                                                  "",
                                                                  this.ProjectVerties));
            this._systemProperties.Properties.Add(new PropertySpec("Unsaved Linework",
                                                                  typeof(string),
                                                                  "Linework",
                                                                  "",
                                                                  this.UnsavedLinework));
            this._systemProperties.Properties.Add(new PropertySpec("Scale",
                                                                  typeof(float),
                                                                  "Linework",
                                                                  "",
                                                                  this.Scale));

            // adjust graph defaults
            this._userName = "Linework";
            this._drawingHints |= DrawHintFlags.NOXAxis | DrawHintFlags.NOYAxis;

        }
        #endregion

        #region destructor
        /// <summary>
        /// Disposes each non-null label mesh before the base class releases its own resources; the
        /// array is then nulled, so a second call skips this loop.
        /// </summary>
        protected override void Dispose(bool disposing) {

            if (this._textMeshs != null) {
                for (int i = this._textMeshs.Length, j = 0; j < i; j++) {
                    if (this._textMeshs[j] != null) {
                        this._textMeshs[j].Dispose();
                    }
                }
                this._textMeshs = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The setter marks the graph changed because the multiplier is baked into vertex positions
        /// and label sizes only when the buffer is filled.
        /// </summary>
        public float Scale {
            get { return this._scale; }
            set {
                this._scale = value;
                this.Changed = true;
            }
        }

        /// <summary>
        /// Applies the pairs to the Label rows already loaded. Changed is set only when at least
        /// one row was rewritten, so a string that matches nothing causes no rebuild; the stored
        /// string is applied again whenever new data is loaded.
        /// </summary>
        public string LabelReplacements {
            get { return this._labelReplacements; }
            set {
                this._labelReplacements = value;
                if (this.ReplaceText(this._labelReplacements) > 0) {
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// The setter resolves the name through FileLocator.FindFile and stores it, replaces the
        /// whole DataSet with the file's contents, then marks the graph changed. If LoadTable
        /// throws, the new path is already stored and Changed is not set.
        /// </summary>
        [System.ComponentModel.Bindable(true), 
         System.ComponentModel.Category("Linework Graph"), 
         System.ComponentModel.Description("File to display")]
        public string Filename {
            get {
                return this._strFilename;
            }
            set {
                this._strFilename = FileLocator.FindFile(value);
                this.LoadTable(this._strFilename);
                this.Changed = true;
            }
        }

        public bool FillPolygons {
            get {
                return this._fillPolygons;
            }
            set {
                this._fillPolygons = value;
                this.Changed = true;
            }
        }

        public bool ProjectVerties {
            get {
                return this._projectVerties;
            }
            set {
                this._projectVerties = value;
                this.Changed = true;
            }
        }

        /// <summary>
        /// Upper bound on the vertices the buffer needs: two per Line row, every polygon point, and
        /// one closing vertex per Polygon row. For example, 3 lines and polygons of 4 and 3 points
        /// give 3*2 + 7 + 2 = 15.
        /// </summary>
        public int VertexCount {
            get {
                return this.LineCount * 2 + this.PolygonAllPointCount + this.PolygonCount;
            }
        }

        /// <summary>
        /// Sums the Point child rows of each Polygon row through the Polygon table's first child
        /// relation, which SetupPolygonsTables makes Polygon_Point; 0 without data or without a
        /// Polygon table.
        /// </summary>
        public int PolygonAllPointCount {
            get {
                int count = 0;
                if (this._dataSet == null) return count;
                if (this._dataSet.Tables.IndexOf("Polygon") >= 0) {
                    DataRelation relation = this._dataSet.Tables["Polygon"].ChildRelations[0];
                    foreach (DataRow row in this._dataSet.Tables["Polygon"].Rows) {
                        count += row.GetChildRows(relation).Length;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Counts Polygon rows, including ones without points; each adds one closing vertex to
        /// VertexCount.
        /// </summary>
        public int PolygonCount {
            get {
                int count = 0;
                if (this._dataSet == null) return count;
                if (this._dataSet.Tables.IndexOf("Polygon") >= 0) {
                    count += this._dataSet.Tables["Polygon"].Rows.Count;
                }
                return count;
            }
        }

        public int LineCount {
            get {
                int count = 0;
                if (this._dataSet == null) return count;
                if (this._dataSet.Tables.IndexOf("Line") >= 0) {
                    count += this._dataSet.Tables["Line"].Rows.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// LabelCount also sizes the label mesh arrays and decides whether Render calls RenderText.
        /// </summary>
        public int LabelCount {
            get {
                int count = 0;
                if (this._dataSet == null) return count;
                if (this._dataSet.Tables.IndexOf("Label") >= 0) {
                    count += this._dataSet.Tables["Label"].Rows.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// These table lookups return null rather than throwing when the DataSet or the table is
        /// absent, and callers test for null before walking rows.
        /// </summary>
        public DataTable LabelTable {
            get {
                if (this._dataSet == null) return null;
                if (this._dataSet.Tables.IndexOf("Label") >= 0) {
                    return this._dataSet.Tables["Label"];
                }
                return null;
            }
        }

        public DataTable LineTable {
            get {
                if (this._dataSet == null) return null;
                if (this._dataSet.Tables.IndexOf("Line") >= 0) {
                    return this._dataSet.Tables["Line"];
                }
                return null;
            }
        }

        public DataTable PolygonTable {
            get {
                if (this._dataSet == null) return null;
                if (this._dataSet.Tables.IndexOf("Polygon") >= 0) {
                    return this._dataSet.Tables["Polygon"];
                }
                return null;
            }
        }

        public DataTable PointTable {
            get {
                if (this._dataSet == null) return null;
                if (this._dataSet.Tables.IndexOf("Point") >= 0) {
                    return this._dataSet.Tables["Point"];
                }
                return null;
            }
        }

        /// <summary>
        /// A plain flag with no change notification; the Add wrappers set it and SaveTable clears
        /// it.
        /// </summary>
        public bool Unsaved {
            get {
                return this._unsaved;
            }
            set {
                this._unsaved = value;
            }
        }

        /// <summary>
        /// Lets the property system carry in-memory linework as text. The getter returns the whole
        /// DataSet with its schema as XML only while there are unsaved changes, and an empty string
        /// otherwise.
        /// </summary>
        public string UnsavedLinework {
            get {
                string sReturn;
                if ((this._unsaved) && (this._dataSet != null)) {
                    using (StringWriter writer = new StringWriter()) {
                        this._dataSet.WriteXml(writer, XmlWriteMode.WriteSchema);
                        sReturn = writer.GetStringBuilder().ToString();
                    }
                } else {
                    return "";
                }
                return sReturn;
            }
            // An empty string is ignored. Otherwise the XML and its schema are read into the
            // existing DataSet, or a new one if none exists, so the rows join whatever is already
            // loaded. The label replacements are applied again and the data counts as unsaved.
            set {
                if (value.Length > 0) {
                    if (this._dataSet == null) {
                        this._dataSet = new DataSet();
                    }
                    using (StringReader reader = new StringReader(value))
                    using (XmlReader xmlReader = XmlReader.Create(reader, CreateXmlReaderSettings())) {
                        this._dataSet.ReadXml(xmlReader, XmlReadMode.ReadSchema);
                    }
                    this.ReplaceText(this._labelReplacements);
                    this._unsaved = true;
                    this.Changed = true;
                }
            }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Supplies the five Linework values by property name, then lets the base class handle its
        /// own names.
        /// </summary>
        protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e) {
            switch (e.Property.Name) {
                case "Filename":
                    e.Value = this.Filename;
                    break;
                case "Label Replacements":
                    e.Value = this.LabelReplacements;
                    break;
                case "Unsaved Linework":
                    e.Value = this.UnsavedLinework;
                    break;
                case "Project Verties":
                    e.Value = this.ProjectVerties;
                    break;
                case "Scale":
                    e.Value = this.Scale;
                    break;
            }
            base.UserProperties_GetValue(sender, e);
        }

        /// <summary>
        /// Routes edits through the property setters so their side effects run: Filename loads the
        /// file, Label Replacements rewrites labels, Unsaved Linework merges XML. The casts expect
        /// the types declared when the properties were registered.
        /// </summary>
        protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e) {
            switch (e.Property.Name) {
                case "Filename":
                    this.Filename = (string)e.Value;
                    break;
                case "Label Replacements":
                    this.LabelReplacements = (string)e.Value;
                    break;
                case "Unsaved Linework":
                    this.UnsavedLinework = (string)e.Value;
                    break;
                case "Project Verties":
                    this.ProjectVerties = (bool)e.Value;
                    break;
                case "Scale":
                    this.Scale = (float)e.Value;
                    break;
            }
            base.UserProperties_SetValue(sender, e);
        }

        /// <summary>
        /// Reader settings shared by both XML load paths: DTDs are skipped, and with no resolver no
        /// external entities or files are fetched.
        /// </summary>
        private static XmlReaderSettings CreateXmlReaderSettings() {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            return settings;
        }

        /// <summary>
        /// Replaces the previous DataSet and infers tables, relations and column types from the
        /// file, then re-applies the label replacements to the new rows. It sets neither Changed
        /// nor _unsaved itself.
        /// </summary>
        private void LoadTable(string filename) {
            this._dataSet = new DataSet();
            using (XmlReader reader = XmlReader.Create(filename, CreateXmlReaderSettings())) {
                this._dataSet.ReadXml(reader, XmlReadMode.InferTypedSchema);
            }
            this.ReplaceText(this._labelReplacements);
        }

        /// <summary>
        /// Writes the rows without a schema to the given path; on success that path becomes the
        /// filename and the data counts as saved. Any exception, including one from a null DataSet,
        /// returns false and leaves both fields unchanged.
        /// </summary>
        public bool SaveTable(string filename) {
            bool success = false;
            try {
                this._dataSet.WriteXml(filename, XmlWriteMode.IgnoreSchema);
                this._strFilename = filename;
                this._unsaved = false;
                success = true;
            }
            catch {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Splits the string on ';' into old=new pairs and rewrites every Label row whose text
        /// equals old, counting the rows changed; a pair that does not split into exactly two parts
        /// on '=' is skipped. Example: "A=B;C=D" with two rows reading A and one reading C returns
        /// 3.
        /// </summary>
        private int ReplaceText(string labelReplacements) {
            int successfulReplacement = 0;

            if ((labelReplacements != null) && (labelReplacements.Length > 0) && (this.LabelTable != null)) {
                string[] arrayReplacements = labelReplacements.Split(';');
                foreach (string newStringPair in arrayReplacements) {
                    string[] replacement = newStringPair.Split('=');
                    if (replacement.Length == 2) {
                        // Single quotes are doubled so a label such as it's stays a valid string
                        // literal inside the DataTable.Select filter.
                        DataRow[] selectedRows = this.LabelTable.Select(string.Format("text = '{0}'", replacement[0].Replace("'", "''")));
                        foreach (DataRow newRow in selectedRows) {
                            newRow["text"] = replacement[1];
                            successfulReplacement++;
                        }
                    }
                }
            }

            return successfulReplacement;
        }

        /// <summary>
        /// Resolves a row to a coordinate and a colour, starting from zeros and blue and returning
        /// false when the row has no children through the given relation.
        /// </summary>
        private bool RowPointXYZ(DataRow row, DataRelation relation, out double x, out double y, out double z, out Color color) {
            bool success = false;
            DataRow[] subrows = row.GetChildRows(relation);
            x = 0.0f;
            y = 0.0f;
            z = 0.0f;
            color = Color.Blue;
            if (subrows.Length > 0) {
                // Only the first child decides whether the Element level has been reached, and
                // only that child is followed, so a Label row resolves to the elements of its
                // first Point row.
                if (subrows[0].Table.TableName != "Element") {
                    //go get elements and continue
                    return this.RowPointXYZ(subrows[0], subrows[0].Table.ChildRelations[0], out x, out y, out z, out color);
                }
                //if we got here the these are suppose to be element rows
                foreach (DataRow newRow in subrows) {
                    // Element names are compared upper-cased, so "Color" as written by the Add
                    // helpers matches COLOR. Each axis is value * _scale * axis scale + axis
                    // offset, for example 2 * 1.5 * 2 + 1 = 7. On a log axis with projection the
                    // result becomes log10, so 7 turns into about 0.845.
                    switch (newRow["name"].ToString().ToUpper()) {
                        case "X":
                            x = Convert.ToDouble(newRow["value"]) * this._scale * this._scaleX + this._offsetX;
                            if ((this._logX) && (this._projectVerties)) {
                                x = (float)Math.Log10(x);
                            }
                            break;
                        case "Y":
                            y = Convert.ToDouble(newRow["value"]) * this._scale * this._scaleY + this._offsetY;
                            if ((this._logY) && (this._projectVerties)) {
                                y = (float)Math.Log10(y);
                            }
                            break;
                        case "Z":
                            z = Convert.ToDouble(newRow["value"]) * this._scale * this._scaleZ + this._offsetZ;
                            break;
                        case "COLOR":
                            // The colour is stored as an ARGB integer in the value column.
                            color = Color.FromArgb(Convert.ToInt32(newRow["value"]));
                            break;
                    }
                }
                success = true;
            }
            // Any graph colour other than Transparent replaces the stored colour for every shape,
            // even when no child rows were found.
            if (this.Color != Color.Transparent) {
                color = this.Color;
            }
            return success;
        }

        #region overrides

        /// <summary>
        /// Runs in two phases. With a null sender it frees the old buffer and decides whether a
        /// buffer is needed, then allocates one in the format chosen by _projectVerties and calls
        /// itself with it. With a buffer it writes the lines and then the polygons, records the
        /// per-shape counts and builds the label meshes.
        /// </summary>
        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e) {
            // if the vertex buffer is null we are planning for it later
            VertexBuffer vertexBuffer = (VertexBuffer)sender;
            if (vertexBuffer == null) {
                // if there is an old buffer kill it
                if (this._vertexBufferMain != null) {
                    this._vertexBufferMain.Dispose();
                    this._vertexBufferMain = null;
                }
                // let's make sure we are ready for it when it does
                if ((this._dataSet == null) || (this._dataSet.Tables.Count == 0) || (this._dataSet.Tables[0].Rows.Count == 0)) {
                    return;
                }
                // An unprojected label-only layer needs no vertex buffer, but it must still be
                // marked ready so its text renders.
                if ((this.VertexCount < 1) && ((this.LabelCount < 1) || !this._projectVerties)) {
                    if (this.LabelCount > 0) {
                        this._readyToRender = true;
                    }
                    return;
                }
                // Cleared so Render skips this layer between allocation and fill.
                this._readyToRender = false;
                if (this._projectVerties) {
                    // Math.Max covers a projected label-only layer, whose VertexCount is 0: a
                    // one-vertex buffer still exists, so the fill pass runs and builds the label
                    // meshes.
                    this._vertexBufferMain = new VertexBuffer(this._graphDisplay.DrawArgs._device,
                                                              Utility.SizeOf(typeof(PositionColored), Math.Max(this.VertexCount, 1)),
                                                              Usage.Dynamic,
                                                              VertexFormat.Position | VertexFormat.Diffuse,
                                                              Pool.Default);
                }
                else {
                    // Only reached with at least one vertex, because an unprojected layer with
                    // none returned above.
                    this._vertexBufferMain = new VertexBuffer(this._graphDisplay.DrawArgs._device,
                                                              Utility.SizeOf(typeof(TransformedColored), this.VertexCount),
                                                              Usage.Dynamic,
                                                              VertexFormat.PositionRhw | VertexFormat.Diffuse,
                                                              Pool.Default);
                }
                // Second phase on the buffer just created.
                this.OnCreateMainVertexBuffer(this._vertexBufferMain, null);
            }
            else {
                // Offset 0 and size 0 lock the whole buffer, and Discard drops its previous
                // contents.
                DataStream vertexData = vertexBuffer.Lock(0, 0, LockFlags.Discard);
                try {

                    List<int> verticesPerShape = new List<int>();

                    double x, y, z;
                    Color color;

                    int count = 0;
                    // Drops the cached extents so DataBounds recomputes them with the current
                    // scale and offsets.
                    this.ClearCacheDataBounds();
                    if ((this._projectVerties) && (!this.IsAborting)) {
                        PositionColored v = new PositionColored();
                        if ((this.LineTable != null) && (!this.IsAborting)) {
                            // draw the lines
                            foreach (DataRow row in this.LineTable.Rows) {
                                // Only Line rows with exactly two points are written, as one
                                // line-list segment. Other rows are skipped, so the space
                                // VertexCount reserved for them stays unused at the end of the
                                // buffer.
                                DataRow[] pointRows = row.GetChildRows(this.LineTable.ChildRelations[0]);
                                if (pointRows.Length == 2) {
                                    DataRelation relation = pointRows[0].Table.ChildRelations[0];
                                    this.RowPointXYZ(pointRows[0], relation, out x, out y, out z, out color);
                                    v.X = (float)x;
                                    v.Y = (float)y;
                                    v.Z = (float)z;
                                    v.Color = color.ToArgb();
                                    vertexData.Write(v);
                                    count++;
                                    this.RowPointXYZ(pointRows[1], relation, out x, out y, out z, out color);
                                    v.X = (float)x;
                                    v.Y = (float)y;
                                    v.Z = (float)z;
                                    v.Color = color.ToArgb();
                                    vertexData.Write(v);
                                    count++;
                                }
                            }
                            // At this point count equals the number of line vertices, which Render
                            // draws as count/2 segments.
                            verticesPerShape.Add(count);
                        }
                        else {
                            // A 0 placeholder keeps index 0 for lines, so Render can always treat
                            // the first entry as a line list.
                            verticesPerShape.Add(0);
                        }
                        if ((this.PolygonTable != null) && (!this.IsAborting)) {
                            // draw the polygons
                            foreach (DataRow row in this.PolygonTable.Rows) {
                                DataRow[] pointRows = row.GetChildRows(this.PolygonTable.ChildRelations[0]);
                                // A polygon without points adds no entry and no vertices, so the
                                // running offsets in Render stay aligned.
                                if (pointRows.Length == 0) continue;
                                DataRelation relation = pointRows[0].Table.ChildRelations[0];
                                // The entry is n points plus the repeated first point, so 4 points
                                // record 5.
                                verticesPerShape.Add(pointRows.Length + 1);
                                foreach (DataRow pointRow in pointRows) {
                                    this.RowPointXYZ(pointRow, relation, out x, out y, out z, out color);
                                    v.X = (float)x;
                                    v.Y = (float)y;
                                    v.Z = (float)z;
                                    v.Color = color.ToArgb();
                                    vertexData.Write(v);
                                    count++;
                                }
                                // Writes the first point again to close the outline for the line
                                // strip.
                                this.RowPointXYZ(pointRows[0], relation, out x, out y, out z, out color);
                                v.X = (float)x;
                                v.Y = (float)y;
                                v.Z = (float)z;
                                v.Color = color.ToArgb();
                                vertexData.Write(v);
                                count++;
                            }
                        }
                        if ((this.LabelTable != null) && (!this.IsAborting)) {
                            int labelIndex = 0;
                            // The rotation column is optional in files loaded by inference;
                            // without it every label gets angle 0.
                            bool hasRotation = this.LabelTable.Columns.IndexOf("rotation") >= 0;
                            if (this._textMeshs != null) {
                                for (int j = 0; j < this._textMeshs.Length; j++) {
                                    if (this._textMeshs[j] != null) {
                                        this._textMeshs[j].Dispose();
                                    }
                                }
                                this._textMeshs = null;
                            }
                            // Both arrays are sized by the current label count and filled by
                            // labelIndex.
                            this._textMeshs = new Mesh[this.LabelCount];
                            this._textLocations = new TextLocation[this.LabelCount];
                            foreach (DataRow row in this.LabelTable.Rows) {
                                // A label row that fails to convert is skipped. labelIndex advances only
                                // on success, so the last slots stay empty, and RenderText's catch
                                // absorbs those slots.
                                try {
                                    TextLocation temp = new TextLocation();
                                    this.RowPointXYZ(row, row.Table.ChildRelations[0], out x, out y, out z, out color);
                                    // The mesh is built once in model units and placed later by
                                    // RenderText through temp.size, temp.angle and the position.
                                    this._textMeshs[labelIndex] = Mesh.CreateText(this._graphDisplay.DrawArgs._device, this._labelFont, row["text"].ToString(), 0.01f, 0.1f);
                                    temp.x = (float)x;
                                    temp.y = (float)y;
                                    temp.z = (float)z;
                                    // Label size follows the X scale; for example, a scale column
                                    // of 2 with _scale 1 and _scaleX 0.5 gives 1.
                                    temp.size = (float)Convert.ToDouble(row["scale"]) * this._scale * this._scaleX;
                                    temp.color = color;
                                    if (hasRotation) {
                                        // Degrees from the row are converted to radians for
                                        // Matrix.RotationZ in RenderText.
                                        temp.angle = Utility.DegreeToRadian((float)Convert.ToDouble(row["rotation"]));
                                    }
                                    else {
                                        temp.angle = 0.0f;
                                    }
                                    this._textLocations[labelIndex] = temp;
                                    labelIndex++;
                                }
                                catch {
                                    // A mesh created before the failing step is released so the
                                    // slot can take the next row's mesh.
                                    if (this._textMeshs[labelIndex] != null) {
                                        this._textMeshs[labelIndex].Dispose();
                                        this._textMeshs[labelIndex] = null;
                                    }
                                }
                            }
                        }
                    }
                    else {
                        // Same layout as the projected branch, but with pretransformed vertices
                        // whose x and y are screen pixels.
                        TransformedColored v = new TransformedColored();
                        if ((this.LineTable != null) && (!this.IsAborting)) {
                            // draw the lines
                            foreach (DataRow row in this.LineTable.Rows) {
                                DataRow[] pointRows = row.GetChildRows(this.LineTable.ChildRelations[0]);
                                if (pointRows.Length == 2) {
                                    DataRelation relation = pointRows[0].Table.ChildRelations[0];
                                    this.RowPointXYZ(pointRows[0], relation, out x, out y, out z, out color);
                                    v.X = (float)x;
                                    v.Y = (float)y;
                                    v.Z = (float)z;
                                    v.Color = color.ToArgb();
                                    vertexData.Write(v);
                                    count++;
                                    this.RowPointXYZ(pointRows[1], relation, out x, out y, out z, out color);
                                    v.X = (float)x;
                                    v.Y = (float)y;
                                    v.Z = (float)z;
                                    v.Color = color.ToArgb();
                                    vertexData.Write(v);
                                    count++;
                                }
                            }
                            verticesPerShape.Add(count);
                        }
                        else {
                            verticesPerShape.Add(0);
                        }
                        if ((this.PolygonTable != null) && (!this.IsAborting)) {
                            // draw the polygons
                            foreach (DataRow row in this.PolygonTable.Rows) {
                                DataRow[] pointRows = row.GetChildRows(this.PolygonTable.ChildRelations[0]);
                                if (pointRows.Length == 0) continue;
                                DataRelation relation = pointRows[0].Table.ChildRelations[0];
                                verticesPerShape.Add(pointRows.Length + 1);
                                foreach (DataRow pointRow in pointRows) {
                                    this.RowPointXYZ(pointRow, relation, out x, out y, out z, out color);
                                    v.X = (float)x;
                                    v.Y = (float)y;
                                    v.Z = (float)z;
                                    v.Color = color.ToArgb();
                                    vertexData.Write(v);
                                    count++;
                                }
                                this.RowPointXYZ(pointRows[0], relation, out x, out y, out z, out color);
                                v.X = (float)x;
                                v.Y = (float)y;
                                v.Z = (float)z;
                                v.Color = color.ToArgb();
                                vertexData.Write(v);
                                count++;
                            }
                        }
                        if ((this.LabelTable != null) && (!this.IsAborting)) {
                            int labelIndex = 0;
                            bool hasRotation = this.LabelTable.Columns.IndexOf("rotation") >= 0;
                            if (this._textMeshs != null) {
                                for (int j = 0; j < this._textMeshs.Length; j++) {
                                    if (this._textMeshs[j] != null) {
                                        this._textMeshs[j].Dispose();
                                    }
                                }
                                this._textMeshs = null;
                            }
                            // Meshes are built here too, so RenderText draws these labels as
                            // meshes rather than with the screen font.
                            this._textMeshs = new Mesh[this.LabelCount];
                            this._textLocations = new TextLocation[this.LabelCount];
                            foreach (DataRow row in this.LabelTable.Rows) {
                                TextLocation temp = new TextLocation();
                                this.RowPointXYZ(row, row.Table.ChildRelations[0], out x, out y, out z, out color);
                                this._textMeshs[labelIndex] = Mesh.CreateText(this._graphDisplay.DrawArgs._device, this._labelFont, row["text"].ToString(), 0.01f, 0.1f);
                                temp.x = (float)x;
                                temp.y = (float)y;
                                temp.z = (float)z;
                                temp.size = (float)Convert.ToDouble(row["scale"]) * this._scale * this._scaleX;
                                temp.color = color;
                                if (hasRotation) {
                                    temp.angle = Utility.DegreeToRadian((float)Convert.ToDouble(row["rotation"]));
                                }
                                else {
                                    temp.angle = 0.0f;
                                }
                                this._textLocations[labelIndex] = temp;
                                labelIndex++;
                            }
                        }

                    }
                    // Stored only when the fill reaches this point; Render reads it whenever
                    // _readyToRender is set.
                    this._objectVertexCounts = verticesPerShape.ToArray();
                }
                finally {
                    vertexBuffer.Unlock();
                }
                // Set only after Unlock; an exception during the fill leaves it false, so Render
                // skips this layer.
                this._readyToRender = true;
            }
        }

        /// <summary>
        /// Draws nothing until the buffer is filled, and takes the stride from the buffer's own
        /// vertex format so both formats work. Example: counts [6,5,4] draw a 3-segment line list
        /// from vertex 0, then polygons starting at vertices 6 and 11 as strips of 4 and 3
        /// segments. With filling on, they also get fans of 3 and 2 triangles.
        /// </summary>
        public override void Render(DrawArgs drawArgs) {
            Device device = drawArgs._device;

            if (!this._readyToRender) return;
            if (this._vertexBufferMain != null) {
                device.VertexFormat = this._vertexBufferMain.Description.FVF;
                device.SetStreamSource(0, this._vertexBufferMain, 0, (int)D3DX.GetFVFVertexSize(device.VertexFormat));

                int startVertex = 0;
                int primitiveCount;
                for (int j = 0; j < this._objectVertexCounts.Length; j++) {
                    primitiveCount = this._objectVertexCounts[j];
                    if (primitiveCount > 0) {
                        if (j == 0) {
                            // lines don't have a fan type command so we get special treatment
                            device.DrawPrimitives(PrimitiveType.LineList, startVertex, primitiveCount / 2);
                        }
                        else {
                            if (this._fillPolygons) {
                                device.DrawPrimitives(PrimitiveType.TriangleFan, startVertex, primitiveCount - 2);
                            }
                            device.DrawPrimitives(PrimitiveType.LineStrip, startVertex, primitiveCount - 1);
                        }
                    }
                    // The offset advances for every entry; a zero entry holds no vertices and
                    // moves nothing.
                    startVertex += primitiveCount;
                }
            }
            // Labels are drawn after the shapes whether or not a vertex buffer exists.
            if (this.LabelCount > 0) {
                this.RenderText(device);
            }
        }

        /// <summary>
        /// Draws labels in one of two ways. With meshes, it turns lighting on with one white
        /// directional light along the camera's view direction. Each mesh gets its label colour as
        /// material and a world matrix of scale, then Z rotation, then translation to its point.
        /// Without meshes, and only when unprojected, each label is written with the first shared
        /// font at its integer screen position.
        /// </summary>
        public void RenderText(Device device) {
            Matrix curMatrix = Matrix.Scaling(1.0f, 1.0f, 1.0f);
            if (this._textMeshs != null) {
                device.SetRenderState(RenderState.Lighting, true);

                // need material properties for when we render the models

                Light light;
                light = new Light();
                light.Type = LightType.Directional;
                light.Diffuse = new Color4(Color.White);
                light.Direction = Display.Camera.LookVector;
                device.SetLight(0, light);
                device.EnableLight(0, true);

                for (int j = 0; j < this._textMeshs.Length; j++) {
                    // A null or failing slot is absorbed by the empty catch, and the remaining
                    // labels still draw.
                    try {
                        this._textMaterial.Diffuse = new Color4(this._textLocations[j].color);
                        this._textMaterial.Ambient = new Color4(this._textLocations[j].color);
                        device.Material = (this._textMaterial);
                        curMatrix = Matrix.Scaling(this._textLocations[j].size,
                                                   this._textLocations[j].size,
                                                   this._textLocations[j].size);
                        curMatrix = curMatrix * Matrix.RotationZ(this._textLocations[j].angle);
                        device.SetTransform(TransformState.World, curMatrix * Matrix.Translation(this._textLocations[j].x,
                                                                              this._textLocations[j].y,
                                                                              this._textLocations[j].z));
                        this._textMeshs[j].DrawSubset(0);
                    }
                    catch {
                    }
                }
                // reset back
                device.SetTransform(TransformState.World, Matrix.Identity);
                device.SetRenderState(RenderState.Lighting, false);
            }
            else if (!this._projectVerties) {
                // This branch serves an unprojected label-only layer, which is marked ready
                // without building meshes.
                FontNode fontNode = ResourceManager.Instance.GetFontNode(0);
                if (fontNode != null) {
                    SlimDX.Direct3D9.Font font = fontNode.Font;
                    try {
                        double x, y, z;
                        Color color;
                        string text;
                        foreach (DataRow row in this.LabelTable.Rows) {
                            text = row["text"].ToString();
                            this.RowPointXYZ(row, row.Table.ChildRelations[0], out x, out y, out z, out color);
                            font.DrawString(null, text, (int)x, (int)y, color.ToArgb());
                        }
                    }
                    catch {
                    }
                }
            }
        }

        /// <summary>
        /// Unprojected data is in screen pixels, so no extents are given: the outputs stay inverted
        /// and the result is false. Otherwise cached extents are returned if set. Failing that,
        /// every Element of every Point row is scaled and offset as in RowPointXYZ but without
        /// log10, and its name matches only exactly "X", "Y" or "Z".
        /// </summary>
        public override bool DataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ) {
            bool success = false;
            if (!this._projectVerties) {
                // we do not calculate for non projected
                dMinX = double.MaxValue;
                dMinY = double.MaxValue;
                dMinZ = double.MaxValue;
                dMaxX = double.MinValue;
                dMaxY = double.MinValue;
                dMaxZ = double.MinValue;
                return false;
            }
            if (this.IsCacheBoundsSet()) {
                this.GetCacheDataBounds(out dMinX, out dMinY, out dMinZ, out dMaxX, out dMaxY, out dMaxZ);
                return true;
            }
            dMinX = double.MaxValue;
            dMinY = double.MaxValue;
            dMinZ = double.MaxValue;
            dMaxX = double.MinValue;
            dMaxY = double.MinValue;
            dMaxZ = double.MinValue;
            if (this.PointTable != null) {
                double temp;
                foreach (DataRow linerow in this.PointTable.Rows) {
                    // Finds the elements through the relation named Point_Element, the name
                    // SetupPointsTables gives it.
                    DataRow[] points = linerow.GetChildRows("Point_Element");
                    foreach (DataRow point in points) {
                        string elementCase = point["name"].ToString();
                        switch (elementCase) {
                            case "X":
                                temp = Convert.ToDouble(point["value"]) * this._scale * this._scaleX + this._offsetX;
                                // Infinite values are excluded so that a single infinity does not
                                // become an extent.
                                if ((temp < dMinX) && (!double.IsNegativeInfinity(temp))) {
                                    dMinX = temp;
                                }
                                if ((temp > dMaxX) && (!double.IsPositiveInfinity(temp))) {
                                    dMaxX = temp;
                                }
                                break;
                            case "Y":
                                temp = Convert.ToDouble(point["value"]) * this._scale * this._scaleY + this._offsetY;
                                if ((temp < dMinY) && (!double.IsNegativeInfinity(temp))) {
                                    dMinY = temp;
                                }
                                if ((temp > dMaxY) && (!double.IsPositiveInfinity(temp))) {
                                    dMaxY = temp;
                                }
                                break;
                            case "Z":
                                temp = Convert.ToDouble(point["value"]) * this._scale * this._scaleZ + this._offsetZ;
                                if ((temp < dMinZ) && (!double.IsNegativeInfinity(temp))) {
                                    dMinZ = temp;
                                }
                                if ((temp > dMaxZ) && (!double.IsPositiveInfinity(temp))) {
                                    dMaxZ = temp;
                                }
                                break;
                        }
                    }
                }
                // Extents are cached, and true returned, only when every axis received at least
                // one finite value; data without Z elements gives false on each call.
                if ((dMinX != double.MaxValue) && (dMinY != double.MaxValue) && (dMinZ != double.MaxValue) &&
                    (dMaxX != double.MinValue) && (dMaxY != double.MinValue) && (dMaxZ != double.MinValue)) {
                    this.CacheDataBounds(dMinX, dMinY, dMinZ, dMaxX, dMaxY, dMaxZ);
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Writes the layer to a graphics stream with one record field, ID. Lines and polygons keep
        /// the initial ID 0, while each label takes graphCount, the running row number over lines,
        /// polygons and labels. Projected points go through Export3DPoint into the graph area.
        /// Unprojected points keep x and flip y as Bottom - (y + 5), so Bottom 600 and y 100 give
        /// 495.
        /// </summary>
        public override void Export(IGraphicsStream exporter) {
            // create graph area rectangle in world space
            ArrayList exportData = new ArrayList();

            Viewport viewport = this.Display.Camera.Viewport;
            Matrix world = ((GraphDisplay)this.Display).World;
            Matrix projection = this.Display.Camera.Projection;
            Matrix view = this.Display.Camera.View;

            System.Drawing.Rectangle graphAreaRect = this.Display.GraphArea;
            RectangleF graphArea = new RectangleF(
                                        graphAreaRect.X,
                                        this.Display.GraphArea.Y,
                                        this.Display.GraphArea.Width,
                                        this.Display.GraphArea.Height);

            GSPoint start = new GSPoint();
            GSPoint end = new GSPoint();

            float imageOffset = 5.0f;

            int errorCount = 0;

            // Returning here leaves the exporter untouched; the values gathered above are only
            // local.
            if (exporter == null) return;

            exporter.NewField("ID", typeof(int), 0);
            exportData.Add(0);
            exporter.Start();
            exporter.PenWidth = 1.0f;
            // for each function family write out a line
            int graphCount = 0;

            if (this.LineTable != null) {
                foreach (DataRow row in this.LineTable.Rows) {
                    DataRow[] rows = row.GetChildRows(this.LineTable.ChildRelations[0]);
                    // Only two-point lines are exported, matching what the vertex buffer draws.
                    if (rows.Length == 2) {
                        DataRelation relation = rows[0].Table.ChildRelations[0];
                        double x, y, z;
                        Color color;
                        this.RowPointXYZ(rows[0], relation, out x, out y, out z, out color);
                        if (this._projectVerties) {
                            start = Export3DPoint((float)x, (float)y, (float)z, graphArea);
                        }
                        else {
                            start = new GSPoint(x, graphArea.Bottom - (y + imageOffset));
                        }
                        this.RowPointXYZ(rows[1], relation, out x, out y, out z, out color);
                        if (this._projectVerties)
                        {
                            end = this.Export3DPoint((float)x, (float)y, (float)z, graphArea);
                        }
                        else
                        {
                            end = new GSPoint(x, graphArea.Bottom - (y + imageOffset));
                        }
                        exporter.PenColor = (color);
                        if (!exporter.Line(start, end, exportData))
                        {
                            errorCount++;
                        }
                    }
                    else {
                        errorCount++;
                    }
                    graphCount++;
                }
            }
                if (this.PolygonTable != null) {
                    List<GSPoint> points = new List<GSPoint>();
                    foreach (DataRow row in this.PolygonTable.Rows) {
                        DataRow[] rows = row.GetChildRows(this.PolygonTable.ChildRelations[0]);
                        // Point-less polygons still advance graphCount so the label IDs stay the
                        // same.
                        if (rows.Length == 0) {
                            graphCount++;
                            continue;
                        }
                        DataRelation relation = rows[0].Table.ChildRelations[0];
                        points.Clear();
                        foreach (DataRow row2 in rows) {
                            double x, y, z;
                            Color color;
                            this.RowPointXYZ(row2, relation, out x, out y, out z, out color);
                            if (this._projectVerties)
                            {
                                points.Add(this.Export3DPoint((float)x, (float)y, (float)z, graphArea));
                            }
                            else
                            {
                                points.Add(new GSPoint(x, graphArea.Bottom - (y + imageOffset)));
                            }
                        }
                        // The polygon is passed as its points only, without the repeated first
                        // point that the vertex buffer adds.
                        exporter.Polygon(points.ToArray(), exportData);
                        graphCount++;
                    }
                }
                if (this.LabelTable != null) {
                    bool hasRotation = this.LabelTable.Columns.IndexOf("rotation") >= 0;
                    exporter.FontFamily = this._labelFont.FontFamily.Name;
                    exporter.FontPointSize = this._labelFont.SizeInPoints;
                    foreach (DataRow row in this.LabelTable.Rows) {
                        exportData[0] = graphCount;
                        double x, y, z;
                        System.Drawing.Color color;
                        this.RowPointXYZ(row, row.Table.ChildRelations[0], out x, out y, out z, out color);
                        if (this._projectVerties)
                        {
                            start = this.Export3DPoint((float)x, (float)y, (float)z, graphArea);
                        }
                        else
                        {
                            start = new GSPoint(x, graphArea.Bottom - (y + imageOffset));
                        }
                        // Labels whose point falls outside the graph area are not written.
                        if (graphArea.Contains((float)start.X, (float)start.Y)) {
                            end.X = start.X;
                            end.Y = start.Y;
                            if (this._projectVerties) {
                                // Projected size is scale * _scale * _scaleX * 10 points.
                                // Unprojected size is (scale - 1) * 0.5, so a scale of 5 gives 2
                                // points.
                                exporter.FontPointSize = (float)Convert.ToDouble(row["scale"]) * this._scale * this._scaleX * 10.0f;
                            }
                            else {
                                exporter.FontPointSize = (float)(Convert.ToDouble(row["scale"]) - 1.0) * 0.5f;

                            }
                            exporter.PenColor = (color);
                            if (hasRotation) {
                                // The angle goes to the exporter in degrees as stored, and both
                                // anchors shift right by the font size.
                                exporter.FontAngle = (float)Convert.ToDouble(row["rotation"]);
                                start.X = start.X + exporter.FontPointSize;
                                end.X = end.X + exporter.FontPointSize;
                            }
                            exporter.FontForegroundColor = (color);
                            exporter.Text(start, end, row["text"].ToString(), exportData);
                        }
                        else {
                            errorCount++;
                        }
                        graphCount++;
                    }
                    // Resets the angle so later exporter output is not rotated.
                    if (hasRotation) {
                        exporter.FontAngle = 0;
                    }
                }
            
            exporter.Finish();
        }

        /// <summary>
        /// Adds only what is missing: the Point table with an auto-increment Point_Id, the Element
        /// table of name/value pairs, and the Point_Element relation between them. A null DataSet
        /// is replaced by a new one, and existing tables and relations are left as they are, so
        /// repeated calls change nothing further.
        /// </summary>
        public static void SetupPointsTables(ref DataSet dataset) {
            if (dataset == null) {
                dataset = new DataSet();
            }
            if (dataset.Tables.IndexOf("Point") < 0) {
                DataColumn column;
                DataTable table = new DataTable("Point");
                column = table.Columns.Add("Point_Id", typeof(int));
                column.AutoIncrement = true;
                dataset.Tables.Add(table);
            }
            if (dataset.Tables.IndexOf("Element") < 0) {
                DataTable table = new DataTable("Element");
                table.Columns.Add("Point_Id", typeof(int));
                table.Columns.Add("name", typeof(string));
                table.Columns.Add("value", typeof(double));
                dataset.Tables.Add(table);
            }
            if(dataset.Relations.IndexOf("Point_Element") < 0) {
                dataset.Relations.Add(new DataRelation("Point_Element",
                                                       dataset.Tables["Point"].Columns["Point_Id"],
                                                       dataset.Tables["Element"].Columns["Point_Id"]));
            }
        }

        /// <summary>
        /// Builds the Polygons, Polygon, Point chain. Each parent level gets an auto-increment id,
        /// its child table a column holding that id, and a relation between them. The Point table
        /// gains its own Polygon_Id column, so lines, polygons and labels can share one Point table
        /// with each kind using its own link column.
        /// </summary>
        public static void SetupPolygonsTables(ref DataSet dataset) {
            if (dataset == null) {
                dataset = new DataSet();
            }
            DataColumn column;
            if (dataset.Tables.IndexOf("Polygons") < 0) {
                DataTable table = new DataTable("Polygons");
                table.Columns.Add("owner", typeof(string));
                column = table.Columns.Add("Polygons_Id", typeof(int));
                column.AutoIncrement = true;
                dataset.Tables.Add(table);
            }
            if (dataset.Tables.IndexOf("Polygon") < 0) {
                DataTable table = new DataTable("Polygon");
                table.Columns.Add("name", typeof(string));
                table.Columns.Add("group", typeof(string));
                table.Columns.Add("Polygons_Id", typeof(int));
                column = table.Columns.Add("Polygon_Id", typeof(int));
                column.AutoIncrement = true;
                dataset.Tables.Add(table);
            }
            if (dataset.Relations.IndexOf("Polygons_Polygon") < 0) {
                dataset.Relations.Add(new DataRelation("Polygons_Polygon", 
                                                       dataset.Tables["Polygons"].Columns["Polygons_Id"],
                                                       dataset.Tables["Polygon"].Columns["Polygons_Id"]));
            }
            // The Point table must exist before the Polygon_Point relation can refer to it.
            SetupPointsTables(ref dataset);
            if (dataset.Tables["Point"].Columns.IndexOf("Polygon_Id") < 0) {
                dataset.Tables["Point"].Columns.Add("Polygon_Id", typeof(int));
            }
            if (dataset.Relations.IndexOf("Polygon_Point") < 0) {
                dataset.Relations.Add(new DataRelation("Polygon_Point",
                                                       dataset.Tables["Polygon"].Columns["Polygon_Id"],
                                                       dataset.Tables["Point"].Columns["Polygon_Id"]));
            }
        }

        /// <summary>
        /// The same chain for lines: Lines, Line, and Point linked through Line_Id.
        /// </summary>
        public static void SetupLinesTables(ref DataSet dataset) {
            if (dataset == null) {
                dataset = new DataSet();
            }
            DataColumn column;
            if (dataset.Tables.IndexOf("Lines") < 0) {
                DataTable table = new DataTable("Lines");
                table.Columns.Add("owner", typeof(string));
                column = table.Columns.Add("Lines_Id", typeof(int));
                column.AutoIncrement = true;
                dataset.Tables.Add(table);
            }
            if (dataset.Tables.IndexOf("Line") < 0) {
                DataTable table = new DataTable("Line");
                table.Columns.Add("name", typeof(string));
                table.Columns.Add("group", typeof(string));
                table.Columns.Add("Lines_Id", typeof(int));
                column = table.Columns.Add("Line_Id", typeof(int));
                column.AutoIncrement = true;
                dataset.Tables.Add(table);
            }
            if (dataset.Relations.IndexOf("Lines_Line") < 0) {
                dataset.Relations.Add(new DataRelation("Lines_Line",
                                                       dataset.Tables["Lines"].Columns["Lines_Id"],
                                                       dataset.Tables["Line"].Columns["Lines_Id"]));
            }
            SetupPointsTables(ref dataset);
            if (dataset.Tables["Point"].Columns.IndexOf("Line_Id") < 0) {
                dataset.Tables["Point"].Columns.Add("Line_Id", typeof(int));
            }
            if (dataset.Relations.IndexOf("Line_Point") < 0) {
                dataset.Relations.Add(new DataRelation("Line_Point",
                                                       dataset.Tables["Line"].Columns["Line_Id"],
                                                       dataset.Tables["Point"].Columns["Line_Id"]));
            }
        }

        /// <summary>
        /// The same chain for labels. The Label table also holds text, a rotation defaulting to 0
        /// and a scale defaulting to 1, the two columns the drawing and export code read for every
        /// label.
        /// </summary>
        public static void SetupLabelsTables(ref DataSet dataset) {
            if (dataset == null) {
                dataset = new DataSet();
            }
            DataColumn column;
            if (dataset.Tables.IndexOf("Labels") < 0) {
                DataTable table = new DataTable("Labels");
                table.Columns.Add("owner", typeof(string));
                column = table.Columns.Add("Labels_Id", typeof(int));
                column.AutoIncrement = true;
                dataset.Tables.Add(table);
            }
            if (dataset.Tables.IndexOf("Label") < 0) {
                DataTable table = new DataTable("Label");
                table.Columns.Add("name", typeof(string));
                table.Columns.Add("group", typeof(string));
                table.Columns.Add("text", typeof(string));
                column = table.Columns.Add("rotation", typeof(float));
                column.DefaultValue = 0.0f;
                column = table.Columns.Add("scale", typeof(float));
                column.DefaultValue = 1.0f;
                table.Columns.Add("Labels_Id", typeof(int));
                column = table.Columns.Add("Label_Id", typeof(int));
                column.AutoIncrement = true;
                dataset.Tables.Add(table);
            }
            if (dataset.Relations.IndexOf("Labels_Label") < 0) {
                dataset.Relations.Add(new DataRelation("Labels_Label",
                                                       dataset.Tables["Labels"].Columns["Labels_Id"],
                                                       dataset.Tables["Label"].Columns["Labels_Id"]));
            }
            SetupPointsTables(ref dataset);
            if (dataset.Tables["Point"].Columns.IndexOf("Label_Id") < 0) {
                dataset.Tables["Point"].Columns.Add("Label_Id", typeof(int));
            }
            if (dataset.Relations.IndexOf("Label_Point") < 0) {
                dataset.Relations.Add(new DataRelation("Label_Point",
                                                       dataset.Tables["Label"].Columns["Label_Id"],
                                                       dataset.Tables["Point"].Columns["Label_Id"]));
            }
        }

        /// <summary>
        /// Removes all rows but keeps the tables and relations, so later Add calls find them;
        /// _unsaved is not changed.
        /// </summary>
        public void Clear() {
            if (this._dataSet != null) {
                this._dataSet.Clear();
            }
            this.ChangedPosition = true;
        }

        /// <summary>
        /// Instance wrapper: marks the data unsaved only on success, and requests a rebuild either
        /// way.
        /// </summary>
        public bool AddPolygon(string name, string layer, Color color, List<GSPoint3D> points) {
            bool done = AddPolygon(ref this._dataSet, name, layer, color, points);
            if(done){
                this._unsaved = true;
            }
            this.ChangedPosition = true;
            return done;
        }

        /// <summary>
        /// Adds one Polygons row, one Polygon row, and for each point a Point row with four Element
        /// rows (X, Y, Z and Color), every point sharing the same colour. Three points add 1 + 1 +
        /// 3 + 12 rows, and the vertex buffer later uses 4 vertices for them. An exception returns
        /// false, and rows added before it remain.
        /// </summary>
        public static bool AddPolygon(ref DataSet dataset, string name, string layer, Color color, List<GSPoint3D> points) {
            bool success = false;
            SetupPolygonsTables(ref dataset);
            try {
                DataRow polygonsRow = dataset.Tables["Polygons"].NewRow();
                polygonsRow["owner"] = "";
                dataset.Tables["Polygons"].Rows.Add(polygonsRow);
                DataRow polygonRow = dataset.Tables["Polygon"].NewRow();
                polygonRow["name"] = name;
                polygonRow["group"] = layer;
                // The parent's auto-increment id, already assigned to the row, is copied into the
                // child to link the two through Polygons_Polygon.
                polygonRow["Polygons_Id"] = polygonsRow["Polygons_Id"];
                dataset.Tables["Polygon"].Rows.Add(polygonRow);
                for (int i = 0; i < points.Count; i++) {
                    DataRow pointRow = dataset.Tables["Point"].NewRow();
                    pointRow["Polygon_Id"] = polygonRow["Polygon_Id"];
                    dataset.Tables["Point"].Rows.Add(pointRow);
                    DataRow element = dataset.Tables["Element"].NewRow();
                    element["Point_Id"] = pointRow["Point_Id"];
                    element["name"] = "X";
                    element["value"] = points[i].X;
                    dataset.Tables["Element"].Rows.Add(element);
                    element = dataset.Tables["Element"].NewRow();
                    element["Point_Id"] = pointRow["Point_Id"];
                    element["name"] = "Y";
                    element["value"] = points[i].Y;
                    dataset.Tables["Element"].Rows.Add(element);
                    element = dataset.Tables["Element"].NewRow();
                    element["Point_Id"] = pointRow["Point_Id"];
                    element["name"] = "Z";
                    element["value"] = points[i].Z;
                    dataset.Tables["Element"].Rows.Add(element);
                    element = dataset.Tables["Element"].NewRow();
                    element["Point_Id"] = pointRow["Point_Id"];
                    element["name"] = "Color";
                    // The colour goes into the double value column as an ARGB integer; RowPointXYZ
                    // reads it back with Convert.ToInt32.
                    element["value"] = color.ToArgb();
                    dataset.Tables["Element"].Rows.Add(element);
                }
                success = true;
            }
            catch {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Same wrapper pattern as AddPolygon: unsaved on success, rebuild requested either way.
        /// </summary>
        public bool AddLine(string name, string layer, Color color, List<GSPoint3D> points) {
            bool done = AddLine(ref this._dataSet, name, layer, color, points);
            if(done){
                this._unsaved = true;
            }
            this.ChangedPosition = true;
            return done;
        }

        /// <summary>
        /// Any number of points is stored, but only lines with exactly two points are drawn and
        /// exported.
        /// </summary>
        public static bool AddLine(ref DataSet dataset, string name, string layer, Color color, List<GSPoint3D> points) {
            bool success = false;
            SetupLinesTables(ref dataset);
            try {
                DataRow linesRow = dataset.Tables["Lines"].NewRow();
                linesRow["owner"] = "";
                dataset.Tables["Lines"].Rows.Add(linesRow);
                DataRow lineRow = dataset.Tables["Line"].NewRow();
                lineRow["name"] = name;
                lineRow["group"] = layer;
                lineRow["Lines_Id"] = linesRow["Lines_Id"];
                dataset.Tables["Line"].Rows.Add(lineRow);
                for(int i = 0; i < points.Count; i++){
                    DataRow pointRow = dataset.Tables["Point"].NewRow();
                    pointRow["Line_Id"] = lineRow["Line_Id"];
                    dataset.Tables["Point"].Rows.Add(pointRow);
                    DataRow element = dataset.Tables["Element"].NewRow();
                    element["Point_Id"] = pointRow["Point_Id"];
                    element["name"] = "X";
                    element["value"] = points[i].X;
                    dataset.Tables["Element"].Rows.Add(element);
                    element = dataset.Tables["Element"].NewRow();
                    element["Point_Id"] = pointRow["Point_Id"];
                    element["name"] = "Y";
                    element["value"] = points[i].Y;
                    dataset.Tables["Element"].Rows.Add(element);
                    element = dataset.Tables["Element"].NewRow();
                    element["Point_Id"] = pointRow["Point_Id"];
                    element["name"] = "Z";
                    element["value"] = points[i].Z;
                    dataset.Tables["Element"].Rows.Add(element);
                    element = dataset.Tables["Element"].NewRow();
                    element["Point_Id"] = pointRow["Point_Id"];
                    element["name"] = "Color";
                    element["value"] = color.ToArgb();
                    dataset.Tables["Element"].Rows.Add(element);
                }
                success = true;
            }
            catch{
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Same wrapper pattern; the rotation is given in degrees.
        /// </summary>
        public bool AddLabel(string name, string layer, Color color, GSPoint3D point, string text, float scale, float rotationDeg = 0.0f) {
            bool done = AddLabel(ref this._dataSet, name, layer, color, point, text, scale, rotationDeg);
            if(done){
                this._unsaved = true;
            }
            this.ChangedPosition = true;
            return done;
        }

        /// <summary>
        /// Adds one Labels row, one Label row with the text, the rotation in degrees and the scale,
        /// then a single Point row with its four Element rows. RowPointXYZ reaches that Point as
        /// the Label row's first child.
        /// </summary>
        public static bool AddLabel(ref DataSet dataset, string name, string layer, Color color, GSPoint3D point, string text, float scale, float rotationDeg = 0.0f) {
            bool success = false;
            SetupLabelsTables(ref dataset);
            try {
                DataRow labelsRow = dataset.Tables["Labels"].NewRow();
                labelsRow["owner"] = "";
                dataset.Tables["Labels"].Rows.Add(labelsRow);
                DataRow labelRow = dataset.Tables["Label"].NewRow();
                labelRow["name"] = name;
                labelRow["group"] = layer;
                labelRow["text"] = text;
                labelRow["rotation"] = rotationDeg;
                labelRow["scale"] = scale;
                labelRow["Labels_Id"] = labelsRow["Labels_Id"];
                dataset.Tables["Label"].Rows.Add(labelRow);
                DataRow pointRow = dataset.Tables["Point"].NewRow();
                pointRow["Label_Id"] = labelRow["Label_Id"];
                dataset.Tables["Point"].Rows.Add(pointRow);
                DataRow element = dataset.Tables["Element"].NewRow();
                element["Point_Id"] = pointRow["Point_Id"];
                element["name"] = "X";
                element["value"] = point.X;
                dataset.Tables["Element"].Rows.Add(element);
                element = dataset.Tables["Element"].NewRow();
                element["Point_Id"] = pointRow["Point_Id"];
                element["name"] = "Y";
                element["value"] = point.Y;
                dataset.Tables["Element"].Rows.Add(element);
                element = dataset.Tables["Element"].NewRow();
                element["Point_Id"] = pointRow["Point_Id"];
                element["name"] = "Z";
                element["value"] = point.Z;
                dataset.Tables["Element"].Rows.Add(element);
                element = dataset.Tables["Element"].NewRow();
                element["Point_Id"] = pointRow["Point_Id"];
                element["name"] = "Color";
                element["value"] = color.ToArgb();
                dataset.Tables["Element"].Rows.Add(element);
                success = true;
            }
            catch {
                success = false;
            }
            return success;
        }
        #endregion Methods
        #endregion Methods

    }
}
