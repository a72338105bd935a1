using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using ImageUtility.UI;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.ImageUtilityTests
{
    public class ImageUtilityTests
    {
        // Plays the host's part for a selection of objects, each given by its object type and
        // its four geography values (min x, min y, max x, max y).
        private class SelectionHost : DMapInfo
        {
            public List<double[]> Rows = new List<double[]>();
            public List<string> Done = new List<string>();
            private int _row;

            public string Eval(string expression)
            {
                Match m = Regex.Match(expression, @"^Format\$\(ObjectGeography\(_clipObj, (\d)\)");
                if (m.Success)
                    return Rows[_row][int.Parse(m.Groups[1].Value)].ToString("R");
                switch (expression)
                {
                    case "SelectionInfo(2)": return "Query1";
                    case "TableInfo(Query1, 8)": return Rows.Count.ToString();
                    case "ObjectInfo(_clipObj, 1)": return Rows[_row][0].ToString();
                }
                return "";
            }

            public void Do(string command)
            {
                Done.Add(command);
                Match m = Regex.Match(command, @"^Fetch Rec (\d+) From Query1$");
                if (m.Success)
                    _row = int.Parse(m.Groups[1].Value) - 1;
            }

            public object MBApplications { get { return null; } }
        }

        // The constructor connects to the host (and ends the process when none runs), so the form
        // is built as its constructor does, with a connection to the host above and one image
        // table listed and selected.
        private static ImageReproject NewForm(string mode, SelectionHost host)
        {
            ImageReproject form = (ImageReproject)FormatterServices.GetUninitializedObject(typeof(ImageReproject));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            foreach (FieldInfo field in typeof(ImageReproject).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (field.FieldType.IsGenericType)
                    field.SetValue(form, Activator.CreateInstance(field.FieldType));
            Reflect.Set(form, "backgroundWorker1", new BackgroundWorker());
            Reflect.Call(form, "InitializeComponent");
            Reflect.Call(form, "SetupUI", (object)new[] { mode });
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);

            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            object info = Activator.CreateInstance(typeof(ImageReproject).Assembly.GetType("ImageUtility.ImageInfo"), true);
            info.GetType().GetField("strTableName").SetValue(info, "Photo");
            info.GetType().GetField("strPathFileTAB").SetValue(info, Path.Combine(dir, "Photo.tab"));
            info.GetType().GetField("strPathFileIMG").SetValue(info, Path.Combine(dir, "Photo.png"));
            ((IList)Reflect.Get(form, "listImageInfo")).Add(info);
            ListBox images = (ListBox)Reflect.Get(form, "lstImageTables");
            images.Items.Add("Photo");
            images.SetSelected(0, true);
            ((TextBox)Reflect.Get(form, "textScale")).Text = "50";
            ((ComboBox)Reflect.Get(form, "cmbFormat")).SelectedIndex = 2;
            ((RadioButton)Reflect.Get(form, "rbImageFolder")).Checked = true;
            return form;
        }

        [Fact]
        public void Clip_PassesTheSelectedRegionsAsPolygonText_AndThePackedBackground()
        {
            SelectionHost host = new SelectionHost();
            host.Rows.Add(new double[] { (int)ObjectType.Rect, 1, 2, 11, 7 });
            host.Rows.Add(new double[] { (int)ObjectType.Line, 0, 0, 5, 5 });
            ImageReproject form = NewForm("clip", host);
            ComboBox polygons = (ComboBox)Reflect.Get(form, "cmbPolygonTables");
            polygons.Items.Add("* Selection *");
            polygons.SelectedIndex = 0;
            ((ColorButton)Reflect.Get(form, "btnClipColour")).Color = Color.FromArgb(200, 100, 50);

            Reflect.Call(form, "doProcessing");

            Assert.Equal("Image Clip", form.Text);
            Assert.Equal("POLYSTART 1 2 1 7 11 7 11 2 1 2 POLYEND", Reflect.Get(form, "m_sFileVec"));
            Assert.Contains("Set CoordSys Table Photo", host.Done);
            Assert.Equal(0, Reflect.Get(form, "m_nClipOutside"));
            Assert.Equal(13132850, Reflect.Get(form, "m_nNullRGB"));
            Assert.Equal(255, Reflect.Get(form, "m_nNullOpacity"));
            Assert.Equal("_clipped", Reflect.Get(form, "m_sSuffix"));
            Assert.Equal(".png", Reflect.Get(form, "m_sOutputExt"));
            Assert.Equal(50.0, Reflect.Get(form, "m_dScale"));
        }

        [Fact]
        public void Clip_ReadsTheSelectionInTheCoordSysOfTheSelectedImage()
        {
            SelectionHost host = new SelectionHost();
            host.Rows.Add(new double[] { (int)ObjectType.Rect, 1, 2, 11, 7 });
            ImageReproject form = NewForm("clip", host);
            // A second image is listed and it alone is selected.
            object info = Activator.CreateInstance(typeof(ImageReproject).Assembly.GetType("ImageUtility.ImageInfo"), true);
            info.GetType().GetField("strTableName").SetValue(info, "Scan");
            info.GetType().GetField("strPathFileTAB").SetValue(info, Path.Combine(Path.GetTempPath(), "Scan.tab"));
            info.GetType().GetField("strPathFileIMG").SetValue(info, Path.Combine(Path.GetTempPath(), "Scan.png"));
            ((IList)Reflect.Get(form, "listImageInfo")).Add(info);
            ListBox images = (ListBox)Reflect.Get(form, "lstImageTables");
            images.Items.Add("Scan");
            images.SetSelected(0, false);
            images.SetSelected(1, true);
            ComboBox polygons = (ComboBox)Reflect.Get(form, "cmbPolygonTables");
            polygons.Items.Add("* Selection *");
            polygons.SelectedIndex = 0;

            Reflect.Call(form, "doProcessing");

            Assert.Contains("Set CoordSys Table Scan", host.Done);
        }

        [Fact]
        public void Reproject_PassesTheProjectionAndMethod_AndWhiteForATransparentBackground()
        {
            ImageReproject form = NewForm("-reproject", new SelectionHost());
            ((TextBox)Reflect.Get(form, "projectionLabel")).Text = "Longitude / Latitude";
            Reflect.Set(form, "_strProjectionDst", "CoordSys Earth Projection 1, 104");
            form.cmbInterpolation.SelectedIndex = 1;
            ((ColorButton)Reflect.Get(form, "btnNullColour")).Color = Color.Transparent;

            Reflect.Call(form, "doProcessing");

            Assert.Equal("Image Reproject", form.Text);
            Assert.Equal("CoordSys Earth Projection 1, 104", Reflect.Get(form, "m_sProjOut"));
            Assert.Equal(2, Reflect.Get(form, "m_nMethod"));
            Assert.Equal(0, Reflect.Get(form, "m_nGridShift"));
            Assert.Equal(0xFFFFFF, Reflect.Get(form, "m_nNullRGB"));
            Assert.Equal(0, Reflect.Get(form, "m_nNullOpacity"));
            Assert.Equal("_reproject", Reflect.Get(form, "m_sSuffix"));
        }

        [Fact]
        public void OutputSize_FollowsTheScale_AndFlagsBadImages()
        {
            ImageReproject form = NewForm("clip", new SelectionHost());
            TextBox scale = (TextBox)Reflect.Get(form, "textScale");
            Assert.Equal("500 x 320", Reflect.Call(form, "calculateUse", 1001, 640, 0, 0));
            Assert.Equal("500 x 320 (not rectified)", Reflect.Call(form, "calculateUse", 1001, 640, 0, -19));
            Assert.Equal("0 x 320 (error)", Reflect.Call(form, "calculateUse", 1, 640, -20, 0));
            scale.Text = "150";
            Assert.Equal("error", Reflect.Call(form, "calculateUse", 10, 10, 0, 0));
            scale.Text = "x";
            Assert.Equal("error", Reflect.Call(form, "calculateUse", 10, 10, 0, 0));
        }

        [Fact]
        public void ImageHeader_ReadsKeyValuePairs()
        {
            ImageReproject form = NewForm("clip", new SelectionHost());
            Assert.Equal(480, Reflect.Call(form, "getKeyInt", "width:640\nheight:480\nrecterr:-19\n", "height"));
            Assert.Equal("-19", Reflect.Call(form, "getKeyValue", "width:640\nheight:480\nrecterr:-19\n", "recterr"));
        }
    }
}
