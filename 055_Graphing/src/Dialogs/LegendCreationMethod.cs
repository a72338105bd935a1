namespace Graphing.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using System.IO;
    using Galrono.GraphicsStream;
    using Galrono.Windows.Forms;
    using DevComponents.DotNetBar;

    /// <summary>
    /// Stores the information about a legend generation method and can serialize
    /// and deserialize the data to a text stream.
    /// </summary>
    [XmlIncludeAttribute(typeof(LegendCreationMethod.LegendEntry))]
    public class LegendCreationMethod
    {
        #region Member Variables
        private string _name;
        private GroupType _sizeType;
        private int _range;
        private ClassificationMethod _method;
        private LegendEntry[] _legendEntries;
        private DataTable _dataTable;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the name of this generation method.
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
        /// <summary>
        /// Gets or sets how to group the values of the input data 
        /// set (ex. Equal Interval, Quantile).
        /// </summary>
        public GroupType SizeType
        {
            get { return this._sizeType; }
            set { this._sizeType = value; }
        }
        /// <summary>
        /// Gets or sets the number of possible legend divisions.
        /// </summary>
        public int Range
        {
            get { return this._range; }
            set { this._range = value; }
        }
        /// <summary>
        /// Gets or sets the what property of the input data this legend should group
        /// and divide (ex. Color, Size, Symbol).
        /// </summary>
        public ClassificationMethod Method
        {
            get { return this._method; }
            set { this._method = value; }
        }
        /// <summary>
        /// Gets or sets the list of legend entries that this method creates.
        /// </summary>
        public LegendEntry[] Entries
        {
            get { return this._legendEntries; }
            // Setting Entries rebuilds the bound table using the current Method, so Method must be
            // set first; deserialization assigns properties in declaration order, and Method is
            // declared before Entries.
            set { this._legendEntries = value; this._dataTable = this.BuildDataTable(value); }
        }
        /// <summary>
        /// Gets or sets the list of legend entries as a data table for data binding.
        /// </summary>
        [XmlIgnore]
        public DataTable DataTable
        {
            get { return this._dataTable; }
            set
            {
                this._dataTable = value;
                // The classification is inferred from the table's columns: a colour column wins
                // over a size column, and a table with neither is treated as symbols. Method is
                // overwritten here whatever it held before.
                if (this._dataTable.Columns.IndexOf(Resource.ColumnColor) != -1)
                { this._method = ClassificationMethod.Colour; }
                else if (this._dataTable.Columns.IndexOf(Resource.ColumnSize) != -1)
                { this._method = ClassificationMethod.Size; }
                else
                { this._method = ClassificationMethod.Symbol; }
                // Entries are rebuilt from the table immediately, so each row must already hold
                // the exact cell types BuildEntries casts to, or the setter throws.
                this._legendEntries = this.BuildEntries(this._dataTable);
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Creates a new <see cref="LegendCreationMethod"/> instance.
        /// </summary>
        public LegendCreationMethod() { }
        /// <summary>
        /// Creates a new <see cref="LegendCreationMethod"/> instance
        /// with the given name, size type, and range.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="range"></param>
        public LegendCreationMethod(string name, GroupType type, int range)
        {
            this._name = name;
            this._sizeType = type;
            this._range = range;
        }
        /// <summary>
        /// Creats a new <see cref="LegendCreationMethod"/> instance based off the given legend method.
        /// </summary>
        /// <param name="legendMethod"></param>
        public LegendCreationMethod(LegendCreationMethod legendMethod)
        {
            this._name = legendMethod.Name;
            this._sizeType = legendMethod.SizeType;
            this._range = legendMethod.Range;
            // Only the table reference is shared, not copied; Method and Entries are taken from the
            // source as they are, so the copy matches the source's classification.
            this._method = legendMethod.Method;
            this._legendEntries = legendMethod.Entries;
            this._dataTable = legendMethod.DataTable;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns a string representaion of the the legend.
        /// </summary>
        /// <returns>A string containing the legend's name</returns>
        public override string ToString()
        {
            // Throws if the name was never set, since the default constructor leaves it null.
            return this._name.ToString();
        }
        /// <summary>
        /// Serializes the legend entries to a xml file.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool Save(string filename)
        {
            bool goodSaved = true;
            try
            {
                XmlWriterSettings ws = new XmlWriterSettings();
                ws.Indent = true;
                ws.NewLineOnAttributes = true;
                using (XmlWriter w = XmlTextWriter.Create(filename, ws))
                {
                    XmlSerializer s = new XmlSerializer(typeof(LegendCreationMethod));
                    XmlSerializer stringXmlSerial = new XmlSerializer(typeof(string));
                    // File layout is a LegendMethod wrapper holding a serialized version string
                    // followed by the serialized method; Load reads the same three parts in this
                    // order.
                    w.WriteStartElement("LegendMethod");
                    stringXmlSerial.Serialize(w, "1.0");
                    s.Serialize(w, this);
                    w.WriteEndElement();
                    w.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are reported to the user and turned into a false result rather than
                // rethrown.
                Util.AlertUser(string.Format(Resource.ErrorSavingLegendMethod_0, ex.Message));
                goodSaved = false;
            }
            return goodSaved;
        }
        /// <summary>
        /// Loads a serialized xml file containing legend entries.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static LegendCreationMethod Load(string filename)
        {
            LegendCreationMethod loadedTheme = null;
            try
            {
                using (TextReader tr = new StreamReader(filename))
                {
                    XmlReader reader = XmlReader.Create(tr);
                    XmlSerializer s = new XmlSerializer(typeof(LegendCreationMethod));

                    XmlSerializer stringXmlSerial = new XmlSerializer(typeof(string));
                    // Consumes the wrapper element written by Save; a file without that wrapper
                    // fails here and is reported as a load error.
                    reader.ReadStartElement();
                    // The version is read to move past it, but its value does not change how the
                    // rest is parsed.
                    string ver = (string)stringXmlSerial.Deserialize(reader);

                    loadedTheme = (LegendCreationMethod)s.Deserialize(reader);
                    reader.ReadEndElement();
                    tr.Close();
                }
            }
            catch (Exception ex)
            {
                // Any read or parse failure is shown to the user and yields null, so callers must
                // check for null.
                Util.AlertUser(string.Format(Resource.ErrorLoadingLegendMethod_0, ex.Message));
                loadedTheme = null;
            }
            return loadedTheme;
        }
        #endregion

        #region Support Methods
        private DataTable BuildDataTable(LegendEntry[] itemArray)
        {
            DataTable dTab = new DataTable("Loaded");
            // An empty array gives a table with no columns, and that table's columns then make the
            // DataTable setter pick Symbol.
            if (itemArray.Length > 0)
            {
                switch (this._method)
                {
                    case ClassificationMethod.Colour:
                        FormColour.SetupDataTableStructure(dTab);
                        foreach (LegendEntry le in itemArray)
                        { dTab.Rows.Add(new object[] { le.Description, le.LowerBound, le.UpperBound, le.Count, le.Percent, System.Drawing.Color.FromArgb(Convert.ToInt32(le.Assignment)) }); }
                        break;
                    case ClassificationMethod.Size:
                        FormSize.SetupDataTableStructure(dTab);
                        foreach (LegendEntry le in itemArray)
                        { dTab.Rows.Add(new object[] { le.Description, le.LowerBound, le.UpperBound, le.Count, le.Percent, Convert.ToInt32(le.Assignment) }); }
                        break;
                    case ClassificationMethod.Symbol:
                        FormVisibility.SetupDataTableStructure(dTab);
                        foreach (LegendEntry le in itemArray)
                        { dTab.Rows.Add(new object[] { le.Description, le.LowerBound, le.UpperBound, le.Count, le.Percent }); }
                        break;
                }
            }
            return dTab;
        }
        /// <summary>
        /// Columns are read by position: description, lower bound, upper bound, count, percent, and
        /// for colour or size a sixth value. The casts are unboxing casts, so a cell holding, say,
        /// an int where a double is expected throws.
        /// </summary>
        private LegendEntry[] BuildEntries(DataTable dataTable)
        {
            LegendEntry[] itemArray = new LegendEntry[dataTable.Rows.Count];
            switch (this._method)
            {
                case ClassificationMethod.Colour:
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        itemArray[i] = new LegendEntry((string)dataTable.Rows[i][0],
                                                  (double)dataTable.Rows[i][1],
                                                  (double)dataTable.Rows[i][2],
                                                  (int)dataTable.Rows[i][3],
                                                  (double)dataTable.Rows[i][4],
                                                  (System.Drawing.Color)dataTable.Rows[i][5]);
                    }
                    break;
                case ClassificationMethod.Size:
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        itemArray[i] = new LegendEntry((string)dataTable.Rows[i][0],
                                                  (double)dataTable.Rows[i][1],
                                                  (double)dataTable.Rows[i][2],
                                                  (int)dataTable.Rows[i][3],
                                                  (double)dataTable.Rows[i][4],
                                                  (int)dataTable.Rows[i][5]);
                    }
                    break;
                case ClassificationMethod.Symbol:
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        itemArray[i] = new LegendEntry((string)dataTable.Rows[i][0],
                                                  (double)dataTable.Rows[i][1],
                                                  (double)dataTable.Rows[i][2],
                                                  (int)dataTable.Rows[i][3],
                                                  (double)dataTable.Rows[i][4],
                                                  string.Empty);
                    }
                    break;
            }
            return itemArray;
        }
        #endregion

        #region LegendEntry Struct
        /// <summary>
        /// Every classification keeps its assignment as a string so one field can be serialized for
        /// colour, size and symbol alike.
        /// </summary>
        public struct LegendEntry
        {
            public string Description;
            public double LowerBound;
            public double UpperBound;
            public int Count;
            public double Percent;
            public string Assignment;

            public LegendEntry(string desc, double lBound, double uBound, int count, double percent, System.Drawing.Color color)
            {
                this.Description = desc;
                this.LowerBound = lBound;
                this.UpperBound = uBound;
                this.Count = count;
                this.Percent = percent;
                // Colours are stored as their signed ARGB integer in text, for example opaque red
                // becomes "-65536".
                this.Assignment = color.ToArgb().ToString();
            }
            public LegendEntry(string desc, double lBound, double uBound, int count, double percent, int size)
            {
                this.Description = desc;
                this.LowerBound = lBound;
                this.UpperBound = uBound;
                this.Count = count;
                this.Percent = percent;
                this.Assignment = size.ToString();
            }
            public LegendEntry(string desc, double lBound, double uBound, int count, double percent, string symbol)
            {
                this.Description = desc;
                this.LowerBound = lBound;
                this.UpperBound = uBound;
                this.Count = count;
                this.Percent = percent;
                this.Assignment = symbol;
            }
        }
        #endregion
    }
}
