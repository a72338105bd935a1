using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;

namespace Galrono.Tests.DownholeDataDisplayTests
{
    public class ScreenLayoutTests
    {
        // The windows of 019, 021 and 086 as their designer code lays them out from the .resx, without the
        // constructor's host connection. 019's line and structure editors are left out: their designer code
        // draws a pen sample through dialogs.dll, which this machine lacks.
        [Theory]
        [InlineData("DownholeSolidClip.FormDownholeSolidClip, DownholeSolidClip")]
        [InlineData("SubsetDrillholes.SubsetDrillholeForm, SubsetDrillholes")]
        [InlineData("DownholeDataDisplay.FormDownholeData, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormDownholeDepthLabel, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormDownholeText, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormDownholeTraceShade, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormDownholeHistogram, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormHistogramOptions, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormLineOptions, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormTextOptions, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormOptions, DownholeDataDisplay")]
        [InlineData("DownholeDataDisplay.FormTreeSelector, DownholeDataDisplay")]
        public void EveryControlLiesInsideItsParentsClientArea(string formType)
        {
            Type type = Type.GetType(formType, true);
            Form form = (Form)FormatterServices.GetUninitializedObject(type);
            // The type's own constructor is skipped. Its base's parameterless constructor, public
            // or not, sets up the Form part.
            type.BaseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(form, null);
            type.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            List<string> outside = new List<string>();
            Collect(form, outside);
            form.Dispose();

            Assert.Empty(outside);
        }

        private static void Collect(Control parent, List<string> outside)
        {
            foreach (Control child in parent.Controls)
            {
                // Bounds and ClientRectangle are both in the parent's client coordinates, so a
                // child even partly past an edge is caught.
                if (!parent.ClientRectangle.Contains(child.Bounds))
                {
                    // Every offender is listed, so one failing run names them all.
                    outside.Add(child.Name + " " + child.Bounds + " in " + parent.Name + " " + parent.ClientRectangle);
                }
                // Nested containers are checked against their own client areas, not the form's.
                Collect(child, outside);
            }
        }
    }
}
