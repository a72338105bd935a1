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
        private static readonly Type Info = typeof(FormFavouriteTables).GetNestedType("FavouriteInfo", BindingFlags.NonPublic);

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, without the host; the lists need none.
        private static FormFavouriteTables NewForm()
        {
            FormFavouriteTables form = (FormFavouriteTables)FormatterServices.GetUninitializedObject(typeof(FormFavouriteTables));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            foreach (string list in new[] { "_favouriteTables", "_favouriteWorkspaces", "_favouriteMBXs" })
                Set(form, list, Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(Info)));
            foreach (string source in new[] { "_tableBS", "_workspaceBS", "_mbxBS" })
                Set(form, source, new BindingSource());
            Call(form, "InitializeComponent");
            Call(form, "FormFavouriteTables_Load", null, EventArgs.Empty);
            form.CreateControl();
            return form;
        }

        private static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static object Get(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static object Call(object target, string name, params object[] args)
        {
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
                if (method.Name == name && method.GetParameters().Length == args.Length)
                    return method.Invoke(target, args);
            throw new MissingMethodException(name);
        }

        private static string Names(IList list)
        {
            string names = "";
            foreach (object item in list)
                names += item + " ";
            return names.Trim();
        }

        [Fact]
        public void SelectedFavouritesMoveUpAndDownKeepingTheirSelection()
        {
            FormFavouriteTables form = NewForm();
            IList tables = (IList)Get(form, "_favouriteTables");
            foreach (string name in new[] { "Roads", "Rivers", "Towns" })
            {
                object item = Activator.CreateInstance(Info, true);
                Info.GetProperty("Description").SetValue(item, name);
                Info.GetProperty("File").SetValue(item, "/data/" + name + ".tab");
                tables.Add(item);
            }
            DataGridView grid = (DataGridView)Get(form, "dataGridViewTables");
            form.CurrentType = FavouriteType.Table;
            Call(form, "FillFavouritesList");
            grid.ClearSelection();
            grid.Rows[2].Selected = true;

            Call(form, "MoveSelectedUp");
            Assert.Equal("Roads Towns Rivers", Names(tables));
            Assert.True(grid.Rows[1].Selected);

            Call(form, "MoveSelectedUp");
            Call(form, "MoveSelectedUp");
            Assert.Equal("Towns Roads Rivers", Names(tables));

            Call(form, "MoveSelectedDown");
            Assert.Equal("Roads Towns Rivers", Names(tables));
            form.Dispose();
        }
    }
}
