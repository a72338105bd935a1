using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using Galrono;
using Interop.MapInfo;
using TableValidator.Data;
using Xunit;

namespace Galrono.Tests.TableValidatorTests
{
    public class SetupTableFieldsTests
    {
        // Plays the host for a writable table; the metadata commands it is sent are kept.
        private class MetadataHost : DMapInfo
        {
            public List<string> Commands = new List<string>();
            /// <summary>
            /// Only the read-only query is answered, with FALSE, so the table counts as writable;
            /// every other expression gets an empty string.
            /// </summary>
            public string Eval(string expression) { return expression.Contains("IsReadOnly") ? "FALSE" : ""; }
            public void Do(string command) { Commands.Add(command); }
            public object MBApplications { get { return null; } }
        }

        private static string Setting(string name)
        {
            // The column names come from the product's own settings, so the test still holds if
            // they are renamed there.
            object settings = typeof(SetupTableFields).Assembly.GetType("TableValidator.Properties.Settings").GetProperty("Default").GetValue(null);
            return (string)settings.GetType().GetProperty(name).GetValue(settings);
        }

        [Fact]
        public void SaveTableMetadata_KeepsTheFractionOfAFloatIncrement()
        {
            MetadataHost host = new MetadataHost();
            var model = (SetupTableFields)FormatterServices.GetUninitializedObject(typeof(SetupTableFields));
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(model, "_mapInfo", mapInfo);
            Reflect.Set(model, "_activeTableName", "Rocks");
            DataTable table = (DataTable)Reflect.Call(model, "CreateBlankTableMetadata", "Rocks");
            DataRow row = table.NewRow();
            row[Setting("FieldColumnName")] = "Depth";
            row[Setting("FieldColumnDataType")] = "Float";
            // A fractional increment on a Float field is the case under test.
            row[Setting("MetadataRuleIncrement")] = 0.5;
            table.Rows.Add(row);
            Reflect.Set(model, "_tableMetadata", table);

            Assert.True(model.SaveTableMetadata());

            // Exactly one SetKey must carry this field's increment, and its value must read 0.5
            // with the fraction kept.
            Assert.Single(host.Commands, c => c.Contains("SetKey") && c.EndsWith("Depth\\" + Setting("MetadataRuleIncrement") + "\" To \"0.5\""));
        }
    }
}
