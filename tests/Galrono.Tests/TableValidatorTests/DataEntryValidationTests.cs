using System;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using TableValidator.Data;
using Xunit;

namespace Galrono.Tests.TableValidatorTests
{
    public class DataEntryValidationTests
    {
        // Builds the model over an in-memory table with the given rules, as GetTabFileData leaves
        // it once the host has read the table and its metadata.
        private static DataTable Validate(MetadataRulesCollection rules, params object[][] rows)
        {
            // The constructor is skipped, so every field the run reads is set by hand below, and
            // no host is needed.
            var model = (DataEntryValidation)FormatterServices.GetUninitializedObject(typeof(DataEntryValidation));
            Reflect.Set(model, "RowId", "RowId");
            Reflect.Set(model, "RowInError", "RowInError");
            // Runs after RowId and RowInError are named and before the table is attached, matching
            // the order the host path leaves them in.
            typeof(DataEntryValidation).GetMethod("UserDefinedColumns", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(model, null);

            var table = new DataTable();
            table.Columns.Add("Depth", typeof(double));
            table.Columns.Add("Code", typeof(string));
            table.Columns.Add("RowId", typeof(int));
            // Rows below fill only three columns, so this default keeps an unflagged row false
            // rather than DBNull, which the bool casts would fail on.
            table.Columns.Add(new DataColumn("RowInError", typeof(bool)) { DefaultValue = false });
            for (int i = 0; i < rows.Length; i++)
                table.Rows.Add(rows[i][0], rows[i][1], i + 1);

            Reflect.Set(model, "_mapInfoTable", table);
            Reflect.Set(model, "_metadataRules", rules);
            model.ApplyValidationRulesTable();
            return table;
        }

        [Fact]
        public void RowsOutsideNumericBoundsOrMissingRequiredValuesAreFlagged()
        {
            var rules = new MetadataRulesCollection();
            rules.Add("Depth", new MetadataRule("MinNumericValue", 0.0));
            rules.Add("Depth", new MetadataRule("MaxNumericValue", 100.0));
            rules.Add("Code", new MetadataRule("Nullable", false));

            // 150 is above the maximum and -1 below the minimum; the last row's empty Code counts
            // as a missing required value.
            DataTable table = Validate(rules,
                new object[] { 50.0, "A1" },
                new object[] { 150.0, "A2" },
                new object[] { -1.0, "A3" },
                new object[] { 10.0, "" });

            Assert.False((bool)table.Rows[0]["RowInError"]);
            Assert.Equal(string.Empty, table.Rows[0].RowError);
            Assert.True((bool)table.Rows[1]["RowInError"]);
            Assert.NotEqual(string.Empty, table.Rows[1].GetColumnError("Depth"));
            Assert.Contains("Depth", table.Rows[1].RowError);
            Assert.True((bool)table.Rows[2]["RowInError"]);
            Assert.True((bool)table.Rows[3]["RowInError"]);
            // Depth 10 is in range, so only the Code column carries an error on that row.
            Assert.Equal(string.Empty, table.Rows[3].GetColumnError("Depth"));
            Assert.NotEqual(string.Empty, table.Rows[3].GetColumnError("Code"));
        }

        [Theory]
        [InlineData("DH009", 1, "DH010")]
        [InlineData("A0009", 2, "A0011")]
        [InlineData("12", 5, "17")]
        [InlineData("", 1, "")]
        public void NewRowIdsIncrementTheNumberAfterThePrefix(string last, int increment, string next)
        {
            // The digits after the prefix keep their width, so A0009 plus 2 gives A0011; an
            // all-digit token has no prefix, and an empty one stays empty.
            Assert.Equal(next, AlphaNumericIncrement.GetAlphaNumericToken(last, increment));
        }
    }
}
