/*
 * Turns a table's raw metadata into per-column rule lists, then uses those rules to check entered
 * field values and to prefill field values for new rows. The constructor reads the table's columns
 * and metadata hashtable. Read keeps only keys of the form
 * \Discover\TableValidation\<column>\<rule>, types each value by the column's data type and stores
 * it in _metadataRules. PostProcessRules then adds an implied Nullable rule next to Exclusive
 * ones. The lookup methods and ApplyRules query that shared collection, and the
 * CreateDefaultValues methods walk _cols, choosing per column between ApplyIncrement, a repeated
 * previous value, ApplyDefault, ApplyFunction or ApplyNull.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Galrono;
using Galrono.Core.Enum;
using Galrono.Core.MIController;
using SingleRecordEntryDock.Models;

namespace SingleRecordEntryDock
{
    using ColumnType = Galrono.Core.MIController.ColumnType;
    /// <summary>
    /// Holds the parsed rules for one table and answers validation and default-value questions by
    /// column name; the rules are filled once, during construction.
    /// </summary>
    public class TableMetadata
    {
        /// <summary>
        /// Columns of the table given to the constructor; Read matches metadata keys against them
        /// and both default-value builders iterate them.
        /// </summary>
        MIColumnCollection _cols;
        /// <summary>
        /// Rule lists keyed by the column name as spelled in the metadata key. Read adds one rule
        /// per accepted metadata key, and PostProcessRules may append a Nullable rule; every query
        /// method below reads this field directly.
        /// </summary>
        MetadataRulesCollection _metadataRules;

        private MetadataRulesCollection MetadataRules
        {
            get
            {
                if (_metadataRules == null)
                {
                    _metadataRules = new MetadataRulesCollection();
                }

                return _metadataRules;
            }
            set { _metadataRules = value; }
        }

        public TableMetadata(MITable table)
        {
            // The collection must exist before Read, since Read and PostProcessRules add to this
            // field directly.
            _metadataRules = new MetadataRulesCollection();

            _cols = table.Columns;

            // GetAllMetadata supplies the hashtable of metadata keys and values; a null hashtable
            // or column collection skips parsing, but PostProcessRules still runs on the empty
            // collection.
            Read(table.GetAllMetadata(), _cols);
            IsStructureTable();
        }

        /// <summary>
        /// Returns whether the field's first Nullable rule holds true; a missing rule, or a value
        /// that bool.TryParse rejects, gives false.
        /// </summary>
        public bool GetOptionalValue(string fieldName)
        {
            // The rule name match is case-sensitive and culture-based, so only a rule stored as
            // exactly "Nullable" is found, including the one PostProcessRules adds.
            MetadataRule rule = _metadataRules[fieldName].Where(r => string.Compare(r.RuleName, "Nullable") == 0).FirstOrDefault();
            bool allowNull = false;

            if (rule != null)
            {
                // Nullable rules from Read already hold a bool, so Convert.ToString gives "True"
                // or "False", which bool.TryParse reads back.
                bool.TryParse(Convert.ToString(rule.Value), out allowNull);
            }

            return allowNull;
        }

        /// <summary>
        /// Reports a structure table when any stored rule value, under any rule name and on any
        /// field, reads as the text "DiscoverCode". For example, a Parameter rule with the value
        /// "DiscoverCode" on any one column makes this true.
        /// </summary>
        public bool IsStructureTable()
        {            
            bool isStructure = false;

            if (_metadataRules.Values != null)
            {
                // SelectMany flattens every field's list into one sequence, so a single match
                // anywhere decides the result.
                IEnumerable<MetadataRule> converted = _metadataRules.Values.SelectMany(x => x);
                isStructure = converted.Where(r => string.Compare(Convert.ToString(r.Value), "DiscoverCode") == 0).Any();
            }

            return isStructure;
        }

        /// <summary>
        /// Counts the field's rules while leaving out one for a Visible rule. For example, a field
        /// with Visible and Nullable rules gives 2 - 1 = 1 and returns true, while a field with
        /// only a Visible rule gives 0 and returns false.
        /// </summary>
        public bool FieldHasRulesDefined(string fieldName)
        {
            bool isHidden = FieldIsHidden(fieldName);
            return _metadataRules[fieldName].Count - (isHidden ? 1 : 0) > 0;
        }

        /// <summary>
        /// True whenever LookupRuleForKey finds a Visible rule for the field; the rule's own true
        /// or false value is not read here.
        /// </summary>
        public bool FieldIsHidden(string fieldName)
        {
            MetadataRule hiddenRule = _metadataRules.LookupRuleForKey("Visible", fieldName);
            return !(hiddenRule == null);
        }

        /// <summary>
        /// Returns the field's first Parameter rule, or null; both default-value builders treat its
        /// value as the text of a FunctionName member.
        /// </summary>
        public MetadataRule GetFunctionRule(string fieldName)
        {
            return _metadataRules[fieldName].Where(r => string.Compare(r.RuleName, "Parameter") == 0).FirstOrDefault();
        }

        /// <summary>
        /// Returns whichever of DefaultValue or Increment comes first in the field's list, so
        /// callers check RuleName to learn which kind they got.
        /// </summary>
        public MetadataRule GetDefaultRule(string fieldName)
        {
            return _metadataRules[fieldName].Where(r => string.Compare(r.RuleName, "DefaultValue") == 0 || string.Compare(r.RuleName, "Increment") == 0).FirstOrDefault();
        }

        /// <summary>
        /// Checks that the field has an entry before indexing, and returns null otherwise; Read
        /// stores LookupTable rules only for Character columns.
        /// </summary>
        public MetadataRule GetLookupTableRule(string fieldName)
        {
            if (_metadataRules.Keys.Contains(fieldName))
            {
                return _metadataRules[fieldName].Where(d => d.RuleName == "LookupTable").FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Same guard as GetLookupTableRule; the returned rule's value is the bool that Read
        /// parsed.
        /// </summary>
        public MetadataRule GetExclusiveRule(string fieldName)
        {
            if (_metadataRules.Keys.Contains(fieldName))
            {
                return _metadataRules[fieldName].Where(d => d.RuleName == "Exclusive").FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Key checker that does a case insensitive comparison
        /// </summary>
        /// <param name="keyOne"></param>
        /// <param name="keyTwo"></param>
        /// <returns></returns>
        private static bool KeyComparer(string keyOne, string keyTwo)
        {
            return string.Compare(keyOne, keyTwo, StringComparison.CurrentCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Parses the table metadata for rules applicable to the currently selected table and updates the MetadataRules list
        /// </summary>
        /// <param name="rawTableMetadata">The source hash table</param>
        /// <param name="fields">The current table's fields</param>
        private void Read(Hashtable rawTableMetadata, MIColumnCollection fields)
        {
            // check if null or empty
            if (rawTableMetadata != null && fields != null)
            {
                // Only keys beginning with the \Discover\TableValidation\ prefix are read; every
                // key is cast to string, so the hashtable must hold string keys only.
                foreach (DictionaryEntry keyValue in rawTableMetadata.Cast<DictionaryEntry>().Where(de => ((string)de.Key).StartsWith("\\Discover\\TableValidation\\")))
                {
                    string fieldKey = (string)keyValue.Key;

                    // if string collection is less than the standard \Discover\TableValidation\ length
                    if ("\\Discover\\TableValidation\\".Length.ToString().Length < fieldKey.Length)
                    {
                        // get string after TableValidation
                        string metaDataFull = fieldKey.Substring("\\Discover\\TableValidation\\".Length);
                        // Splitting the rest on backslashes and dropping empty pieces lets a
                        // trailing backslash pass. For example, Depth\MaxNumericValue and
                        // Depth\MaxNumericValue\ both give ["Depth", "MaxNumericValue"].
                        string[] rule = metaDataFull.Split('\\');

                        // get rule names
                        string[] matches = rule.Where(s => !String.IsNullOrEmpty(s)).ToArray();

                        // Exactly two pieces are required, the column and then the rule name; keys
                        // with more or fewer pieces are ignored.
                        if (matches != null && matches.Length == 2)
                        {
                            // The column must exist in the table, matched ignoring case; metadata
                            // for unknown columns is dropped.
                            if (fields.Any(field => string.Compare(field.ColumnName, matches[0], true) == 0))
                            {
                                // The column's data type decides, below, which rules are kept and
                                // how each value is parsed.
                                ColumnType columnType = fields[matches[0]].DataType;

                                // Rule names are recognised ignoring case, but each rule is stored
                                // under the spelling from the key, matches[1], while the getters
                                // above compare names case-sensitively.
                                bool isParameterRule = KeyComparer(matches[1], "Parameter");
                                bool isMapStyleRule = KeyComparer(matches[1], "MapStyle");
                                bool isLookupTableRule = KeyComparer(matches[1], "LookupTable");
                                bool isDefaultValueRule = KeyComparer(matches[1], "DefaultValue");
                                bool isNullableRule = KeyComparer(matches[1], "Nullable");
                                bool isExclusiveRule = KeyComparer(matches[1], "Exclusive");
                                bool isMinDateTimeValueRule = KeyComparer(matches[1], "MinDateTimeValue");
                                bool isMaxDateTimeValueRule = KeyComparer(matches[1], "MaxDateTimeValue");
                                bool isMinDateValueRule = KeyComparer(matches[1], "MinDateValue");
                                bool isMaxDateValueRule = KeyComparer(matches[1], "MaxDateValue");
                                bool isMinTimeValueRule = KeyComparer(matches[1], "MinTimeValue");
                                bool isMaxTimeValueRule = KeyComparer(matches[1], "MaxTimeValue");
                                bool isMaxNumericValueRule = KeyComparer(matches[1], "MaxNumericValue");
                                bool isMinNumericValueRule = KeyComparer(matches[1], "MinNumericValue");
                                bool isVisibleRule = KeyComparer(matches[1], "Visible");
                                bool isIncrementRule = KeyComparer(matches[1], "Increment");

                                // At most one branch runs per key. A value that fails to parse for
                                // its column type adds no rule and raises no error. Parameter
                                // values are stored unparsed.
                                if (isParameterRule)
                                {
                                    _metadataRules.Add(matches[0], new MetadataRule(matches[1], keyValue.Value));
                                }

                                else if (isMapStyleRule)
                                {
                                    bool b;
                                    // MapStyle is kept only when its value parses as a bool.
                                    if (bool.TryParse(Convert.ToString(keyValue.Value), out b))
                                    {
                                        _metadataRules.Add(matches[0], new MetadataRule(matches[1], b));
                                    }
                                }

                                else if (isLookupTableRule && columnType == ColumnType.Character)
                                {
                                    // Reached only for Character columns; a LookupTable key on
                                    // another column type matches no later branch and adds
                                    // nothing.
                                    _metadataRules.Add(matches[0], new MetadataRule(matches[1], keyValue.Value));
                                }

                                else if (isDefaultValueRule)
                                {

                                    // SmallInt has its own if, and the chain starting at the next
                                    // if has no SmallInt case, so at most one DefaultValue rule is
                                    // added per key.
                                    if (columnType == ColumnType.SmallInt) // int16
                                    {
                                        Int16 value;
                                        if (Int16.TryParse((Convert.ToString(keyValue.Value)), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    // For example, an Integer column with DefaultValue "25" stores
                                    // the int 25, while "abc" stores nothing.
                                    if (columnType == ColumnType.Integer) // int32
                                    {
                                        int value;
                                        if (Conversions.TryParseInt32(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.Decimal)
                                    {
                                        decimal value;
                                        if (Conversions.TryParseDecimal(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.Float)
                                    {
                                        double value;
                                        if (Conversions.TryParseDouble(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.Time || columnType == ColumnType.Date || columnType == ColumnType.DateTime)
                                    {
                                        // Date, Time and DateTime defaults keep both the parsed
                                        // DateTime and a display string formatted for the column
                                        // type.
                                        DateTime value;
                                        if (Conversions.TryParseDate(keyValue.Value.ToString(), out value))
                                        {
                                            string display = keyValue.Value.ToString();
                                            Conversions.TryFormatDateTimeDisplayValue(columnType, value, out display);
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value, display));
                                        }
                                    }

                                    else if (columnType == ColumnType.Character)
                                    {
                                        _metadataRules.Add(matches[0], new MetadataRule(matches[1], keyValue.Value));
                                    }

                                    else if (columnType == ColumnType.Logical)
                                    {
                                        bool value;
                                        if (bool.TryParse(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }
                                }

                                else if (isNullableRule)
                                {
                                    // Nullable, Exclusive and Visible each store a parsed bool and
                                    // drop values that bool.TryParse rejects, such as "yes".
                                    bool value;
                                    if (bool.TryParse(Convert.ToString(keyValue.Value), out value))
                                    {
                                        _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                    }
                                }

                                else if (isExclusiveRule)
                                {
                                    bool value;
                                    if (bool.TryParse(Convert.ToString(keyValue.Value), out value))
                                    {
                                        _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                    }
                                }

                                else if (isIncrementRule)
                                {
                                    // Increment on a Character column is parsed as an int step,
                                    // which ApplyIncrement later uses to advance the text value.
                                    // Logical, date and time columns keep no Increment rule.
                                    if (columnType == ColumnType.Integer || columnType == ColumnType.Character)  // int32
                                    {
                                        int value;
                                        if (Conversions.TryParseInt32(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.SmallInt) // int16
                                    {
                                        Int16 value;
                                        if (Conversions.TryParseInt16(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.Float)
                                    {
                                        double value;
                                        if (Conversions.TryParseDouble(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.Decimal)
                                    {
                                        decimal value;
                                        if (Conversions.TryParseDecimal(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }
                                }

                                else if (isMinDateTimeValueRule || isMaxDateTimeValueRule || isMinDateValueRule || isMaxDateValueRule || isMinTimeValueRule || isMaxTimeValueRule)
                                {
                                    // The six date and time limits are stored the same way as date
                                    // defaults, and only on Date, Time or DateTime columns. The
                                    // rule name is not matched to the column type, so MaxTimeValue
                                    // on a Date column is kept.
                                    if (columnType == ColumnType.Time || columnType == ColumnType.Date || columnType == ColumnType.DateTime)
                                    {
                                        DateTime value;
                                        if (Conversions.TryParseDate(keyValue.Value.ToString(), out value))
                                        {// Create a pair to store DateTime and display value
                                            string display = keyValue.Value.ToString();
                                            Conversions.TryFormatDateTimeDisplayValue(columnType, value, out display);
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value, display));
                                        }
                                    }
                                }

                                else if (isMaxNumericValueRule)
                                {
                                    // Numeric limits are typed by column; for example, an Integer
                                    // column with MaxNumericValue "500" stores the int 500.
                                    // Character, Logical and date columns keep no numeric limit.
                                    if (columnType == ColumnType.Integer)  // int32
                                    {
                                        int value;
                                        if (Conversions.TryParseInt32(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.SmallInt) // int16
                                    {
                                        Int16 value;
                                        if (Conversions.TryParseInt16(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.Decimal)
                                    {
                                        decimal value;
                                        if (Conversions.TryParseDecimal(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.Float)
                                    {
                                        double value;
                                        if (Conversions.TryParseDouble(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }
                                }

                                else if (isMinNumericValueRule)
                                {
                                    if (columnType == ColumnType.Integer)  // int32
                                    {
                                        int value;
                                        if (Conversions.TryParseInt32(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }
                                    else if (columnType == ColumnType.SmallInt) // int16
                                    {
                                        Int16 value;
                                        if (Conversions.TryParseInt16(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }
                                    else if (columnType == ColumnType.Decimal)
                                    {
                                        decimal value;
                                        if (Conversions.TryParseDecimal(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }

                                    else if (columnType == ColumnType.Float)
                                    {
                                        double value;
                                        if (Conversions.TryParseDouble(Convert.ToString(keyValue.Value), out value))
                                        {
                                            _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                        }
                                    }
                                }

                                else if (isVisibleRule)
                                {
                                    bool value;
                                    if (bool.TryParse(Convert.ToString(keyValue.Value), out value))
                                    {
                                        _metadataRules.Add(matches[0], new MetadataRule(matches[1], value));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs even when nothing was parsed, so the Exclusive-to-Nullable step always follows
            // Read.
            PostProcessRules(_metadataRules);
        }

        /// <summary>
        /// For each field with an Exclusive rule and no Nullable rule, appends Nullable false, so
        /// ApplyRules later rejects an empty value for that field. For example, a field with only
        /// Exclusive true ends up with Exclusive true and Nullable false.
        /// </summary>
        private void PostProcessRules(MetadataRulesCollection metadataRules)
        {
            if (metadataRules != null && metadataRules.Keys.Count() > 0)
            {
                foreach (var key in metadataRules.Keys)
                {
                    var metaDataRule = metadataRules[key];
                    // Exclusive is found here ignoring case, but the Nullable check below needs
                    // the exact spelling.
                    var exclusiveRule = metaDataRule.Where(x => string.Compare(x.RuleName, "Exclusive", true) == 0).FirstOrDefault();

                    if (exclusiveRule != null)
                    {
                        // If the nullable attribute is not found, it means the field is not nullable.
                        bool hasNullableAttribute = metaDataRule.Any(rule => rule.RuleName == "Nullable");
                        if (!hasNullableAttribute)
                        {
                            metadataRules[key].Add(new MetadataRule("Nullable", false));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the rule names LookupTable and MapStyle to LookupRulesForKey, which fills the
        /// rule list and key. When that returns true and the list has a LookupTable rule, value
        /// becomes that rule's value as text and the result is true. Otherwise value stays "" and
        /// the result is false, with key as LookupRulesForKey left it.
        /// </summary>
        public bool GetMapKeyValue(out string key, out string value)
        {
            bool retval = false;
            MetadataRule lookup   = null;
            List<MetadataRule> pkList = null;
            key = "";
            value = "";

            if (_metadataRules.LookupRulesForKey(out pkList, out key, "LookupTable", "MapStyle"))
            {
                lookup = pkList.Where(r => r.RuleName == "LookupTable").FirstOrDefault();
                if (lookup != null)
                {
                    value = Convert.ToString(lookup.Value);
                    retval = true;
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns the text of the DefaultValue rule that LookupRuleForKey finds for the field, or
        /// "" when there is none; a date default comes back as Convert.ToString of its DateTime.
        /// </summary>
        public string GetDefaultMapStyle(string fieldName)
        {
            string defaultStyle = "";
            MetadataRule defaultRule = _metadataRules.LookupRuleForKey("DefaultValue", fieldName);
            if (defaultRule != null)
            {
                defaultStyle = Convert.ToString(defaultRule.Value);
            }

            return defaultStyle;
        }

        /// <summary>
        /// Decides whether defaultValue fits the field's lookup rules. It returns false when
        /// pickMgr is null, and returns true at once when defaultValue is empty and allowNull is
        /// set.
        /// </summary>
        public bool IsValidValue(PicklistManager pickMgr, string lookupTable, string exclusiveValue, string defaultValue, bool allowNull)
        {
            bool isValid = false;
            bool isExclusive = false;

            if (pickMgr == null)
            {
                return false;
            }

            // An empty value with allowNull false continues to the picklist checks below.
            if (string.IsNullOrEmpty(defaultValue))
            {
                // assertion: default value rule does not exist and allow null is set to true
                if (allowNull)
                {
                    return true;
                }
            }

            // exclusiveValue is parsed as text, so anything other than a bool string, including
            // null, counts as not exclusive.
            bool.TryParse(exclusiveValue, out isExclusive);


            // assertion: default value rule exists but the field is not nullable
            // assertion: exclusive rule exists and it is set to true and "default" value is in picklist            
            if (!String.IsNullOrEmpty(lookupTable) && pickMgr.PicklistExists(lookupTable) && isExclusive != false && pickMgr.StyleExists(lookupTable, defaultValue))
            {
                // An exclusive field passes only when the picklist exists and contains
                // defaultValue as a style; an exclusive field with no lookup table, or with a
                // missing style, stays invalid. For example, lookupTable "Rock", exclusive "true"
                // and value "Granite" pass only if StyleExists finds "Granite" in "Rock".
                isValid = true;
            }

            // assertion: lookup rule does not exist and the field is not nullable
            else if (string.IsNullOrEmpty(lookupTable) && isExclusive == false)
            {
                // A non-exclusive field with no lookup table passes, whatever the value.
                isValid = true;
            }

            // assertion: picklist exists and the field is not nullable
            else if (pickMgr.PicklistExists(lookupTable) && isExclusive == false)
            {
                // A non-exclusive field with a named picklist passes if that picklist exists; the
                // value itself is not checked against it.
                isValid = true;
            }


            return isValid;
        }

        /// <summary>
        /// Runs the field's rules in list order and returns the ErrorDescription of the first rule
        /// that fails, or "" when all pass. It also returns "" without checking when pickMgr is
        /// null, fieldName is empty or the field is RowId.
        /// </summary>
        public string ApplyRules(PicklistManager pickMgr, string fieldName, Type dataType, string newFieldValue)
        {
            string errorDescription = "";
            bool hasError = true;

            // RowId is excluded from validation by name, compared ordinally.
            if (pickMgr != null && !string.IsNullOrEmpty(fieldName) && string.CompareOrdinal(fieldName, "RowId") != 0)
            {

                IEnumerable<MetadataRule> metadataRules = _metadataRules[fieldName].Where(r => string.Compare(r.RuleName, "Increment") != 0 || string.Compare(r.RuleName, "DefaultValue") != 0);
                if (metadataRules != null && metadataRules.Any())
                {
                    foreach (MetadataRule rule in metadataRules)
                    {
                        // hasError is reset for each rule, and false marks a failure: each branch
                        // sets it to false when the value breaks that rule.
                        hasError = true;
                        // A Nullable false rule fails an empty value, while Nullable true, or any
                        // non-empty value, passes. This check stands apart from the else-if chain
                        // below, which has no Nullable branch.
                        if (rule.RuleName == "Nullable" && (!Convert.ToBoolean(rule.Value) && string.IsNullOrEmpty(newFieldValue)))
                        {
                            hasError = false;
                        }

                        if (rule.RuleName == "Exclusive")
                        {
                            MetadataRule lookupRule = _metadataRules.LookupRuleForKey("LookupTable", fieldName);
                            if (lookupRule != null)
                            {
                                // IsValidValue is called with exclusive "true" and allowNull true,
                                // so an empty value passes here, and a non-empty one passes only
                                // if the lookup table's picklist holds it as a style. A field with
                                // Exclusive but no LookupTable rule always passes this rule.
                                if (!IsValidValue(pickMgr, Convert.ToString(lookupRule.Value), "true", newFieldValue, true))
                                {
                                    hasError = false;

                                }
                            }
                        }

                        else if (rule.RuleName == "MaxDateValue")
                        {
                            if (!string.IsNullOrEmpty(newFieldValue))
                            {
                                // Only the calendar dates are compared, so a value later on the
                                // same day as the limit passes while any later day fails. An empty
                                // value fails this rule.
                                DateTime ruleValue = Convert.ToDateTime(rule.Value);
                                DateTime fieldValue = Convert.ToDateTime(newFieldValue);
                                //compare only the date portion of the dates (ignore time part)
                                hasError = !(fieldValue.Date > ruleValue.Date);
                            }
                            else
                            {
                                hasError = false;
                            }
                        }

                        else if (rule.RuleName == "MinDateValue")
                        {
                            // Unlike MaxDateValue, this compares full date and time values, so a
                            // value a few minutes earlier than the limit on the same day fails. An
                            // empty value also fails.
                            if (string.IsNullOrEmpty(newFieldValue) || Convert.ToDateTime(newFieldValue) < Convert.ToDateTime(rule.Value))
                            {
                                hasError = false;
                            }
                        }

                        else if (rule.RuleName == "MaxDateTimeValue")
                        {
                            // Both DateTime limits compare full values; an empty value fails, and
                            // a value equal to the limit passes.
                            if (string.IsNullOrEmpty(newFieldValue) || Convert.ToDateTime(newFieldValue) > Convert.ToDateTime(rule.Value))
                            {
                                hasError = false;
                            }
                        }

                        else if (rule.RuleName == "MinDateTimeValue")
                        {
                            if (string.IsNullOrEmpty(newFieldValue) || Convert.ToDateTime(newFieldValue) < Convert.ToDateTime(rule.Value))
                            {
                                hasError = false;
                            }
                        }

                        else if (rule.RuleName == "MaxTimeValue")
                        {
                            if (!string.IsNullOrEmpty(newFieldValue))
                            {
                                DateTime ruleValue = Convert.ToDateTime(rule.Value);
                                DateTime fieldValue = Convert.ToDateTime(newFieldValue);

                                // Only the time of day is compared, ignoring the date: with a
                                // limit of 17:00, a value of 17:30 on any day fails and 16:59
                                // passes. An empty value fails.
                                hasError = !(fieldValue.TimeOfDay > ruleValue.TimeOfDay);
                            }
                            else
                            {
                                hasError = false;
                            }
                        }

                        else if (rule.RuleName == "MinTimeValue")
                        {
                            if (!string.IsNullOrEmpty(newFieldValue))
                            {
                                DateTime ruleValue = Convert.ToDateTime(rule.Value);
                                DateTime fieldValue = Convert.ToDateTime(newFieldValue);

                                // Mirror of MaxTimeValue: a time of day earlier than the limit
                                // fails, and an empty value fails.
                                hasError = !(fieldValue.TimeOfDay < ruleValue.TimeOfDay);
                            }
                            else
                            {
                                hasError = false;
                            }
                        }

                        else if (rule.RuleName == "MaxNumericValue")
                        {
                            // Numeric limits parse both sides with the type given in dataType. An
                            // empty value fails, and a dataType other than Int16, int, decimal or
                            // double leaves the rule passing. Text that is not a number makes
                            // Convert throw a FormatException instead of returning a message.
                            if (string.IsNullOrEmpty(newFieldValue))
                            {
                                hasError = false;
                            }
                            else if (dataType == typeof(Int16))
                            {
                                if (Convert.ToInt16(newFieldValue) > Convert.ToInt16(rule.Value))
                                {
                                    hasError = false;
                                }
                            }
                            else if (dataType == typeof(int))
                            {
                                // For example, with MaxNumericValue 500 and dataType int, 501
                                // fails and 500 passes.
                                if (Convert.ToInt32(newFieldValue) > Convert.ToInt32(rule.Value))
                                {
                                    hasError = false;
                                }
                            }
                            else if (dataType == typeof(decimal))
                            {
                                if (Convert.ToDecimal(newFieldValue) > Convert.ToDecimal(rule.Value))
                                {
                                    hasError = false;
                                }
                            }
                            else if (dataType == typeof(double))
                            {
                                if (Convert.ToDouble(newFieldValue) > Convert.ToDouble(rule.Value))
                                {
                                    hasError = false;
                                }
                            }
                        }

                        else if (rule.RuleName == "MinNumericValue")
                        {
                            // MinNumericValue mirrors the maximum: a value below the limit fails,
                            // and a value equal to it passes.
                            if (string.IsNullOrEmpty(newFieldValue))
                            {
                                hasError = false;
                            }
                            else if (dataType == typeof(Int16))
                            {
                                if (Convert.ToInt16(newFieldValue) < Convert.ToInt16(rule.Value))
                                {
                                    hasError = false;
                                }
                            }

                            else if (dataType == typeof(int))
                            {
                                if (Convert.ToInt32(newFieldValue) < Convert.ToInt32(rule.Value))
                                {
                                    hasError = false;
                                }
                            }

                            else if (dataType == typeof(decimal))
                            {
                                if (Convert.ToDecimal(newFieldValue) < Convert.ToDecimal(rule.Value))
                                {
                                    hasError = false;
                                }
                            }
                            else if (dataType == typeof(double))
                            {
                                if (Convert.ToDouble(newFieldValue) < Convert.ToDouble(rule.Value))
                                {
                                    hasError = false;
                                }
                            }
                        }

                        else if (rule.RuleName == "Parameter")
                        {
                            // Parameter rules validate only Dip and DipDirection; any other
                            // parameter value leaves the rule passing.
                            string ruleValue = Convert.ToString(rule.Value);
                            if (ruleValue == "Dip")
                            {
                                // Dip accepts -99 or a number from 0 to 90 inclusive; for example
                                // 45 and -99 pass, while 95, -5 and an empty value fail.
                                if (string.IsNullOrEmpty(newFieldValue) || Convert.ToDouble(newFieldValue) != -99 && (Convert.ToDouble(newFieldValue) < 0 || Convert.ToDouble(newFieldValue) > 90))
                                {
                                    hasError = false;
                                }
                            }
                            else if (ruleValue == "DipDirection")
                            {
                                // DipDirection accepts 0 to 360 inclusive and fails on empty
                                // input.
                                if (string.IsNullOrEmpty(newFieldValue) || Convert.ToDouble(newFieldValue) < 0 || Convert.ToDouble(newFieldValue) > 360)
                                {
                                    hasError = false;
                                }
                            }

                            // A failing Parameter rule returns this fixed message rather than the
                            // rule's ErrorDescription, because the loop ends here before the
                            // general check below.
                            if (!hasError)
                            {
                                errorDescription = "Dip or Dip direction not within bounds.";
                                break;
                            }
                        }

                        // Any other failing rule stops the loop, so later rules for the field are
                        // not checked.
                        if (!hasError)
                        {
                            errorDescription = rule.ErrorDescription;
                            break;
                        }


                    } // end foreach metadata rule for key (field name)

                } // end metadata rule non-null check

            } // end input parameter check

            return errorDescription;
        }

        /// <summary>
        /// Converts a stored default to the compact text written into the column. Date and time
        /// types are parsed with Convert.ToDateTime, and everything else is converted with the
        /// invariant culture.
        /// </summary>
        public string ApplyDefault(string value, MIColumn col)
        {
            string defaultValue = string.Empty;

            switch (col.DataType)
            {
                case ColumnType.Date:
                case ColumnType.Time:
                case ColumnType.DateTime:

                    // value is the DateTime text made by Convert.ToString in
                    // CreateDefaultValuesForNewRow, and is parsed back here with the current
                    // culture.
                    DateTime v = Convert.ToDateTime(value);
                    if (col.DataType == ColumnType.Date)
                    {
                        // Date columns get year, month and day as 4, 2 and 2 zero-padded digits,
                        // with no separators.
                        defaultValue = string.Format("{0:0000}{1:00}{2:00}", v.Year, v.Month, v.Day);
                    }

                    else if (col.DataType == ColumnType.DateTime)
                    {
                        // DateTime columns add hours, minutes, seconds and three millisecond
                        // digits after the date part, 17 digits in all.
                        defaultValue = string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}", v.Year, v.Month, v.Day, v.Hour, v.Minute, v.Second, v.Millisecond);
                    }

                    else
                    {
                        // Time columns get hours, minutes, seconds and milliseconds; for example
                        // 9:05:07.042 becomes "090507042".
                        defaultValue = string.Format("{0:00}{1:00}{2:00}{3:000}", v.Hour, v.Minute, v.Second, v.Millisecond);
                    }

                    break;


                default:
                    // Other column types keep the text as given, since Convert.ToString of a
                    // string returns it unchanged.
                    defaultValue = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns the object's centre as two strings, X then Y, formatted with the current
        /// culture; both entries stay null when GetCenterXY reports failure.
        /// </summary>
        public string[] MapCenter(MIObject obj)
        {
            string[] xy = new string[2];
            double X = 0;
            double Y = 0;

            if (obj.GetCenterXY(ref X, ref Y))
            {
                xy[0] = Convert.ToString(X);
                xy[1] = Convert.ToString(Y);
            }
            return xy;
        }

        /// <summary>
        /// Prefills fieldValues from the previous row: an Increment rule steps the previous value,
        /// and a Parameter rule of RepeatValue copies the previous raw value. Columns whose result
        /// is empty are not added.
        /// </summary>
        public void CreateDefaultValuesPreviousRow(Dictionary<string, string> fieldValues, MICurrentRow previousRow)
        {
            if (fieldValues != null && previousRow != null)
            {
                foreach (MIColumn col in _cols)
                {
                    string defaultValue = string.Empty;
                    // A DefaultValue rule also lands here but produces nothing, and because it is
                    // non-null, the Parameter rule is not consulted for that column.
                    MetadataRule defaultRule = GetDefaultRule(col.ColumnName);

                    if (defaultRule != null)
                    {
                        string rt = Convert.ToString(defaultRule.Value);
                        if (defaultRule.RuleName == "Increment")
                        {
                            defaultValue = ApplyIncrement(rt, col, previousRow);
                        }
                    }
                    else
                    {
                        defaultRule = GetFunctionRule(col.ColumnName);
                        if (defaultRule != null)
                        {
                            // The rule value must match the enum name "RepeatValue" exactly,
                            // compared case-sensitively.
                            if (string.Compare(Convert.ToString(defaultRule.Value), Convert.ToString(FunctionName.RepeatValue)) == 0)
                            {
                                defaultValue = previousRow.GetMapInfoRawColumnValue(col.Index);
                            }
                        }
                    }

                    // Dictionary.Add throws on a duplicate key, so fieldValues must not already
                    // hold these columns. CreateDefaultValuesForNewRow skips columns already
                    // present, so entries added here win when this runs first.
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        fieldValues.Add(col.ColumnName, defaultValue);
                    }
                }
            }
        }

        /// <summary>
        /// Fills every column missing from fieldValues, using in order a DefaultValue rule, a
        /// Parameter function, or the type's null value. When mapObject is given, its centre feeds
        /// the MapX and MapY functions.
        /// </summary>
        public void CreateDefaultValuesForNewRow(Dictionary<string, string> fieldValues, MICurrentRow currentRow, MIObject mapObject)
        {
            if (fieldValues != null && currentRow != null)
            {
                string[] xy = null;
                if (mapObject != null)
                {
                    xy = MapCenter(mapObject);
                }

                foreach (MIColumn col in _cols)
                {
                    // Columns already present, for example from CreateDefaultValuesPreviousRow,
                    // keep their value.
                    if (!fieldValues.Keys.Contains(col.ColumnName))
                    {
                        string defaultValue = string.Empty;
                        MetadataRule defaultRule = GetDefaultRule(col.ColumnName);

                        if (defaultRule != null)
                        {
                            // An Increment rule found here still adds the column, with an empty
                            // string, since increments are computed only from a previous row.
                            if (defaultRule.RuleName == "DefaultValue")
                            {
                                defaultValue = ApplyDefault(Convert.ToString(defaultRule.Value), col);
                            }
                        }
                        else
                        {
                            defaultRule = GetFunctionRule(col.ColumnName);
                            if (defaultRule != null)
                            {
                                defaultValue = ApplyFunction(Convert.ToString(defaultRule.Value), col, xy);
                            }
                            else
                            {
                                // ApplyNull runs only when the column has neither a default nor a
                                // Parameter rule.
                                defaultValue = ApplyNull(col);
                            }
                        }

                        // Unlike the previous-row builder, every missing column is added, even
                        // with an empty string.
                        fieldValues.Add(col.ColumnName, defaultValue);
                    }
                }
            }
        }

        /// <summary>
        /// Names compared as text with Parameter rule values. ApplyFunction handles the date, time
        /// and map names, CreateDefaultValuesPreviousRow handles RepeatValue, and ApplyRules
        /// handles Dip and DipDirection.
        /// </summary>
        public enum FunctionName
        {
            MapX,
            MapY,
            CurrentDate,
            CurrentDateTime,
            CurrentTime,
            RepeatValue,
            Dip,
            DipDirection,
            DiscoverCode
        };

        /// <summary>
        /// Evaluates a Parameter function name into column text, using the same compact formats as
        /// ApplyDefault; the date and time functions read the local clock. Names it does not
        /// handle, and MapX or MapY without coordinates, give "".
        /// </summary>
        public string ApplyFunction(string value, MIColumn col, string[] xy)
        {
            string defaultValue = string.Empty;

            if (string.Compare(value, Convert.ToString(FunctionName.CurrentDate)) == 0)
            {
                DateTime v = DateTime.Now;
                defaultValue = string.Format("{0:0000}{1:00}{2:00}", v.Year, v.Month, v.Day);
            }

            else if (string.Compare(value, Convert.ToString(FunctionName.CurrentDateTime)) == 0)
            {

                DateTime v = DateTime.Now;
                defaultValue = string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}", v.Year, v.Month, v.Day, v.Hour, v.Minute, v.Second, v.Millisecond);
            }

            else if (string.Compare(value, Convert.ToString(FunctionName.CurrentTime)) == 0)
            {
                DateTime v = DateTime.Now;
                defaultValue = string.Format("{0:00}{1:00}{2:00}{3:000}", v.Hour, v.Minute, v.Second, v.Millisecond);
            }

            else if (string.Compare(value, Convert.ToString(FunctionName.MapX)) == 0)
            {
                // xy comes from MapCenter, so its entries can be null when the centre could not be
                // read.
                if (xy != null)
                {
                    defaultValue = xy[0];
                }
            }

            else if (string.Compare(value, Convert.ToString(FunctionName.MapY)) == 0)
            {
                if (xy != null)
                {
                    defaultValue = xy[1];
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Numeric columns get "0" and Logical columns get "F"; date and time types, and types not
        /// listed such as Character, get "".
        /// </summary>
        private string ApplyNull(MIColumn col)
        {
            string defaultValue = string.Empty;
            switch (col.DataType)
            {
                case ColumnType.Integer:
                case ColumnType.SmallInt:
                case ColumnType.Float:
                case ColumnType.Decimal:

                    defaultValue = "0";
                    break;

                case ColumnType.Logical:

                    defaultValue = "F";
                    break;

                case ColumnType.Date:
                case ColumnType.Time:
                case ColumnType.DateTime:

                    defaultValue = string.Empty;
                    break;
            }

            return defaultValue;
        }

        /// <summary>
        /// Computes the next value for an Increment rule from the previous row. With a previous
        /// value the step is added, and without one the numeric columns start at the step itself.
        /// Column types not handled give "".
        /// </summary>
        public string ApplyIncrement(string value, MIColumn col, MICurrentRow currentRow)
        {
            Int32 incrementVal;
            string defaultValue = string.Empty;

            switch (col.DataType)
            {
                // Character columns have no starting value, so a missing or DBNull previous value
                // gives "".
                case ColumnType.Character:
                    incrementVal = Convert.ToInt32(value);
                    if (currentRow != null && !DBNull.Value.Equals(currentRow[col.ColumnName]))
                    {
                        // Work alpha n characters as if they were base 26, adding the increment and
                        // reconstituting them into our equivalent of base 26...
                        string alphaValue = AlphaNumericIncrement.GetAlphaNumericToken(Convert.ToString(currentRow[col.ColumnName]), incrementVal);
                        // A result longer than the column's maximum length is dropped, leaving "".
                        if (alphaValue.Length <= col.MaxLength)
                        {
                            defaultValue = alphaValue;
                        }
                    }
                    break;

                case ColumnType.Integer:
                    incrementVal = Convert.ToInt32(value);
                    if (currentRow != null && !DBNull.Value.Equals(currentRow[col.ColumnName]))
                    {
                        // Adding in long lets the sum pass the Int32 limit before the range check;
                        // for example 2147483647 plus 1 gives 2147483648, which is out of range
                        // and becomes "0". In the normal case, a previous value of 10 with a step
                        // of 5 gives "15", and no previous value gives "5".
                        long finalVal = (Convert.ToInt64(currentRow[col.ColumnName]) + incrementVal); // using a long to account for overflow

                        // check if top limit has been reached
                        if (finalVal < Int32.MinValue || finalVal > Int32.MaxValue)
                        {
                            finalVal = 0;
                        }

                        defaultValue = Convert.ToString(finalVal);
                    }
                    else
                    {
                        defaultValue = Convert.ToString(incrementVal);
                    }
                    break;

                case ColumnType.SmallInt:
                    // The step is parsed as Int16 first, so a step outside the Int16 range throws
                    // here.
                    incrementVal = Convert.ToInt16(value);
                    if (currentRow != null && !DBNull.Value.Equals(currentRow[col.ColumnName]))
                    {
                        // The Int16 previous value plus the int step is computed as an int; for
                        // example 32767 plus 1 is 32768, above Int16.MaxValue, and becomes "0".
                        Int32 finalVal = (Convert.ToInt32(Convert.ToInt16(currentRow[col.ColumnName]) + incrementVal)); //  using an int to account for overflow


                        if (finalVal < Int16.MinValue || finalVal > Int16.MaxValue)
                        {
                            finalVal = 0;
                        }

                        defaultValue = Convert.ToString(finalVal);
                    }
                    else
                    {
                        defaultValue = Convert.ToString(incrementVal);
                    }
                    break;

                // Float increments have no range check and are formatted with the current culture.
                case ColumnType.Float:
                    double incrementValDouble = Convert.ToDouble(value);
                    if (currentRow != null && !DBNull.Value.Equals(currentRow[col.ColumnName]))
                    {
                        defaultValue = Convert.ToString((Convert.ToDouble(currentRow[col.ColumnName]) + incrementValDouble));
                    }
                    else
                    {
                        defaultValue = Convert.ToString(incrementValDouble);
                    }
                    break;

                // Decimal increments use decimal arithmetic and are formatted with the current
                // culture.
                case ColumnType.Decimal:
                    decimal incrementValDecimal = Convert.ToDecimal(value);
                    if (currentRow != null && !DBNull.Value.Equals(currentRow[col.ColumnName]))
                    {
                        decimal finalVal = (Convert.ToDecimal(currentRow[col.ColumnName]) + incrementValDecimal);

                        // check if top limit has been reached
                        if (finalVal < decimal.MinValue || finalVal > decimal.MaxValue)
                        {
                            finalVal = 0;
                        }

                        defaultValue = Convert.ToString(finalVal);
                    }
                    else
                    {
                        defaultValue = Convert.ToString(incrementValDecimal);
                    }
                    break;
            }

            return defaultValue;
        }
    }
}
