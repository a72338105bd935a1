using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using SingleRecordEntryDock.Properties;

namespace SingleRecordEntryDock.Models
{
    /// <summary>
    /// This metadataRule class encapsulates Galrono metadata column property classes as business rules of our datarow source.
    /// These business rules are mostly applied on the view model before commits are made back to the store /server.
    /// The data items and properties of this metadata object are used to allow indirect 
    /// conversion of the Galrono SytemController properties to the WPF datagrid column properties.
    /// All view model classes are bound to the local metadata object not the Galrono model object itself i.e. EventsTableModel and SubjectsModel.
    /// </summary>
    public class MetadataRule
    {


        public const string FUNCTION = "Parameter";
        public const string ROOTNODE = @"\Discover\TableValidation\";

        public const string MAPSTYLE = "MapStyle";
        public const string LOOKUPTABLE = "LookupTable";
        public const string DEFAULTVALUE = "DefaultValue";

        public const string EXCLUSIVE = "Exclusive";
        public const string INCREMENT = "Increment";

        public const string MINDATETIMEVALUE = "MinDateTimeValue";
        public const string MAXDATETIMEVALUE = "MaxDateTimeValue";

        public const string MINDATEVALUE = "MinDateValue";
        public const string MAXDATEVALUE = "MaxDateValue";

        public const string MINTIMEVALUE = "MinTimeValue";
        public const string MAXTIMEVALUE = "MaxTimeValue";

        public const string MAXNUMERICVALUE = "MaxNumericValue";
        public const string MINNUMERICVALUE = "MinNumericValue";

        public const string VISIBLE = "Visible";
        public const string OPTIONAL = "Nullable";

        string _ruleName;
        string _errorDescription;

        /// <summary>
        /// Unlike the other constructor, the formatted value here is the plain ToString of the
        /// value.
        /// </summary>
        public MetadataRule(string ruleName, object value)
        {
            this._ruleName = ruleName;
            this.Value = value;
            this.Initialise(ruleName, value, Convert.ToString(value));
        }

        public MetadataRule(string ruleName, object value, string formattedValue)
        {
            this.Initialise(ruleName, value, formattedValue);
        }

        private void Initialise(string ruleName, object value, string formattedValue)
        {
            this._ruleName = ruleName;
            this.Value = value;
            this._errorDescription = LookupErrorDescription(this._ruleName, formattedValue);
        }

        public string RuleName
        {
            get { return this._ruleName; }
        }

        public object Value { get; internal set; }

        public string ErrorDescription
        {
            get { return _errorDescription; }
        }

        private string LookupErrorDescription(string ruleName, object value)
        {
            string result = String.Empty;

            // Not part of the else-if chain below; OPTIONAL matches none of the later names, so
            // its message stands.
            if (ruleName == MetadataRule.OPTIONAL)
            {
                result = String.Format(Resources.FieldValueOptional, value);
            }

            if (ruleName == MetadataRule.MAXDATEVALUE)
            {
                result = String.Format(Resources.FieldValueLessThanMaxDateValue, value);
            }
            else if (ruleName == MetadataRule.MINDATEVALUE)
            {
                result = String.Format(Resources.FieldValueGreaterThanMinDateValue, value);
            }
            else if (ruleName == MetadataRule.MAXDATETIMEVALUE)
            {
                result = String.Format(Resources.FieldValueLessThanMaxDateTimeValue, value);
            }
            else if (ruleName == MetadataRule.MINDATETIMEVALUE)
            {
                result = String.Format(Resources.FieldValueGreaterThanMinDateTimeValue, value);
            }

            else if (ruleName == MetadataRule.MAXTIMEVALUE)
            {
                result = String.Format(Resources.FieldValueLessThanMaxTimeValue, value);
            }
            else if (ruleName == MetadataRule.MINTIMEVALUE)
            {
                result = String.Format(Resources.FieldValueGreaterThanMinTimeValue, value);
            }

            else if (ruleName == MetadataRule.MAXNUMERICVALUE)
            {
                result = String.Format(Resources.FieldValueLessThanMaxNumericValue, value);
            }
            else if (ruleName == MetadataRule.MINNUMERICVALUE)
            {
                result = String.Format(Resources.FieldValueGreaterThanMinNumericValue, value);
            }

            else if (ruleName == MetadataRule.EXCLUSIVE)
            {
                // EXCLUSIVE rules reuse the default-value message. Rule names without a case, such
                // as INCREMENT, get an empty description.
                result = String.Format(Resources.FieldValueDefaultValue, value);
            }
            else if (ruleName == MetadataRule.VISIBLE)
            {
                result = Resources.FieldMustBeVisible;
            }

            return result;
        }
    }

    /// <summary>
    /// This collection employs C# 4.0 dictionary and hashsets to rapidly store, match and locate data.
    /// The lookup is performed at runtime by a combination of LINQ queries and C# enumerables.
    /// </summary>
    public class MetadataRulesCollection
    {
        /// <summary>
        /// Each table key maps to a set of rules. MetadataRule does not override equality, so the
        /// set compares by reference and two rules with equal names both stay.
        /// </summary>
        Dictionary<string, HashSet<MetadataRule>> _dictionary;

        public MetadataRulesCollection()
        {
            this._dictionary = new Dictionary<string, HashSet<MetadataRule>>();
        }

        public void Add(string key, MetadataRule value)
        {
            HashSet<MetadataRule> valueSet;

            // Adding to a known key extends its set, and a new key gets a fresh set holding only
            // this rule.
            if (_dictionary.TryGetValue(key, out valueSet))
            {
                valueSet.Add(value);
            }
            else
            {
                valueSet = new HashSet<MetadataRule> { value };
                _dictionary[key] = valueSet;
            }
        }

        public IEnumerable<string> Keys
        {
            get { return this._dictionary.Keys; }
        }

        public IEnumerable<HashSet<MetadataRule>> Values
        {
            get { return this._dictionary.Values; }
        }

        /// <summary>
        /// Performs MetadataRules lookup by comparing list of ruleNames against MetadataRuleNames using LINQ and Enumerable calls.
        /// </summary>
        /// <param name="rules">List of MetadataRule matching keyFound</param>
        /// <param name="keyFound">The table key for which MetadataRule ruleNames apply</param>
        /// <param name="ruleNames">List of MetadataRuleNames to lookup</param>
        /// <returns>rules MetadataRule matching keyFound</returns>
        public Boolean LookupRulesForKey(out List<MetadataRule> rules, out string keyFound, params string[] ruleNames)
        {
            Boolean result = false;
            rules = new List<MetadataRule>();
            keyFound = String.Empty;
            HashSet<MetadataRule> ruleSet;
            string[] keyRuleNames;

            // For every key in the metadata dictionary.
            foreach (string key in _dictionary.Keys)
            {
                // Retrieve hashset of metadatarules for current key.
                if (_dictionary.TryGetValue(key, out ruleSet))
                {
                    // Break hashset into individual rule names.
                    keyRuleNames = ruleSet.Select(s => Convert.ToString(s.RuleName)).ToArray();

                    // Locate query rules within rule list using simple LINQ queries
                    if (keyRuleNames != null)
                    {
                        // True when no requested name is absent from this key's rule names.
                        if (ruleNames.Except(keyRuleNames).Any() == false)
                        {
                            keyFound = key;
                            rules.AddRange(ruleSet);
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Performs MetadataRule Lookup of ErrorDescription only for keyFound by comparing ruleName against MetaDataRuleRuleNames.
        /// </summary>
        /// <param name="ruleName">MetadataRuleName to lookup</param>
        /// <param name="key">The table key for which MetadataRule ruleName applies</param>
        /// <returns>MetadataRule found</returns>
        public MetadataRule LookupRuleForKey(string ruleName, string key)
        {
            MetadataRule result = null;

            // The indexer never returns null, so an unknown key yields an empty set and the result
            // stays null.
            if (this[key] != null)
            {
                // Ordinal, case-sensitive name match; the first matching rule is returned when a
                // key holds duplicates.
                result = this[key].Where(r => String.Compare(r.RuleName, ruleName) == 0).FirstOrDefault<MetadataRule>();
            }
            
            return result;
        }

        /// <summary>
        /// Performs MetadataRule lookup by comparing "string list" of ruleValues against MetadataRuleValues using LINQ and Enumerable calls.
        /// </summary>
        /// <param name="rules">List of MetadataRule with matching ruleValue</param>
        /// <param name="ruleValue">List of Metadata string value to lookup</param>
        /// <returns>rules List of MetadataRule with matching ruleValue</returns>
        public Boolean LookupRulesValuesList(out List<Tuple<string, string>> rules, params string[] ruleValues)
        {
            Boolean result = false;
            rules = new List<Tuple<string, string>>();
            HashSet<MetadataRule> ruleSet;
            IEnumerable<Tuple<string, string>> foundRules;
            string[] foundValues;

            // For every key in the metadata dictionary.
            foreach (string key in _dictionary.Keys)
            {
                // Retrieve hashset of metadatarules for current key.
                if (_dictionary.TryGetValue(key, out ruleSet))
                {
                    if (ruleSet != null)
                    {
                        // Locate query rules values within rule list using simple LINQ queries
                        foundRules = from a in ruleSet
                                     join b in ruleValues on a.Value equals (object)b
                                     select new Tuple<string, string>(key, a.Value as string);

                        if (foundRules != null && foundRules.Any())
                        {
                            rules.AddRange(foundRules);
                        }
                    }
                }
            }

            if (rules.Count > 0)
            {
                foundValues = rules.Select(s => s.Item2).ToArray();

                // Succeeds only if every requested value was found under some key, not necessarily
                // under the same one.
                if (ruleValues.Except(foundValues).Any() == false)
                {
                    result = true;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Indexer uses a string key to call dictionary lookup.
        /// </summary>
        /// <param name="key">The table key to lookup</param>
        /// <returns>HashSet of metadata rules matching the key</returns>
        public HashSet<MetadataRule> this[string key]
        {
            get
            {
                HashSet<MetadataRule> rulesSet;
                if (_dictionary.TryGetValue(key, out rulesSet))
                {
                    return rulesSet;
                }
                // A missing key gives a new empty set that is not stored, so adding to it does not
                // change the collection.
                return new HashSet<MetadataRule>();
            }
        }
    }
}
