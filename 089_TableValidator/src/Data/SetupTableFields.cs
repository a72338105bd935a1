/*
 * Loads the fields of a table that is open in the MIConnection into a DataTable with one row per
 * field. Each row is filled with per-field validation rules taken from the table's metadata keys
 * under the rule root node, and edited rows can be written back as metadata keys. GetTableMetadata
 * must succeed before the other members have data: it picks the active table, records its path,
 * projection and directory, builds the DataTable through LoadTableMetadata and marks it unchanged.
 * Callers edit that same DataTable instance. IsDirty compares it with that baseline, and
 * SaveTableMetadata turns every non-deleted row back into keys and writes them unless the table
 * reports itself read-only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Galrono;
using TableValidator.General;

using Conversions = TableValidator.General.Conversions;
using TableValidator.Properties;
using MIConnection = Galrono.MIConnection;

namespace TableValidator.Data
{
    /// <summary>
    /// One instance holds one MIConnection for its whole life, and at most one loaded table at a
    /// time; loading another table replaces the shared DataTable and the path, projection and
    /// directory fields.
    /// </summary>
    public class SetupTableFields : ISetupTableFields, IDisposable
    {
        /// <summary>
        /// Created in the constructor and used by every query in this class; Dispose only clears
        /// the reference and calls nothing on it.
        /// </summary>
        private MIConnection _mapInfo;
        private string _projection;
        private string _workingDirectory;
        /// <summary>
        /// Reassigned on every load attempt with a new name, even when the lookup finds no path,
        /// and null until the first such attempt.
        /// </summary>
        private string _tabFilePath;
        /// <summary>
        /// The instance returned by GetTableMetadata; callers edit it in place, and
        /// SaveTableMetadata, IsDirty and AcceptChanges all read this same object.
        /// </summary>
        private DataTable _tableMetadata;
        /// <summary>
        /// Controls reloading: GetTableMetadata reloads only when it is given a non-empty name that
        /// differs from this value.
        /// </summary>
        private string _activeTableName;

        public SetupTableFields()
        {
            // The table path and the metadata table are left null here, so TabFilePath returns
            // null and SaveTableMetadata has no rows to read until a GetTableMetadata call
            // succeeds.
            this._mapInfo = new MIConnection(true, true);
            this._projection = string.Empty;
            this._workingDirectory = string.Empty;
            this._activeTableName = string.Empty;
        }

        /// <summary>
        /// Returns null rather than an empty list when the connection reports no tables, so callers
        /// must check for null before enumerating.
        /// </summary>
        public IList<string> GetOpenVectorTables()
        {
            IList<string> tables = null;
            var openTables = this._mapInfo.GetTableArray(true, true, false, false, false);
            if (openTables != null && openTables.Length > 0)
            {
                tables = new List<string>(openTables);
            }
            return tables;
        }

        public string Projection
        {
            get { return this._projection; }
        }

        public string WorkingDirectory
        {
            get { return this._workingDirectory; }
        }

        public string TabFilePath
        {
            get { return this._tabFilePath; }
        }

        public string ActiveTableName
        {
            get { return this._activeTableName; }
            // Setting this to a name makes a later GetTableMetadata call with that same name skip
            // the reload and return the DataTable already held.
            set { this._activeTableName = value; }
        }

        /// <summary>
        /// Reloads only on a change of name. For example, after "Roads" has loaded, a second call
        /// with "Roads" returns the same DataTable object without querying again, while a call with
        /// null or "" changes nothing and returns the current table.
        /// </summary>
        public DataTable GetTableMetadata(string newActiveTableName)
        {
            if (this._tableMetadata != null)
            {
                // The held table is disposed before the name check, so this happens even on calls
                // that do not go on to reload.
                this._tableMetadata.Dispose();
            }

            // string.Compare is case-sensitive here, so asking for "roads" while "Roads" is active
            // counts as a different table and triggers a lookup.
            if (!string.IsNullOrEmpty(newActiveTableName) && string.Compare(this._activeTableName, newActiveTableName) != 0)
            {
                // The path field is overwritten before the check, so a name with no path keeps the
                // previous table active but leaves TabFilePath empty or null.
                this._tabFilePath = this._mapInfo.GetTablePath(newActiveTableName);
                if (!string.IsNullOrEmpty(this._tabFilePath))
                {
                    this._activeTableName = newActiveTableName;
                    // The projection text comes back through the out parameter straight into the
                    // field, replacing the previous table's value.
                    this._mapInfo.GetTableCoordSys(newActiveTableName, out this._projection);

                    if (string.IsNullOrEmpty(this._projection))
                    {
                        // A table with no coordinate system gets the NotMappable resource text, so
                        // Projection holds text whenever a load succeeds.
                        this._projection = Resources.NotMappable;
                    }

                    // The working directory is the folder of the .tab path, for example a path
                    // ending in \data\Roads.tab gives the \data folder.
                    this._workingDirectory = Path.GetDirectoryName(this._tabFilePath);
                    // Rows built by NewRow and Rows.Add start in the Added state; without the
                    // AcceptChanges call on the next line, IsDirty would report true straight
                    // after loading.
                    this._tableMetadata = this.LoadTableMetadata(newActiveTableName);
                    this.AcceptChanges();
                }
            }

            // Returns null until the first successful load, and otherwise whichever table was
            // loaded last.
            return this._tableMetadata;
        }

        /// <summary>
        /// Builds the schema first, then adds one row per field. Structural values come from the
        /// connection, and rule columns are filled only from metadata keys whose values parse; any
        /// rule that is missing or fails to parse leaves its column DBNull, apart from the Visible
        /// and Nullable columns. Returns null for an empty name.
        /// </summary>
        private DataTable LoadTableMetadata(string tableName)
        {
            DataTable table = null;
            if (!string.IsNullOrEmpty(tableName))
            {
                table = this.CreateBlankTableMetadata(tableName);

                // The raw metadata Hashtable for the whole table is read once, and
                // TryParseMetadata keeps only the keys under the rule root node.
                var tableMetadata = this._mapInfo.GetTableMetadata(tableName);
                Dictionary<string, object> tabFileMetadata;
                var hasMetadataValidationRules = this.TryParseMetadata(tableMetadata, out tabFileMetadata);

                // Get the fields from the table
                string[] fieldNames = this._mapInfo.GetTableFieldArray(tableName);

                // For each field, check for metadata rules and serialize to the data table.
                if (fieldNames != null)
                {
                    // Field order follows the array from the connection; a null array yields a
                    // table with the full schema but no rows.
                    foreach (string fieldName in fieldNames)
                    {
                        DataRow dr = table.NewRow();

                        // Assign field name and data type for the current field.
                        dr[Settings.Default.FieldColumnName] = fieldName;

                        // The enum is kept for the type-specific branches below, while its text
                        // form is stored for SaveTableMetadata to parse back.
                        ColumnType columnType = this._mapInfo.GetTableFieldType(tableName, fieldName);
                        dr[Settings.Default.FieldColumnDataType] = columnType.ToString();

                        // Assign field width for the current field.
                        dr[Settings.Default.FieldColumnWidth] = this._mapInfo.GetTableFieldWidth(tableName, fieldName);

                        // Assign field type for the current field.
                        dr[Settings.Default.FieldColumnType] = this._mapInfo.GetTableFieldTypeString(tableName, fieldName);

                        // Assign field decimal place for the current field.
                        dr[Settings.Default.FieldColumnDecimalPlaces] = this._mapInfo.GetTableFieldDecimals(tableName, fieldName);

                        // If field has at least a metadata validation rule, continue processing.
                        var exclusive = false;
                        // exclusive collects the outcome of the Exclusive or DefaultValue checks,
                        // and nullable records whether a Nullable rule parsed; both feed the
                        // fallback after the rule loop.
                        var nullable = false;
                        if (hasMetadataValidationRules)
                        {
                            // The query reads fieldKeyPath when it runs, after the backslash is
                            // appended, so it catches no keys of fields whose names start with
                            // this one. The exact KeyComparer checks against the slash-terminated
                            // path decide which rule applies.
                            var fieldKeyPath = Settings.Default.MetadataRuleRootNode + dr[Settings.Default.FieldColumnName];
                            var fieldRules = from o in tabFileMetadata
                                             where o.Key.StartsWith(fieldKeyPath, StringComparison.CurrentCultureIgnoreCase)
                                             select o;

                            fieldKeyPath += @"\";
                            try
                            {
                                // Rule keys come from a Hashtable, so their order is arbitrary.
                                // The Exclusive and DefaultValue branches therefore look up their
                                // sibling Lookuptable rule themselves instead of depending on an
                                // earlier branch having run.
                                foreach (var rule in fieldRules)
                                {
                                    // Each key is matched against the full slash-terminated path
                                    // of one rule name; a key that matches no branch is ignored.
                                    if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleFunction))
                                    {
                                        // Funtion
                                        dr[Settings.Default.MetadataRuleFunction] = Convert.ToString(rule.Value);
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMapStyle))
                                    {
                                        // MapStyle
                                        bool mapstyles;
                                        // A value that is not "true" or "false" in any letter case
                                        // leaves the MapStyle column DBNull.
                                        if (bool.TryParse(Convert.ToString(rule.Value), out mapstyles))
                                        {
                                            dr[Settings.Default.MetadataRuleMapStyle] = mapstyles;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleLookuptable))
                                    {
                                        // Lookuptable
                                        if (PicklistHelper.PicklistExists(Convert.ToString(rule.Value)))
                                        {
                                            // The lookup table name is stored only if the picklist
                                            // exists, so a rule naming a missing picklist leaves
                                            // the column DBNull.
                                            dr[Settings.Default.MetadataRuleLookuptable] = Convert.ToString(rule.Value);
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleExclusive))
                                    {
                                        // Exclusive
                                        exclusive = false;
                                        // FirstOrDefault returns a default pair with a null key
                                        // when no Lookuptable rule exists, which is what the
                                        // Equals check on the next statement detects.
                                        var lookupTableRuleItem =
                                            (from o in fieldRules where o.Key.EndsWith(Settings.Default.MetadataRuleLookuptable) select o).FirstOrDefault();

                                        if (!lookupTableRuleItem.Equals(default(KeyValuePair<string, object>)))
                                        {
                                            // Without a Lookuptable rule, exclusive stays false
                                            // and false is written, whatever the Exclusive rule's
                                            // own value was.
                                            exclusive = ColumnTypeHelper.IsValidExclusive(Convert.ToString(rule.Value), Convert.ToString(lookupTableRuleItem.Value));
                                        }
                                        dr[Settings.Default.MetadataRuleExclusive] = exclusive;
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleNullable))
                                    {
                                        // Nullable
                                        bool isnullable;
                                        if (bool.TryParse(Convert.ToString(rule.Value), out isnullable))
                                        {
                                            // The flag means a parseable Nullable rule was found,
                                            // not that the field is nullable; a value of "false"
                                            // also sets it.
                                            nullable = true;
                                        }
                                        // When parsing fails, isnullable is false and is written
                                        // here, but nullable stays false, so the fallback below
                                        // overwrites the column.
                                        dr[Settings.Default.MetadataRuleNullable] = isnullable;
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleIncrement))
                                    {
                                        // Increment
                                        double doubleValue;
                                        // Increment is parsed through Conversions.TryParseDouble
                                        // for every field type; narrowing to the field's type
                                        // happens only when saving.
                                        if (Conversions.TryParseDouble(Convert.ToString(rule.Value), out doubleValue))
                                        {
                                            dr[Settings.Default.MetadataRuleIncrement] = doubleValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleDefaultValue))
                                    {
                                        // DefaultValue
                                        if (columnType == ColumnType.Char)
                                        {
                                            // This local is not changed before its text, "False",
                                            // is passed as the second argument to
                                            // IsValidDefaultValue below.
                                            bool isValidDefaultValue = false;
                                            string lookuptable = string.Empty;

                                            // Lookup table
                                            var lookupTableRuleItem =
                                               (from o in fieldRules where o.Key.EndsWith(Settings.Default.MetadataRuleLookuptable) select o)
                                                   .FirstOrDefault();

                                            // The lookup table name is used only if
                                            // IsValidLookupTable accepts it; otherwise lookuptable
                                            // stays empty and the exclusive check below is
                                            // skipped.
                                            if (!lookupTableRuleItem.Equals(default(KeyValuePair<string, object>)) && ColumnTypeHelper.IsValidLookupTable(Convert.ToString(lookupTableRuleItem.Value)))
                                            {
                                                lookuptable = Convert.ToString(lookupTableRuleItem.Value);
                                            }

                                            // Mutually Exclusive
                                            var exclusiveValueRuleItem =
                                                (from o in fieldRules where o.Key.EndsWith(Settings.Default.MetadataRuleExclusive) select o)
                                                    .FirstOrDefault();

                                            // This branch also sets exclusive, so a DefaultValue
                                            // rule can change the Nullable fallback for a Char
                                            // field even when the Exclusive branch gave another
                                            // result.
                                            if (!exclusiveValueRuleItem.Equals(default(KeyValuePair<string, object>)) && !string.IsNullOrEmpty(lookuptable))
                                            {
                                                exclusive = ColumnTypeHelper.IsValidExclusive(Convert.ToString(exclusiveValueRuleItem.Value), lookuptable);
                                            }

                                            // Default Value
                                            var defaultValue = Convert.ToString(rule.Value);
                                            // The default value is stored only if
                                            // IsValidDefaultValue accepts it against the lookup
                                            // table, so an invalid default leaves the column
                                            // DBNull.
                                            if (ColumnTypeHelper.IsValidDefaultValue(lookuptable, isValidDefaultValue.ToString(), defaultValue))
                                            {
                                                dr[Settings.Default.MetadataRuleDefaultValue] = defaultValue;
                                            }
                                        }
                                        else
                                        {
                                            // For non-Char types, CreateDefaultValue converts the
                                            // rule value and writes it into the row's DefaultValue
                                            // column itself.
                                            ColumnTypeHelper.CreateDefaultValue(columnType, rule.Value, dr, Settings.Default.MetadataRuleDefaultValue);
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMinNumericValue))
                                    {
                                        // MinNumericValue
                                        double numericValue;
                                        // Min and max numeric bounds are stored as doubles for
                                        // every field type; the save path narrows them by column
                                        // type.
                                        if (Conversions.TryParseDouble(Convert.ToString(rule.Value), out numericValue))
                                        {
                                            dr[Settings.Default.MetadataRuleMinNumericValue] = numericValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMaxNumericValue))
                                    {
                                        // MaxNumericValue
                                        double numericValue;
                                        if (Conversions.TryParseDouble(Convert.ToString(rule.Value), out numericValue))
                                        {
                                            dr[Settings.Default.MetadataRuleMaxNumericValue] = numericValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMinDateValue))
                                    {
                                        // MinDateValue
                                        DateTime dateTimeValue;
                                        // The Date, DateTime and Time bounds all go through the
                                        // same TryParseDate and are stored as DateTime values in
                                        // DateTime columns.
                                        if (Conversions.TryParseDate(Convert.ToString(rule.Value), out dateTimeValue))
                                        {
                                            dr[Settings.Default.MetadataRuleMinDateValue] = dateTimeValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMaxDateValue))
                                    {
                                        // MaxDateValue
                                        DateTime dateTimeValue;
                                        if (Conversions.TryParseDate(Convert.ToString(rule.Value), out dateTimeValue))
                                        {
                                            dr[Settings.Default.MetadataRuleMaxDateValue] = dateTimeValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMinDateTimeValue))
                                    {
                                        // MinDateTimeValue
                                        DateTime dateTimeValue;
                                        if (Conversions.TryParseDate(Convert.ToString(rule.Value), out dateTimeValue))
                                        {
                                            dr[Settings.Default.MetadataRuleMinDateTimeValue] = dateTimeValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMaxDateTimeValue))
                                    {
                                        // MaxDateTimeValue
                                        DateTime dateTimeValue;
                                        if (Conversions.TryParseDate(Convert.ToString(rule.Value), out dateTimeValue))
                                        {
                                            dr[Settings.Default.MetadataRuleMaxDateTimeValue] = dateTimeValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMinTimeValue))
                                    {
                                        // MinTimeValue
                                        DateTime timeValue;
                                        if (Conversions.TryParseDate(Convert.ToString(rule.Value), out timeValue))
                                        {
                                            dr[Settings.Default.MetadataRuleMinTimeValue] = timeValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleMaxTimeValue))
                                    {
                                        // MaxTimeValue
                                        DateTime timeValue;
                                        if (Conversions.TryParseDate(Convert.ToString(rule.Value), out timeValue))
                                        {
                                            dr[Settings.Default.MetadataRuleMaxTimeValue] = timeValue;
                                        }
                                    }
                                    else if (ColumnTypeHelper.KeyComparer(rule.Key, fieldKeyPath + Settings.Default.MetadataRuleVisible))
                                    {
                                        // Visible
                                        bool visible;
                                        // An unparseable Visible value leaves the column default
                                        // of true from CreateBlankTableMetadata in place.
                                        if (bool.TryParse(Convert.ToString(rule.Value), out visible))
                                        {
                                            dr[Settings.Default.MetadataRuleVisible] = visible;
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // The exception is rethrown unchanged, so a failure in any helper
                                // aborts the whole load and no table is returned.
                                throw;
                            }
                        }

                        // Fallback when no Nullable rule parsed. Trace: an exclusive field becomes
                        // false; otherwise the value comes from GetFieldTypeNullable for the
                        // column type, so two fields of the same type without rules get the same
                        // value.
                        if (!nullable)
                        {
                            bool isFieldNullable = false;
                            if (exclusive)
                            {
                                isFieldNullable = false;
                            }
                            else
                            {
                                isFieldNullable = ColumnTypeHelper.GetFieldTypeNullable(columnType);
                            }
                            dr[Settings.Default.MetadataRuleNullable] = isFieldNullable;
                        }

                        // The row joins the table in the Added state; GetTableMetadata accepts
                        // changes after the whole load.
                        table.Rows.Add(dr);
                    }
                }
            }

            // Null when the name was empty; otherwise a table with one row for each field the
            // connection reported.
            return table;
        }

        /// <summary>
        /// Copies every Hashtable entry whose key, as text, starts with the rule root node into a
        /// new Dictionary, and returns true only if at least one was copied. The out dictionary is
        /// created even when nothing matches, so callers never receive null.
        /// </summary>
        private bool TryParseMetadata(Hashtable tabFileMetadata, out Dictionary<string, object> metadataTableValidation)
        {
            var _validationRuleFound = false;
            metadataTableValidation = new Dictionary<string, object>();

            // A null or empty Hashtable skips the copy, leaving an empty dictionary and a false
            // result.
            if (tabFileMetadata != null && tabFileMetadata.Keys.Count > 0)
            {
                // This StartsWith uses the default case-sensitive comparison, unlike the
                // case-insensitive field filter in LoadTableMetadata, so a key must match the root
                // node's exact case to be kept.
                var tabFileMetadataTableValidation = from de in tabFileMetadata.Cast<DictionaryEntry>()
                                                     where Convert.ToString(de.Key).StartsWith(Settings.Default.MetadataRuleRootNode)
                                                     select de;

                foreach (var de in tabFileMetadataTableValidation)
                {
                    var key = Convert.ToString(de.Key);
                    _validationRuleFound = true;
                    // Hashtable keys are distinct, so Add does not meet a duplicate unless two
                    // different keys produce the same text.
                    metadataTableValidation.Add(key, de.Value);
                }
            }

            return _validationRuleFound;
        }

        /// <summary>
        /// Creates a blank table metadata.
        /// </summary>
        /// <param name="name">Name for the Data Table</param>
        /// <returns>A blank, schema-only Data Table</returns>
        private DataTable CreateBlankTableMetadata(string name)
        {
            DataTable blankTable = new DataTable(name);
            blankTable.Columns.Add(Settings.Default.FieldColumnName, typeof(String));
            blankTable.Columns.Add(Settings.Default.FieldColumnDataType, typeof(String));
            blankTable.Columns.Add(Settings.Default.FieldColumnType, typeof(String));
            // Width and decimal places are stored as text even though they come from numeric
            // queries, so callers must convert them back to use them as numbers.
            blankTable.Columns.Add(Settings.Default.FieldColumnWidth, typeof(String));
            blankTable.Columns.Add(Settings.Default.FieldColumnDecimalPlaces, typeof(String));

            blankTable.Columns.Add(Settings.Default.MetadataRuleFunction, typeof(String));

            blankTable.Columns.Add(Settings.Default.MetadataRuleVisible, typeof(Boolean));
            // Rows get Visible true unless a rule says otherwise, which is why SaveTableMetadata
            // writes a Visible key only for false.
            blankTable.Columns[Settings.Default.MetadataRuleVisible].DefaultValue = true;
            // Category data type field metadata validation rules
            blankTable.Columns.Add(Settings.Default.MetadataRuleLookuptable, typeof(String));
            // Exclusive and Nullable are Boolean columns; SaveTableMetadata reads them back as
            // text through Convert.ToString before parsing.
            blankTable.Columns.Add(Settings.Default.MetadataRuleExclusive, typeof(Boolean));

            blankTable.Columns.Add(Settings.Default.MetadataRuleNullable, typeof(Boolean));
            blankTable.Columns.Add(Settings.Default.MetadataRuleDefaultValue, typeof(String));
            blankTable.Columns.Add(Settings.Default.MetadataRuleMapStyle, typeof(Boolean));

            // Number data type field meta data validation rules.
            blankTable.Columns.Add(Settings.Default.MetadataRuleIncrement, typeof(Double));
            blankTable.Columns.Add(Settings.Default.MetadataRuleMinNumericValue, typeof(Double));
            blankTable.Columns.Add(Settings.Default.MetadataRuleMaxNumericValue, typeof(Double));

            blankTable.Columns.Add(Settings.Default.MetadataRuleMinDateValue, typeof(DateTime));
            blankTable.Columns.Add(Settings.Default.MetadataRuleMaxDateValue, typeof(DateTime));
            blankTable.Columns.Add(Settings.Default.MetadataRuleMinDateTimeValue, typeof(DateTime));
            blankTable.Columns.Add(Settings.Default.MetadataRuleMaxDateTimeValue, typeof(DateTime));
            blankTable.Columns.Add(Settings.Default.MetadataRuleMinTimeValue, typeof(DateTime));
            blankTable.Columns.Add(Settings.Default.MetadataRuleMaxTimeValue, typeof(DateTime));
            return blankTable;
        }

        /// <summary>
        /// Rebuilds the full key set from the rows: each rule is written only if the row holds a
        /// value, the value suits the field type, and in several cases only if it differs from what
        /// a reload would produce. Requires a prior successful GetTableMetadata. Returns true only
        /// if the write took place and SetTableMetadata reported success.
        /// </summary>
        public bool SaveTableMetadata()
        {
            bool saved = false;
            // Unchanged rows are included on purpose, so the key set covers every field and not
            // only the edited ones; GetChanges returns null when the table has no rows in these
            // states.
            var updatedTableMetadata = this._tableMetadata.GetChanges(DataRowState.Unchanged | DataRowState.Added | DataRowState.Modified);

            Hashtable fieldsMetadata = new Hashtable();

            // When there are no rows, the hashtable stays empty and the read-only check and write
            // below still run with it.
            if (this._tableMetadata != null && updatedTableMetadata != null)
            {
                foreach (DataRow row in updatedTableMetadata.Rows)
                {
                    try
                    {
                        // Parses back the text written by LoadTableMetadata from the ColumnType
                        // enum, so that column must not be edited to other text.
                        var columnType = ColumnTypeHelper.ParseColumnTypeValueToEnum(Convert.ToString(row[Settings.Default.FieldColumnDataType]));
                        // Every key for a field starts with root node, field name and a backslash,
                        // the same path form LoadTableMetadata matches on.
                        var fieldRoot = Settings.Default.MetadataRuleRootNode + Convert.ToString(row[Settings.Default.FieldColumnName]) + @"\";
                        #region Process metadata rules and add them to the hashtable

                        // Category metadata rules
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleLookuptable]) && columnType == ColumnType.Char)
                        {
                            if (PicklistHelper.PicklistExists(Convert.ToString(row[Settings.Default.MetadataRuleLookuptable])))
                            {
                                // Hashtable.Add throws if two rows share a field name, and the
                                // rethrow below then stops the save before anything is written.
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleLookuptable,
                                    Convert.ToString(row[Settings.Default.MetadataRuleLookuptable], MIConnection.US_CULTURE));
                            }
                        }

                        var isFieldExclusive = false;
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleExclusive]))
                        {
                            // A DBNull lookup table becomes an empty string through
                            // Convert.ToString, so the exclusive check sees no lookup table.
                            isFieldExclusive = ColumnTypeHelper.IsValidExclusive(Convert.ToString(row[Settings.Default.MetadataRuleExclusive]), Convert.ToString(row[Settings.Default.MetadataRuleLookuptable]));
                            if (isFieldExclusive)
                            {
                                // Only a valid true is written; a false or invalid Exclusive value
                                // writes no key.
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleExclusive, Convert.ToString(true, MIConnection.US_CULTURE));
                            }
                        }

                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMapStyle]))
                        {
                            bool mapStyle;
                            if (bool.TryParse(Convert.ToString(row[Settings.Default.MetadataRuleMapStyle]), out mapStyle))
                            {
                                if (mapStyle)
                                {
                                    // Only true is written, so a field with MapStyle false or
                                    // DBNull ends up with no MapStyle key.
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMapStyle, Convert.ToString(true, MIConnection.US_CULTURE));
                                }
                            }
                        }

                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleNullable]))
                        {
                            bool nullable;
                            if (bool.TryParse(Convert.ToString(row[Settings.Default.MetadataRuleNullable]), out nullable))
                            {
                                // Trace: nullable false on a non-exclusive field whose type is
                                // nullable writes "False", and nullable true on an exclusive field
                                // writes "True". Nullable true on a non-exclusive field writes
                                // nothing, so the next load recomputes the value from the field
                                // type.
                                var isValidRuleValue = (nullable && isFieldExclusive != false) || (!nullable && !isFieldExclusive && ColumnTypeHelper.GetFieldTypeNullable(columnType));
                                if (isValidRuleValue)
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleNullable, Convert.ToString(nullable, MIConnection.US_CULTURE));
                                }
                            }
                        }

                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleIncrement]))
                        {
                            if (columnType == ColumnType.Integer)
                            {
                                // Integer increments are truncated, then parsed as int: 7.9
                                // becomes 7, while 3000000000 fails the int parse and writes no
                                // key.
                                var floatValue = Math.Truncate(Convert.ToDouble(row[Settings.Default.MetadataRuleIncrement]));
                                int incrementValue;
                                if (int.TryParse(Convert.ToString(floatValue), out incrementValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleIncrement, incrementValue.ToString(MIConnection.US_CULTURE));
                                }
                            }
                            else if (columnType == ColumnType.SmallInt)
                            {
                                var doubleValue = Math.Truncate(Convert.ToDouble(row[Settings.Default.MetadataRuleIncrement]));
                                short incrementValue;
                                // SmallInt increments are narrowed to short. For example, 40000 fails
                                // to parse and no key is written, while 12.7 is stored as 12.
                                if (short.TryParse(Convert.ToString(doubleValue), out incrementValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleIncrement, incrementValue.ToString(MIConnection.US_CULTURE));
                                }
                                
                            }
                            else if (columnType == ColumnType.Float)
                            {
                                // "R" with the US culture writes a round-trip form that always
                                // uses a dot as decimal separator, for example 0.1 stays "0.1".
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleIncrement, ((double)row[Settings.Default.MetadataRuleIncrement]).ToString("R", MIConnection.US_CULTURE));
                            }
                            else if (columnType == ColumnType.Decimal)
                            {
                                decimal decimalValue;
                                // The Double column is turned into current-culture text and parsed
                                // as decimal; when that parse fails, no key is written.
                                if (decimal.TryParse(Convert.ToString(row[Settings.Default.MetadataRuleIncrement]), out decimalValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleIncrement, decimalValue.ToString(MIConnection.US_CULTURE));
                                }
                            }
                            else if (columnType == ColumnType.Char)
                            {
                                var floatValue = Math.Truncate(Convert.ToDouble(row[Settings.Default.MetadataRuleIncrement]));
                                int incrementValue;
                                // Char fields take the same truncate-then-int path as Integer
                                // fields.
                                if (int.TryParse(Convert.ToString(floatValue), out incrementValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleIncrement, incrementValue.ToString(MIConnection.US_CULTURE));
                                }
                                
                            }
                        }

                        // Default value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleDefaultValue]))
                        {
                            // Empty text is treated like DBNull and writes no key.
                            var defaultValue = Convert.ToString(row[Settings.Default.MetadataRuleDefaultValue]);
                            if (!string.IsNullOrEmpty(defaultValue))
                            {
                                if (columnType == ColumnType.Integer)
                                {
                                    int intValue;
                                    // Integer defaults must parse as int exactly, so "2.5" is
                                    // dropped rather than truncated, unlike the increment path
                                    // above.
                                    if (int.TryParse(defaultValue, out intValue))
                                    {
                                        fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleDefaultValue, intValue.ToString(MIConnection.US_CULTURE));
                                    }
                                }
                                else if (columnType == ColumnType.Decimal)
                                {
                                    decimal decimalValue;
                                    if (decimal.TryParse(defaultValue, out decimalValue))
                                    {
                                        fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleDefaultValue, decimalValue.ToString(MIConnection.US_CULTURE));
                                    }
                                }
                                else if (columnType == ColumnType.SmallInt)
                                {
                                    // SmallInt defaults must parse as a short, so text such as "1.5"
                                    // or "40000" is dropped.
                                    short shortValue;
                                    if (short.TryParse(defaultValue, out shortValue))
                                    {
                                        fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleDefaultValue, shortValue.ToString(MIConnection.US_CULTURE));
                                    }
                                }
                                else if (columnType == ColumnType.Float)
                                {
                                    double doubleValue;
                                    if (double.TryParse(defaultValue, out doubleValue))
                                    {
                                        fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleDefaultValue, doubleValue.ToString("R", MIConnection.US_CULTURE));
                                    }
                                }
                                else if (columnType == ColumnType.Date || columnType == ColumnType.DateTime || columnType == ColumnType.Time)
                                {
                                    string dateValue;
                                    // The raw cell value is handed over, and the formatter decides
                                    // from the field type whether and how to write it.
                                    if (Conversions.TryFormatDateTimePersistanceValue(columnType, row[Settings.Default.MetadataRuleDefaultValue], out dateValue))
                                    {
                                        fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleDefaultValue, dateValue);
                                    }
                                }
                                else if (columnType == ColumnType.Logical)
                                {
                                    bool boolValue;
                                    if (bool.TryParse(defaultValue, out boolValue))
                                    {
                                        fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleDefaultValue, Convert.ToString(boolValue, MIConnection.US_CULTURE));
                                    }
                                }
                                else if (columnType == ColumnType.Char)
                                {
                                    // DBNull lookup table or exclusive cells reach
                                    // IsValidDefaultValue as empty strings via Convert.ToString.
                                    var valueValid = ColumnTypeHelper.IsValidDefaultValue(Convert.ToString(row[Settings.Default.MetadataRuleLookuptable]),
                                        Convert.ToString(row[Settings.Default.MetadataRuleExclusive]), defaultValue);

                                    if (valueValid)
                                    {
                                        fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleDefaultValue, Convert.ToString(defaultValue, MIConnection.US_CULTURE));
                                    }
                                }
                            }
                        }

                        // Min numeric value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMinNumericValue]))
                        {
                            // Only the four numeric types have a branch, so a min bound on a Char,
                            // Date or Logical field writes no key; the max bound below behaves the
                            // same.
                            if (columnType == ColumnType.Integer)
                            {
                                var floatValue = Math.Truncate(Convert.ToDouble(row[Settings.Default.MetadataRuleMinNumericValue]));
                                int incrementValue;
                                if (int.TryParse(Convert.ToString(floatValue), out incrementValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMinNumericValue, incrementValue.ToString(MIConnection.US_CULTURE));
                                }
                            }
                            else if (columnType == ColumnType.SmallInt)
                            {
                                var doubleValue = Math.Truncate(Convert.ToDouble(row[Settings.Default.MetadataRuleMinNumericValue]));
                                short incrementValue;
                                if (short.TryParse(Convert.ToString(doubleValue), out incrementValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMinNumericValue, incrementValue.ToString(MIConnection.US_CULTURE));
                                }
                            }
                            else if (columnType == ColumnType.Float)
                            {
                                // Float bounds skip parsing and write the stored double directly
                                // in round-trip form.
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMinNumericValue, ((double)row[Settings.Default.MetadataRuleMinNumericValue]).ToString("R", MIConnection.US_CULTURE));
                            }
                            else if (columnType == ColumnType.Decimal)
                            {
                                decimal decimalValue;
                                if (decimal.TryParse(Convert.ToString(row[Settings.Default.MetadataRuleMinNumericValue]), out decimalValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMinNumericValue, decimalValue.ToString(MIConnection.US_CULTURE));
                                }
                            }
                        }

                        // Max numeric value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMaxNumericValue]))
                        {
                            if (columnType == ColumnType.Integer)
                            {
                                var floatValue = Math.Truncate(Convert.ToDouble(row[Settings.Default.MetadataRuleMaxNumericValue]));
                                int incrementValue;
                                if (int.TryParse(Convert.ToString(floatValue), out incrementValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMaxNumericValue, incrementValue.ToString(MIConnection.US_CULTURE));
                                }
                            }
                            else if (columnType == ColumnType.SmallInt)
                            {
                                var doubleValue = Math.Truncate(Convert.ToDouble(row[Settings.Default.MetadataRuleMaxNumericValue]));
                                short incrementValue;
                                if (short.TryParse(Convert.ToString(doubleValue), out incrementValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMaxNumericValue, incrementValue.ToString(MIConnection.US_CULTURE));
                                }
                            }
                            else if (columnType == ColumnType.Float)
                            {
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMaxNumericValue, ((double)row[Settings.Default.MetadataRuleMaxNumericValue]).ToString("R", MIConnection.US_CULTURE));
                            }
                            else if (columnType == ColumnType.Decimal)
                            {
                                decimal decimalValue;
                                if (decimal.TryParse(Convert.ToString(row[Settings.Default.MetadataRuleMaxNumericValue]), out decimalValue))
                                {
                                    fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMaxNumericValue, decimalValue.ToString(MIConnection.US_CULTURE));
                                }
                            }
                        }

                        // Min date value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMinDateValue]))
                        {
                            string dateValue;
                            // All six date and time bounds use the same formatter with the field's
                            // column type, which decides whether the value is written.
                            if (Conversions.TryFormatDateTimePersistanceValue(columnType, row[Settings.Default.MetadataRuleMinDateValue], out dateValue))
                            {
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMinDateValue, dateValue);
                            }
                        }

                        // Max date value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMaxDateValue]))
                        {
                            string dateValue;
                            if (Conversions.TryFormatDateTimePersistanceValue(columnType, row[Settings.Default.MetadataRuleMaxDateValue], out dateValue))
                            {
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMaxDateValue, dateValue);
                            }
                        }

                        // Min datetime value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMinDateTimeValue]))
                        {
                            string dateValue;
                            if (Conversions.TryFormatDateTimePersistanceValue(columnType, row[Settings.Default.MetadataRuleMinDateTimeValue], out dateValue))
                            {
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMinDateTimeValue, dateValue);
                            }
                        }

                        // Max datetime value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMaxDateTimeValue]))
                        {
                            string dateValue;
                            if (Conversions.TryFormatDateTimePersistanceValue(columnType, row[Settings.Default.MetadataRuleMaxDateTimeValue], out dateValue))
                            {
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMaxDateTimeValue, dateValue);
                            }
                        }

                        // Min time value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMinTimeValue]))
                        {
                            string dateValue;
                            if (Conversions.TryFormatDateTimePersistanceValue(columnType, row[Settings.Default.MetadataRuleMinTimeValue], out dateValue))
                            {
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMinTimeValue, dateValue);
                            }
                        }

                        // Max time value
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleMaxTimeValue]))
                        {
                            string dateValue;
                            if (Conversions.TryFormatDateTimePersistanceValue(columnType, row[Settings.Default.MetadataRuleMaxTimeValue], out dateValue))
                            {
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleMaxTimeValue, dateValue);
                            }
                        }

                        // Function
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleFunction]))
                        {
                            // Function text is written as stored, including an empty string, with
                            // no check against the field type.
                            fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleFunction, Convert.ToString(row[Settings.Default.MetadataRuleFunction], MIConnection.US_CULTURE));
                        }

                        // Visible
                        if (!DBNull.Value.Equals(row[Settings.Default.MetadataRuleVisible]))
                        {
                            bool visible;
                            // True matches the column default, so only an explicit false is
                            // persisted.
                            if (bool.TryParse(Convert.ToString(row[Settings.Default.MetadataRuleVisible]), out visible) && visible == false)
                            {
                                fieldsMetadata.Add(fieldRoot + Settings.Default.MetadataRuleVisible, Convert.ToString(false, MIConnection.US_CULTURE));
                            }
                        }
                        #endregion
                    }
                    catch (Exception)
                    {
                        // The exception is rethrown unchanged, so one bad row stops the save
                        // before any keys reach the table.
                        throw;
                    }
                }
            }

            // The IsReadOnly key is read from the active table before writing.
            var isReadOnlyValue = this._mapInfo.GetTableMetadata(this.ActiveTableName, $@"\IsReadOnly");
            // The comparison is case-sensitive and exact, so only "FALSE" allows the write; any
            // other value, including null, leaves saved false.
            if (string.Compare(isReadOnlyValue, "FALSE", false) == 0)
            {
                // The whole key set for the table is passed with the rule root node in one call; a
                // table with no rows passes an empty hashtable.
                saved = this._mapInfo.SetTableMetadata(this.ActiveTableName, fieldsMetadata, Settings.Default.MetadataRuleRootNode, true);
            }

            // Changes are accepted whether or not the write happened, so IsDirty returns false
            // afterwards even when the table was read-only.
            this._tableMetadata.AcceptChanges();
            return saved;
        }

        /// <summary>
        /// Lists the field names from a fresh connection query rather than from the held DataTable,
        /// and returns an empty string when no table is active.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            if (!string.IsNullOrEmpty(this._activeTableName))
            {
                builder.AppendLine($"Table: [{this._activeTableName}]");
                var fieldNames = this._mapInfo.GetTableFieldArray(this._activeTableName);
                if (fieldNames != null && fieldNames.Length > 0)
                {
                    builder.Append($"Fields: [{string.Join(", ", fieldNames)}]");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Disposes the held DataTable and drops the connection reference without calling anything
        /// on the connection; neither field is rebuilt, so the instance is not meant for reuse.
        /// </summary>
        public void Dispose()
        {
            if (this._tableMetadata != null)
            {
                this._tableMetadata.Dispose();
            }

            if (this._mapInfo != null)
            {
                this._mapInfo = null;
            }
        }

        /// <summary>
        /// Sets the baseline IsDirty compares against; it does nothing before a table is loaded.
        /// </summary>
        public void AcceptChanges()
        {
            if (this._tableMetadata != null)
            {
                this._tableMetadata.AcceptChanges();
            }
        }

        /// <summary>
        /// Only added or modified rows count, so deleting a row does not make the table dirty;
        /// returns false when no table is loaded.
        /// </summary>
        public bool IsDirty()
        {
            bool dirty = false;
            if (this._tableMetadata != null)
            {
                dirty = this._tableMetadata.GetChanges(DataRowState.Added | DataRowState.Modified) != null;
            }
            return dirty;
        }
    }
}
