/*
 * Holds a saved classification legend: a name, size type, range, method and one LegendEntry per
 * class. The legend is kept in two linked forms, an entries array and a DataTable. Setting Entries
 * rebuilds the table from the current Method, and setting DataTable infers Method from the table's
 * columns and rebuilds the entries. Only the entries form goes to XML, so the table is rebuilt
 * when a file is loaded. Save and Load wrap the serialized object in a LegendMethod element,
 * preceded by a version string.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Galrono.Windows.Forms;
using PointClassification.Properties;

namespace PointClassification
{
	[XmlInclude(typeof(LegendCreationMethod.LegendEntry))]
	public class LegendCreationMethod
	{
        /// <summary>
        /// One legend row. Assignment is kept as text so that one type can hold a colour (its ARGB
        /// integer), a size or a symbol, whichever the method uses.
        /// </summary>
        public struct LegendEntry
		{
			public string 	Description;
			public double	LowerBound;
			public double	UpperBound;
            public int      Count;
			public double	Percent;
			public string	Assignment;

			public LegendEntry(string desc, double lBound, double uBound, int count, Double percent, Color color)
			{
				Description = desc;
				LowerBound = lBound;
				UpperBound = uBound;
                Count = count;
				Percent = percent;
				// The colour is stored as its ARGB integer in text, and BuildDataTable parses it
				// back with Convert.ToInt32 and Color.FromArgb.
				Assignment = color.ToArgb().ToString();
			}

			public LegendEntry(string desc, double lBound, double uBound, int count, Double percent, int size)
			{
				Description = desc;
				LowerBound = lBound;
				UpperBound = uBound;
                Count = count;
				Percent = percent;
				Assignment = size.ToString();
			}

			public LegendEntry(string desc, double lBound, double uBound, int count, Double percent, string symbol)
			{
				Description = desc;
				LowerBound = lBound;
				UpperBound = uBound;
                Count = count;
				Percent = percent;
				Assignment = symbol;
			}

		}

		private string _name;
		private SizeType _sizeType;
		private int _range;
		private ClassificationMethod _method;
		private LegendCreationMethod.LegendEntry[] _legendEntries;
		private DataTable _dataTable;

		public string Name	{ get { return _name; } set { _name = value; } }
		public SizeType SizeType { get { return _sizeType; } set { _sizeType = value; } }
		public int Range { get { return _range; } set { _range = value; } }
		public ClassificationMethod Method { get { return _method; } set { _method = value; } }
		/// <summary>
		/// The setter builds the table from _method, so Method must already hold the right value
		/// when Entries is assigned, or the Assignment texts are read in the wrong form.
		/// </summary>
		public LegendEntry[] Entries
		{
			get
			{
				return _legendEntries;
			}
			set
			{
				_legendEntries = value;
				_dataTable = BuildDataTable(value);
			}
		}

		/// <summary>
		/// Left out of XML because Entries carries the same data.
		/// </summary>
		[XmlIgnore]
		public DataTable DataTable 
		{
			get
			{
				return _dataTable;
			}
            set
            {
                _dataTable = value;
                // The method is inferred from the columns: a colour column means Colour, otherwise
                // a size column means Size, and anything else is taken as Symbol.
                if (_dataTable.Columns.IndexOf(Resources.ColumnColor) != -1)
                {
                    this._method = ClassificationMethod.Colour;
                }
                else if (_dataTable.Columns.IndexOf(Resources.ColumnSize) != -1)
                {
                    this._method = ClassificationMethod.Size;
                }
                else
                {
                    this._method = ClassificationMethod.Symbol;
                }

                _legendEntries = BuildEntries(_dataTable);
            }
		}

        public LegendCreationMethod()
        {
        }

        public LegendCreationMethod(string name, SizeType type, int range)
        {
            _name = name;
            _sizeType = type;
            _range = range;
        }

        /// <summary>
        /// The name, size type, range, Method and Entries are taken as they are, and both objects
        /// share one DataTable.
        /// </summary>
        public LegendCreationMethod(LegendCreationMethod legendMethod)
        {
            _name = legendMethod.Name;
            _sizeType = legendMethod.SizeType;
            _range = legendMethod.Range;
            _method = legendMethod.Method;
            _legendEntries = legendMethod.Entries;
            _dataTable = legendMethod.DataTable;
        }

        public override string ToString()
        {
            return _name.ToString();
        }

		/// <summary>
		/// Writes a LegendMethod element holding the serialized string "1.0" followed by the
		/// serialized legend. On any exception it alerts the user and returns false instead of
		/// throwing.
		/// </summary>
		public bool Save(string filename)
		{
			bool ret = true;

			try
			{
				System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();

				settings.Indent = true;
				settings.NewLineOnAttributes = true;

				using(XmlWriter writer = XmlWriter.Create(filename, settings))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(LegendCreationMethod));
					XmlSerializer serializeString = new XmlSerializer(typeof(string));
					writer.WriteStartElement("LegendMethod");
					serializeString.Serialize(writer,"1.0");
					serializer.Serialize(writer,this);
					writer.WriteEndElement();
					writer.Close();
				}
			}
			catch(Exception ex)
			{
				UtilityForm.AlertUser(null,String.Format(Resources.ErrorSavingLegendMethod_0,ex.Message));
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Reads the parts in the order Save wrote them: the wrapper start, the version string, the
		/// legend, then the wrapper end. On any exception it alerts the user and returns null.
		/// </summary>
		public static LegendCreationMethod Load(string filename)
		{
			LegendCreationMethod legend = null;

			try
			{
                using (TextReader reader = new StreamReader(filename))
                {
                    XmlReader xreader = XmlReader.Create(reader);
                    XmlSerializer serializer = new XmlSerializer(typeof(LegendCreationMethod));
                    XmlSerializer serializeString = new XmlSerializer(typeof(string));
                    string version;

                    xreader.ReadStartElement();
                    version = (string)serializeString.Deserialize(xreader);
                    legend = (LegendCreationMethod)serializer.Deserialize(xreader);
                    xreader.ReadEndElement();

                    reader.Close();
                }
			}
			catch(Exception ex)
			{
				UtilityForm.AlertUser(null,String.Format(Resources.ErrorLoadingLegendMethod_0,ex.Message));
				legend = null;
			}

			return legend;
		}

		/// <summary>
		/// Turns the entries into a table named "Loaded" whose column layout comes from the
		/// colouring, sizing or symboling setup for the current method. An empty array gives a
		/// table with no columns and no rows.
		/// </summary>
		private DataTable BuildDataTable(LegendCreationMethod.LegendEntry[] itemArray)
		{
			DataTable table = new DataTable("Loaded");

			if(itemArray.Length > 0)
			{
				switch(_method)
				{
					case ClassificationMethod.Colour:
						AdvancedColoring.SetupDataTableStructure(table);
						foreach(LegendCreationMethod.LegendEntry entry in itemArray)
						{
							table.Rows.Add(	entry.Description,
											entry.LowerBound,
											entry.UpperBound,
                                            entry.Count,
											entry.Percent,
											Color.FromArgb(Convert.ToInt32(entry.Assignment)) );
						}
						break;
					case ClassificationMethod.Size:
						AdvancedSizing.SetupDataTableStructure(table);
						foreach(LegendCreationMethod.LegendEntry entry in itemArray)
						{
							// Convert.ToInt32 throws if an entry's Assignment is not a whole
							// number.
							table.Rows.Add(	entry.Description,
											entry.LowerBound,
											entry.UpperBound,
                                            entry.Count,
											entry.Percent,
											Convert.ToInt32(entry.Assignment) );
						}
						break;
					case ClassificationMethod.Symbol:
                        AdvancedSymboling.SetupDataTableStructure(table);
						foreach(LegendCreationMethod.LegendEntry entry in itemArray)
						{
							table.Rows.Add(	entry.Description,
											entry.LowerBound,
											entry.UpperBound,
                                            entry.Count,
											entry.Percent,
											entry.Assignment);
						}
						break;
				}
			}

			return table;
		}

        /// <summary>
        /// Reads each row by column position: 0 description, 1 lower bound, 2 upper bound, 3 count,
        /// 4 percent and 5 assignment, in the same order BuildDataTable adds them. The casts throw
        /// if a cell holds another type.
        /// </summary>
        private LegendEntry[] BuildEntries(DataTable dataTable)
        {
            LegendCreationMethod.LegendEntry[] items = new LegendCreationMethod.LegendEntry[dataTable.Rows.Count];

            switch (_method)
            {
                case ClassificationMethod.Colour:
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        items[i] = new LegendCreationMethod.LegendEntry(
                            (string)dataTable.Rows[i][0],
                            (double)dataTable.Rows[i][1],
                            (double)dataTable.Rows[i][2],
                            (int)dataTable.Rows[i][3],
                            (double)dataTable.Rows[i][4],
                            (Color)dataTable.Rows[i][5]);
                    }
                    break;
                case ClassificationMethod.Size:
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        items[i] = new LegendCreationMethod.LegendEntry(
                            (string)dataTable.Rows[i][0],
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
                        items[i] = new LegendCreationMethod.LegendEntry(
                            (string)dataTable.Rows[i][0],
                            (double)dataTable.Rows[i][1],
                            (double)dataTable.Rows[i][2],
                            (int)dataTable.Rows[i][3],
                            (double)dataTable.Rows[i][4],
                            (string)dataTable.Rows[i][5]);
                    }
                    break;
            }
            return items;
        }
    }

}
