using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galrono.Export.ProcessTables;
using Galrono.Export.ProcessTables.UI;
using Xunit;

namespace Galrono.Tests.ExportProcessTables
{
    public class TableRulesTests
    {
        /// <summary>
        /// Builds a field whose name equals its alias, then applies the type and width through
        /// SetDisplayType.
        /// </summary>
        private static FieldInfo Field(ColumnType type, int? width, string alias)
        {
            FieldInfo f = new FieldInfo { Name = alias, Alias = alias, Width = width };
            f.SetDisplayType(type, width);
            return f;
        }

        [Fact]
        public void FieldRules_CheckCharWidthAndAlias()
        {
            Assert.True(Field(ColumnType.Char, 12, "HoleId").GetValidStatus().bValid);
            // A Char width of 12 passes, but 10 is not a multiple of 4.
            Assert.Equal("Field width must be divisible by \"4\".", Field(ColumnType.Char, 10, "HoleId").GetValidStatus().sError);
            // A width of 512 is valid only with double precision.
            FieldInfo wide = Field(ColumnType.Char, 512, "HoleId");
            wide.DoublePrecision = true;
            Assert.True(wide.GetValidStatus().bValid);
            wide.DoublePrecision = false;
            Assert.False(wide.GetValidStatus().bValid);
            // An alias fails if it starts with a digit or holds a space.
            Assert.False(Field(ColumnType.Float, null, "1st").GetValidStatus().bValid);
            Assert.False(Field(ColumnType.Float, null, "Au ppm").GetValidStatus().bValid);
        }

        [Fact]
        public void TableRule_CountsColumnsAgainstTheSingleOrDoubleLimit()
        {
            TableInfoVector table = new TableInfoVector { TableName = "Soils" };
            for (int i = 0; i < 20; i++)
                table.FieldsInfo.AddFieldInfo(Field(ColumnType.Char, 12, "F" + i));
            // 20 Char(12) fields take 60 columns: within 256 - 5, beyond 64 - 5
            Assert.True(table.GetValidStatus().bValid);
            // The first assertion passed against the 256 limit, so double precision is on by
            // default.
            table.DoublePrecision = false;
            ValidStatus status = table.GetValidStatus();
            Assert.False(status.bValid);
            // 20 fields of Char(12) take 20 × 3 = 60 columns. Adding 5 gives 65, which exceeds 64.
            Assert.Contains("[Soils] requires 65 columns", status.ErrorVerbose);
        }

        [Fact]
        public void TableList_ShowsVectorTablesWithTheirZColumns()
        {
            using (Form form = new Form())
            {
                TableList list = new TableList(null, TableList.Mode.CAEVector);
                form.Controls.Add(list);
                // Creating the control gives the list its handles before the tables are loaded.
                form.CreateControl();
                TableInfoVector table = new TableInfoVector { TableName = "Soils", Method = TableInfoVector.METHOD_TYPE.Constant, ZValue = "100" };
                table.FieldsInfo.AddFieldInfo(Field(ColumnType.Float, null, "Au"));
                list.LoadVectorTabs(new List<Galrono.Export.ProcessTables.TableInfo> { table });

                DataGridView grid = list.Controls.OfType<DataGridView>().First();
                Assert.Equal("Z Value", grid.Columns["ZValue"].HeaderText);
                Assert.True(grid.Columns.Contains("Valid"));
                bool requiredInError;
                // One valid table makes the state valid, and it starts selected.
                Assert.True(list.ValidTabsState(out requiredInError));
                Assert.Single(list.GetSelected());
            }
        }
    
        [Fact]
        public void TableList_ReloadedForAWindowWithoutVectorTablesDropsTheOldOnes()
        {
            using (Form form = new Form())
            {
                TableList list = new TableList(null, TableList.Mode.CAEVector);
                form.Controls.Add(list);
                form.CreateControl();
                list.LoadVectorTabs(new List<Galrono.Export.ProcessTables.TableInfo> { new TableInfoVector { TableName = "Soils" } });
                Assert.True(list.AnySelected());

                // Loading an empty list must clear the selection and the tables.
                list.LoadVectorTabs(new List<Galrono.Export.ProcessTables.TableInfo>());

                Assert.False(list.AnySelected());
                Assert.Empty(list.Tables);
            }
        }
    }
}
