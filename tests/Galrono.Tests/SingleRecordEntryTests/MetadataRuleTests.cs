using System.Reflection;
using System.Runtime.Serialization;
using SingleRecordEntryDock;
using SingleRecordEntryDock.Models;
using Xunit;

namespace Galrono.Tests.SingleRecordEntryTests
{
    public class MetadataRuleTests
    {
        // A TableMetadata holding the given rules for column "Depth", as Read leaves it after parsing
        // \Discover\TableValidation\Depth\<rule> metadata.
        private static TableMetadata WithRules(params MetadataRule[] rules)
        {
            // Made without a constructor. Only _metadataRules is set, so only rule lookups may be
            // used on it.
            var metadata = (TableMetadata)FormatterServices.GetUninitializedObject(typeof(TableMetadata));
            var collection = new MetadataRulesCollection();
            foreach (var rule in rules)
                collection.Add("Depth", rule);
            typeof(TableMetadata).GetField("_metadataRules", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(metadata, collection);
            return metadata;
        }

        [Fact]
        public void NumericAndNullableRulesRejectValuesOutsideThem()
        {
            var metadata = WithRules(new MetadataRule(MetadataRule.MAXNUMERICVALUE, 100.0), new MetadataRule(MetadataRule.OPTIONAL, false));
            // The temp directory serves as the picklist folder, and none of these rules names a
            // picklist.
            var picklists = new SingleRecordEntryDock.Models.PicklistManager(System.IO.Path.GetTempPath());

            Assert.Equal("", metadata.ApplyRules(picklists, "Depth", typeof(double), "50"));
            // The message names the maximum that was broken.
            Assert.Contains("100", metadata.ApplyRules(picklists, "Depth", typeof(double), "150"));
            // OPTIONAL false makes an empty value fail.
            Assert.NotEqual("", metadata.ApplyRules(picklists, "Depth", typeof(double), ""));
            // fields without rules and RowId are never checked
            Assert.Equal("", metadata.ApplyRules(picklists, "Other", typeof(double), "150"));
        }

        [Fact]
        public void AnEmptyValueFailsTheMinimumRuleInsteadOfThrowing()
        {
            var metadata = WithRules(new MetadataRule(MetadataRule.MINNUMERICVALUE, 10.0));
            var picklists = new SingleRecordEntryDock.Models.PicklistManager(System.IO.Path.GetTempPath());

            // An empty value cannot be parsed as a number, so it must give a message rather than
            // an exception.
            Assert.NotEqual("", metadata.ApplyRules(picklists, "Depth", typeof(double), ""));
        }

        [Fact]
        public void AnEmptyDipFailsTheDipRuleInsteadOfThrowing()
        {
            var metadata = WithRules(new MetadataRule(MetadataRule.FUNCTION, "Dip"));
            var picklists = new SingleRecordEntryDock.Models.PicklistManager(System.IO.Path.GetTempPath());

            Assert.Equal("Dip or Dip direction not within bounds.", metadata.ApplyRules(picklists, "Depth", typeof(double), ""));
        }

        [Fact]
        public void MetadataRulesAreLookedUpByColumnAndRule()
        {
            var metadata = WithRules(new MetadataRule(MetadataRule.VISIBLE, false), new MetadataRule(MetadataRule.OPTIONAL, true));

            Assert.True(metadata.FieldHasRulesDefined("Depth"));
            Assert.True(metadata.FieldIsHidden("Depth"));
            Assert.True(metadata.GetOptionalValue("Depth"));
            Assert.False(metadata.FieldHasRulesDefined("Other"));
        }

        [Fact]
        public void IncrementAdvancesTheTrailingNumberKeepingItsPadding()
        {
            // Only the trailing digits advance. A9 + 1 widens to A10, and AB00125 + 2 keeps its
            // zero padding as AB00127. A token with no trailing digits gives "".
            Assert.Equal("A10", AlphaNumericIncrement.GetAlphaNumericToken("A9", 1));
            Assert.Equal("AB00127", AlphaNumericIncrement.GetAlphaNumericToken("AB00125", 2));
            Assert.Equal("", AlphaNumericIncrement.GetAlphaNumericToken("AB", 1));
        }
    }
}
