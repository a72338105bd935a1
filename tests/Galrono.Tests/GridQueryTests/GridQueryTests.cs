using System;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using Galrono.Windows.Forms;
using GridQuery;
using Xunit;

namespace Galrono.Tests.GridQueryTests
{
    [Collection("WinForms")]
    public class GridQueryTests
    {
        [Fact]
        public void Levels_KeepPercentileAndValueInStepOverTheGridRange()
        {
            // The form's constructor connects to the host (and ends the process when none runs), so
            // the form is built as its constructor does, without the connection.
            GridQueryForm form = (GridQueryForm)FormatterServices.GetUninitializedObject(typeof(GridQueryForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            foreach (string method in new[] { "InitializeComponent", "SetupLevelGrid" })
                typeof(GridQueryForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            // Grid range 100 to 300, so value = 100 + percentile * 2: percentile 25 gives 150,
            // value 250 gives 75.
            typeof(GridQueryForm).GetField("_dGridMin", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, 100.0);
            typeof(GridQueryForm).GetField("_dGridMax", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, 300.0);
            DataTable levels = (DataTable)Reflect.Get(form, "_dataTable");

            DataRow row = levels.NewRow();
            row["Percentile"] = 25.0;
            levels.Rows.Add(row);
            row = levels.NewRow();
            row["Value"] = 250.0;
            levels.Rows.Add(row);

            Assert.Equal(150.0, levels.Rows[0]["Value"]);
            Assert.Equal(75.0, levels.Rows[1]["Percentile"]);
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), levels.Rows[1]["Color"]);
            // A second level on the same value breaks the column's unique rule.
            row = levels.NewRow();
            // Percentile 75 maps to 250, the second row's value.
            row["Percentile"] = 75.0;
            Assert.Throws<ConstraintException>(() => levels.Rows.Add(row));
        }

        [Fact]
        public void Levels_StayInStepAfterAnEditBreaksTheUniqueRule()
        {
            GridQueryForm form = (GridQueryForm)FormatterServices.GetUninitializedObject(typeof(GridQueryForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            foreach (string method in new[] { "InitializeComponent", "SetupLevelGrid" })
                typeof(GridQueryForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            Reflect.Set(form, "_dGridMin", 100.0);
            Reflect.Set(form, "_dGridMax", 300.0);
            DataTable levels = (DataTable)Reflect.Get(form, "_dataTable");
            foreach (double percentile in new[] { 25.0, 75.0 })
            {
                DataRow row = levels.NewRow();
                row["Percentile"] = percentile;
                levels.Rows.Add(row);
            }

            // The first level moved onto the second one's value is refused.
            Assert.Throws<ConstraintException>(() => levels.Rows[0]["Percentile"] = 75.0);
            // Percentile 50 gives 200, so the refused edit left the row's value and percentile
            // still in step.
            levels.Rows[0]["Percentile"] = 50.0;
            Assert.Equal(200.0, levels.Rows[0]["Value"]);
        }
    }
}
