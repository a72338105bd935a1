/*
 * Holds a named legend definition: a size type, a range, the column types it applies to, and
 * legend entries kept in two synchronized forms, an array and a DataTable. Assigning Entries
 * rebuilds the table and assigning DataTable rebuilds the array, so whichever was assigned last
 * defines both. One Save overload turns each entry into a FieldGroupQuery condition appended to a
 * caller's list, choosing the comparison by size type. The other Save and the static Load write
 * and read the object as XML inside a LegendMethod element, after a version string. All three
 * catch every exception, alert the user, and return false or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Galrono;
using Galrono.Windows.Forms;

namespace windowAnimator
{
    /// <summary>
    /// Makes the nested LegendEntry type known to XmlSerializer so the Entries array can be written
    /// and read.
    /// </summary>
    [XmlInclude(typeof(LegendCreationMethod.LegendEntry))]
    public class LegendCreationMethod
    {
        private string _name;
        private SizeType _sizeType;
        private int _range;
        /// <summary>
        /// The array and _dataTable are two views of the same entries; only the Entries and
        /// DataTable setters keep them in step, and the four-argument constructor leaves both null.
        /// </summary>
        private LegendEntry[] _legendEntries;
        private DataTable _dataTable;
        /// <summary>
        /// Read only by IsApplyToColumnType; null until set by a constructor or the property.
        /// </summary>
        private ColumnType[] _appliedColumnType;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public SizeType SizeType
        {
            get { return _sizeType; }
            set { _sizeType = value; }
        }

        public int Range
        {
            get { return _range; }
            set { _range = value; }
        }

        /// <summary>
        /// During XML loading the serializer assigns the whole array through this setter, so a
        /// loaded object arrives with its DataTable already built.
        /// </summary>
        public LegendEntry[] Entries
        {
            get { return _legendEntries; }
            set
            {
                _legendEntries = value;
                _dataTable = BuildDataTable(value);
            }
        }

        public ColumnType[] AppliedColumnType
        {
            get { return _appliedColumnType; }
            set { _appliedColumnType = value; }
        }

        /// <summary>
        /// Not serialized; after Load it exists only because the Entries setter rebuilt it.
        /// </summary>
        [XmlIgnore]
        public DataTable DataTable
        {
            get { return _dataTable; }
            set
            {
                _dataTable = value;
                // BuildEntries casts every cell to its exact type, so the table must have the
                // column layout given by AdvancedColoring.SetupDataTableStructure; any other table
                // throws here.
                _legendEntries = BuildEntries(_dataTable);
            }
        }

        /// <summary>
        /// Parameterless constructor that XmlSerializer needs to create instances during Load.
        /// </summary>
        public LegendCreationMethod()
        {
        }

        public LegendCreationMethod(string name, SizeType type, int range, ColumnType[] appliedColumnType)
        {
            _name = name;
            _sizeType = type;
            _range = range;
            _appliedColumnType = appliedColumnType;
        }

        /// <summary>
        /// Copies references, not contents: the copy and the source share the same DataTable and
        /// the same entries array, so row or element edits through one are seen by the other.
        /// </summary>
        public LegendCreationMethod(LegendCreationMethod legendMethod)
        {
            _name = legendMethod.Name;
            _sizeType = legendMethod.SizeType;
            _range = legendMethod.Range;
            _dataTable = legendMethod.DataTable;
            _legendEntries = legendMethod._legendEntries;
            _appliedColumnType = legendMethod._appliedColumnType;
        }

        /// <summary>
        /// Needs AppliedColumnType to be set; LINQ Contains throws ArgumentNullException on a null
        /// array.
        /// </summary>
        public bool IsApplyToColumnType(ColumnType ctype)
        {
            return (_appliedColumnType.Contains(ctype));
        }

        /// <summary>
        /// Returns the name as is; Name must be non-null or this throws NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            return _name.ToString();
        }

        /// <summary>
        /// Appends one condition per entry, in entry order, to conditionList without clearing it.
        /// If an entry throws partway, the conditions already added stay in the list and false is
        /// returned.
        /// </summary>
        public bool Save(List<FieldGroupQuery> conditionList, string tableName, string fieldName, ColumnType fieldType, string subQuery)
        {
            bool retval = true;
            try
            {
                // Size type decides how each entry's description or bounds become an operand,
                // operator and optional group function.
                switch (_sizeType)
                {
                    case windowAnimator.SizeType.Year:
                    case windowAnimator.SizeType.Month:
                    case windowAnimator.SizeType.DayOfMonth:
                    case windowAnimator.SizeType.DayOfWeek:
                    case windowAnimator.SizeType.Hour:
                    case windowAnimator.SizeType.Minute:
                    case windowAnimator.SizeType.Second:
                        // Date-part types: an empty converted value is compared with a quoted
                        // empty string, a value without a group function is compared directly, and
                        // otherwise the group function named for the size type is applied to the
                        // field first.
                        foreach (LegendEntry le in _legendEntries)
                        {
                            string equalVal = AdvCalcEngine.DescriptionToString(le.Description, _sizeType, fieldType);
                            string groupFunc = AdvCalcEngine.GetGroupFunctionName(_sizeType);
                            if (String.IsNullOrEmpty(equalVal))
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, "\"\"",
                                                        subQuery));
                            else if (String.IsNullOrEmpty(groupFunc))
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, equalVal,
                                                        subQuery));
                            else
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, equalVal,
                                                        groupFunc, subQuery));
                        }
                        break;
                    // Same three branches as the date parts, but the value is wrapped in double
                    // quotes so it is compared as a string literal: a converted value X becomes
                    // "X".
                    case windowAnimator.SizeType.Unique:
                        foreach (LegendEntry le in _legendEntries)
                        {
                            string equalVal = AdvCalcEngine.DescriptionToString(le.Description, _sizeType, fieldType);
                            string groupFunc = AdvCalcEngine.GetGroupFunctionName(_sizeType);
                            if (String.IsNullOrEmpty(equalVal))
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, "\"\"",
                                                        subQuery));
                            else if (String.IsNullOrEmpty(groupFunc))
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, "\"" + equalVal + "\"",
                                                        subQuery));
                            else
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, "\"" + equalVal + "\"",
                                                        groupFunc, subQuery));
                        }
                        break;
                    // Splits the hour of day in two: an AM entry matches group values up to 11,
                    // and any other non-empty entry matches 12 and above.
                    case windowAnimator.SizeType.AmPm:
                        foreach (LegendEntry le in _legendEntries)
                        {
                            string equalVal = AdvCalcEngine.DescriptionToString(le.Description, _sizeType, fieldType);
                            string groupFunc = AdvCalcEngine.GetGroupFunctionName(_sizeType);
                            // The group function is passed even if GetGroupFunctionName returns
                            // empty, unlike the two cases above.
                            if (String.IsNullOrEmpty(equalVal))
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, "\"\"",
                                                        subQuery));
                            else if (equalVal == "AM")
                                conditionList.Add(new FieldGroupQuery(tableName, fieldName, fieldType,
                                                                      CompareOperator.IsLessThanOrEqual, "11", groupFunc, subQuery));
                            else
                                conditionList.Add(new FieldGroupQuery(tableName, fieldName, fieldType,
                                                                      CompareOperator.IsGreaterThanOrEqual, "12", groupFunc, subQuery));
                        }
                        break;
                    // The converted value is split into year and month, both compared for equality
                    // and joined with And. A six-character value yields its first four characters
                    // as the Year operand and its last two as the Month operand. A value shorter
                    // than four characters makes Substring throw, which ends in the catch.
                    case windowAnimator.SizeType.YearMonth:
                        foreach (LegendEntry le in _legendEntries)
                        {
                            string equalVal = AdvCalcEngine.DescriptionToString(le.Description, _sizeType, fieldType);
                            if (String.IsNullOrEmpty(equalVal))
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, "\"\"",
                                                        subQuery));
                            else
                                conditionList.Add(new FieldGroupQuery(tableName, fieldName, fieldType,
                                                                      CompareOperator.IsEqual, equalVal.Substring(0, 4),
                                                                      "Year", CompareOperator.IsEqual, equalVal.Substring(4),
                                                                      "Month", RelationOperator.And, subQuery));
                        }
                        break;
                    // Matches an inclusive range between the entry's bounds, with each bound
                    // quoted. Integer fields compare the bounds directly; other fields apply
                    // GetDate to both bounds.
                    case windowAnimator.SizeType.YearWeek:
                        foreach (LegendEntry le in _legendEntries)
                        {
                            string equalVal = AdvCalcEngine.DescriptionToString(le.Description, _sizeType, fieldType);
                            if (String.IsNullOrEmpty(equalVal))
                                conditionList.Add(
                                    new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, "\"\"",
                                                        subQuery));
                            else if (fieldType == ColumnType.Integer)
                                conditionList.Add(new FieldGroupQuery(tableName, fieldName, fieldType,
                                                                      CompareOperator.IsGreaterThanOrEqual,
                                                                      "\"" + le.LowerBound.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"",
                                                                      CompareOperator.IsLessThanOrEqual,
                                                                      "\"" + le.UpperBound.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"", RelationOperator.And, subQuery));
                            else
                                conditionList.Add(new FieldGroupQuery(tableName, fieldName, fieldType,
                                                                      CompareOperator.IsGreaterThanOrEqual,
                                                                      "\"" + le.LowerBound.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"", "GetDate",
                                                                      CompareOperator.IsLessThanOrEqual,
                                                                      "\"" + le.UpperBound.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"", "GetDate",
                                                                      RelationOperator.And, subQuery));
                        }
                        break;
                    // Group entries use the description verbatim, with no conversion or quoting.
                    case windowAnimator.SizeType.Group:
                        foreach (LegendEntry le in _legendEntries)
                        {
                            conditionList.Add(new FieldGroupQuery(tableName, fieldName, fieldType, CompareOperator.IsEqual, le.Description, subQuery));
                        }
                        break;
                    // Any other size type is a numeric range that includes both ends. Bounds 0 and
                    // 10 give field >= "0" And field <= "10".
                    default:
                        foreach (LegendEntry le in _legendEntries)
                        {
                            conditionList.Add(new FieldGroupQuery(tableName, fieldName, fieldType,
                                                                  CompareOperator.IsGreaterThanOrEqual, le.LowerBound.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                                  CompareOperator.IsLessThanOrEqual, le.UpperBound.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                                  RelationOperator.And, subQuery));
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // The product name is read for the alert; this assumes the assembly carries an
                // AssemblyProductAttribute.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                string applicationName = ((AssemblyProductAttribute)attributes[0]).Product;

                UtilityForm.AlertUser(null, String.Format(Resource.ErrorSavingLegendMethod_0, e.Message, applicationName, MessageBoxButtons.OK, MessageBoxIcon.Error));
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Writes &lt;LegendMethod&gt;, then the version "1.0" as a serialized string element, then
        /// this object, then the closing tag. Load reads the same three parts in the same order, so
        /// the two must change together. An existing file is overwritten.
        /// </summary>
        public bool Save(string filename)
        {
            bool retval = true;

            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // Indentation and one attribute per line only affect layout, not what Load reads
                // back.
                settings.NewLineOnAttributes = true;
                using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                    XmlSerializer itemSerializer = new XmlSerializer(typeof(LegendCreationMethod));
                    XmlSerializer versionSerializer = new XmlSerializer(typeof(String));
                    // An XML document has one root, so the wrapper is what lets the version and
                    // the object sit side by side.
                    writer.WriteStartElement("LegendMethod");
                    versionSerializer.Serialize(writer, "1.0");
                    itemSerializer.Serialize(writer, this);
                    writer.WriteEndElement();
                    // Close is also done by the using block; any failure here still lands in the
                    // catch.
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                string applicationName = ((AssemblyProductAttribute)attributes[0]).Product;

                UtilityForm.AlertUser(null, String.Format(Resource.ErrorSavingLegendMethod_0, e.Message, applicationName, MessageBoxButtons.OK, MessageBoxIcon.Error));
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Reverses Save(filename): enter the wrapper, read the version string to move past it,
        /// deserialize the object, then leave the wrapper. Any failure alerts the user and returns
        /// null, never a half-read object.
        /// </summary>
        public static LegendCreationMethod Load(string filename)
        {
            LegendCreationMethod retval = null;

            try
            {
                using (TextReader reader = new StreamReader(filename))
                {
                    XmlReader xmlReader = XmlReader.Create(reader);
                    XmlSerializer itemSerializer = new XmlSerializer(typeof(LegendCreationMethod));
                    XmlSerializer versionSerializer = new XmlSerializer(typeof(String));
                    // ReadStartElement first skips the XML declaration and whitespace, then
                    // consumes the LegendMethod start tag so the next read is the version element.
                    xmlReader.ReadStartElement();
                    string version = (string)versionSerializer.Deserialize(xmlReader);
                    // Deserializing sets Entries through its setter, which rebuilds the DataTable.
                    retval = (LegendCreationMethod)itemSerializer.Deserialize(xmlReader);
                    xmlReader.ReadEndElement();
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                string applicationName = ((AssemblyProductAttribute)attributes[0]).Product;

                UtilityForm.AlertUser(null, String.Format(Resource.ErrorLoadingLegendMethod_0, e.Message, applicationName, MessageBoxButtons.OK, MessageBoxIcon.Error));
                retval = null;
            }
            return retval;
        }

        /// <summary>
        /// Builds the table view from the array. An empty array gives a table with no columns and
        /// no rows, because the structure is set up only when there is at least one entry.
        /// </summary>
        private DataTable BuildDataTable(LegendEntry[] itemArray)
        {
            DataTable dataTable = new DataTable("Loaded");
            if (itemArray.Length > 0)
            {
                AdvancedColoring.SetupDataTableStructure(dataTable);
                foreach (LegendEntry item in itemArray)
                {
                    // Cell order must match the column order set by SetupDataTableStructure and
                    // the ColumnIndices values that BuildEntries reads.
                    dataTable.Rows.Add(new object[] { item.Description, item.LowerBound, item.UpperBound, item.Count, item.Percent });
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Reverse of BuildDataTable: one entry per row, read by ColumnIndices position. The casts
        /// unbox, so cells must hold exactly string, double, double, int, double; a DBNull cell
        /// throws. A table with no rows gives an empty array, so the empty table BuildDataTable
        /// makes round-trips.
        /// </summary>
        private LegendEntry[] BuildEntries(DataTable dataTable)
        {
            LegendEntry[] itemArray = new LegendEntry[dataTable.Rows.Count];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                itemArray[i] = new LegendEntry(
                    (string)dataTable.Rows[i][(int)ColumnIndices.Description],
                    (double)dataTable.Rows[i][(int)ColumnIndices.LowerBound],
                    (double)dataTable.Rows[i][(int)ColumnIndices.UpperBound],
                    (int)dataTable.Rows[i][(int)ColumnIndices.Count],
                    (double)dataTable.Rows[i][(int)ColumnIndices.Percent]);
            }
            return itemArray;
        }

        #region LegendEntry Struct

        /// <summary>
        /// A value type with public fields, which XmlSerializer writes as child elements. Reading
        /// an element from the array gives a copy, so changing that copy does not change the stored
        /// entry.
        /// </summary>
        public struct LegendEntry
        {
            public string Description;
            /// <summary>
            /// LowerBound and UpperBound are both inclusive in the range conditions that Save
            /// builds.
            /// </summary>
            public double LowerBound;
            public double UpperBound;
            public int Count;
            public double Percent;

            public LegendEntry(string desc, double lBound, double uBound, int count, double percent)
            {
                Description = desc;
                LowerBound = lBound;
                UpperBound = uBound;
                Count = count;
                Percent = percent;
            }
        }

        #endregion
    }
}
