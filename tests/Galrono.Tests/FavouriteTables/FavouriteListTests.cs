using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using FavouriteTables;
using Galrono.Windows.Forms;
using Xunit;

namespace Galrono.Tests.FavouriteTables
{
    public class FavouriteListTests
    {
        /// <summary>
        /// FavouriteInfo is private and nested, so it is reached through reflection.
        /// </summary>
        private static readonly Type Info = typeof(FormFavouriteTables).GetNestedType("FavouriteInfo", BindingFlags.NonPublic);

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, without the host; the lists need none.
        private static FormFavouriteTables NewForm()
        {
            FormFavouriteTables form = (FormFavouriteTables)FormatterServices.GetUninitializedObject(typeof(FormFavouriteTables));
            // Runs only the base constructor on the uninitialized form.
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            foreach (string list in new[] { "_favouriteTables", "_favouriteWorkspaces", "_favouriteMBXs" })
                Reflect.Set(form, list, Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(Info)));
            foreach (string source in new[] { "_tableBS", "_workspaceBS", "_mbxBS" })
                Reflect.Set(form, source, new BindingSource());
            Reflect.Call(form, "InitializeComponent");
            Reflect.Call(form, "FormFavouriteTables_Load", null, EventArgs.Empty);
            form.CreateControl();
            return form;
        }

        private static string Names(IList list)
        {
            string names = "";
            // Relies on each item's ToString giving its description.
            foreach (object item in list)
                names += item + " ";
            return names.Trim();
        }

        [Fact]
        public void SelectedFavouritesMoveUpAndDownKeepingTheirSelection()
        {
            FormFavouriteTables form = NewForm();
            IList tables = (IList)Reflect.Get(form, "_favouriteTables");
            foreach (string name in new[] { "Roads", "Rivers", "Towns" })
            {
                object item = Activator.CreateInstance(Info, true);
                Info.GetProperty("Description").SetValue(item, name);
                Info.GetProperty("File").SetValue(item, "/data/" + name + ".tab");
                tables.Add(item);
            }
            DataGridView grid = (DataGridView)Reflect.Get(form, "dataGridViewTables");
            form.CurrentType = FavouriteType.Table;
            Reflect.Call(form, "FillFavouritesList");
            grid.ClearSelection();
            // Selects Towns, the last row.
            grid.Rows[2].Selected = true;

            // The item moves one place up, and the selection follows it to row 1.
            Reflect.Call(form, "MoveSelectedUp");
            Assert.Equal("Roads Towns Rivers", Names(tables));
            Assert.True(grid.Rows[1].Selected);

            Reflect.Call(form, "MoveSelectedUp");
            // The second move brings Towns to the top, where the third changes nothing.
            Reflect.Call(form, "MoveSelectedUp");
            Assert.Equal("Towns Roads Rivers", Names(tables));

            Reflect.Call(form, "MoveSelectedDown");
            Assert.Equal("Roads Towns Rivers", Names(tables));
            form.Dispose();
        }
    }
}
