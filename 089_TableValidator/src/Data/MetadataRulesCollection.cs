/*
 * Groups MetadataRule objects under string keys, each key holding a set of rules, and answers
 * which key carries a given combination of rule names or which keys hold given values.
 * MetadataRule does not override equality, so each set removes only repeated instances; two
 * separate rules with the same name and value are both kept. The lookups walk the keys in
 * dictionary enumeration order, so when several keys qualify, the key LookupRulesForKey returns
 * depends on that order. The indexer returns an empty set that is not stored, rather than null,
 * for an unknown key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TableValidator.Data
{
    public class MetadataRulesCollection
    {
        private Dictionary<string, HashSet<MetadataRule>> _dictionary;

        public MetadataRulesCollection()
        {
            this._dictionary = new Dictionary<string, HashSet<MetadataRule>>();
        }

        /// <summary>
        /// Stores the metadata rule against the name key in a one-to-many relationship.
        /// </summary>
        /// <param name="key">The name key.</param>
        /// <param name="value">The MeatdataRule to store.</param>
        public void Add(string key, MetadataRule value)
        {
            HashSet<MetadataRule> ruleHashset;
            // The first rule for a key creates that key's set, and later rules are added to the
            // existing set.
            if (this._dictionary.TryGetValue(key, out ruleHashset))
            {
                ruleHashset.Add(value);
                return;
            }
            else
            {
                ruleHashset = new HashSet<MetadataRule>();
                ruleHashset.Add(value);
                this._dictionary[key] = ruleHashset;
            }
        }

        public IEnumerable<string> Keys
        { get { return this._dictionary.Keys; } }

        /// <summary>
        /// Returns the first key whose rule names include every name in ruleNames, along with all
        /// of that key's rules, not just the ones that matched. Except treats ruleNames as a set,
        /// so a name repeated in ruleNames counts once, and when ruleNames is empty the first key
        /// matches.
        /// </summary>
        public bool LookupRulesForKey(out List<MetadataRule> rules, out string keyFound, params string[] ruleNames)
        {
            bool returnValue = false;
            rules = new List<MetadataRule>();
            keyFound = string.Empty;
            foreach (var key in this._dictionary.Keys)
            {
                HashSet<MetadataRule> ruleHashset;
                if (this._dictionary.TryGetValue(key, out ruleHashset))
                {
                    // For example, a key with rules named A, B and C matches a request for A and
                    // C, because nothing is left once A and C are taken away; a request for A and
                    // D leaves D and fails. Names are matched with ordinal, case-sensitive
                    // comparison.
                    var hashKeys = ruleHashset.Select(s => Convert.ToString(s.RuleName)).ToArray();

                    //http://msdn.microsoft.com/en-us/library/bb534972.aspx
                    if (hashKeys != null
                    &&
                    (
                    !ruleNames.Except(hashKeys).Any() // Find the matching item
                        ))
                    {
                        keyFound = key;
                        rules.AddRange(ruleHashset);
                        returnValue = true;
                        break;
                    }
                }
            }

            return returnValue;
        }

        public bool LookupRuleForKey(out MetadataRule mr, string ruleName, string key)
        {
            bool returnValue = false;
            mr = null;
            // The indexer returns an empty set for an unknown key, so an unknown key leaves mr
            // null and gives false.
            if (this[key] != null)
            {
                var x = this[key];
                // Uses a culture-sensitive, case-sensitive name comparison; HashSet order is not
                // defined, so if several rules share the name, which one is returned is not fixed.
                mr = x.Where(r => string.Compare(r.RuleName, ruleName) == 0).FirstOrDefault();
                if (mr != null)
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// For every key, pairs each rule whose Value equals one of ruleValues with that key,
        /// giving (key, value) tuples. The join compares as object, so Equals decides: a string
        /// Value matches by content, and a non-string Value does not match a string. Returns true
        /// only if every requested value was found, possibly under different keys. For example,
        /// with values "X" and "Y", where K1 has a rule valued "X" and K2 one valued "Y", rules
        /// gets (K1, "X") and (K2, "Y") and the result is true.
        /// </summary>
        public bool LookupRulesValuesList(out List<Tuple<string, string>> rules, params string[] ruleValues)
        {
            bool returnValue = false;
            rules = new List<Tuple<string, string>>();
            HashSet<MetadataRule> ruleHashset;
            IEnumerable<Tuple<string, string>> matches;
            foreach (var key in this._dictionary.Keys)
            {
                if (this._dictionary.TryGetValue(key, out ruleHashset) && ruleHashset != null)
                {
                    matches = ruleHashset.Join(ruleValues, a => a.Value, b => b, (a,b) => new Tuple<string, string>(key, a.Value as string));
                    if (matches != null && matches.Any())
                    {
                        rules.AddRange(matches);
                    }
                }
            }

            if (rules.Count > 0)
            {
                var hashKeys = rules.Select(s => s.Item2).ToArray();

                // Every requested value must appear among the matched values; if any value matched
                // nothing, the result is false, but rules still holds the partial matches.
                if (!ruleValues.Except(hashKeys).Any()) // Find the matching item
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// For an unknown key, returns a new empty set that is not stored, so adding to it does not
        /// change the collection.
        /// </summary>
        public HashSet<MetadataRule> this[string key]
        {
            get
            {
                HashSet<MetadataRule> ruleHashset;
                if (this._dictionary.TryGetValue(key, out ruleHashset))
                {
                    return ruleHashset;
                }
                else
                {
                    return new HashSet<MetadataRule>();
                }
            }
        }
    }
}
