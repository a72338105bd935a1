using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SectionManager;
using Xunit;

namespace Galrono.Tests.SectionManagerTests
{
    public class SectionManagerTests
    {
        [Fact]
        public void SettingsOfferTheSubfolderChoiceOnlyWhenNewSectionsAreAdded()
        {
            // With AddNewSections off, neither placement choice applies, so both radio buttons are
            // disabled. With it on, both are enabled.
            using (FormSettings form = new FormSettings())
            {
                RadioButton root = Reflect.Get<RadioButton>(form, "radioButtonAddToRoot");
                RadioButton folder = Reflect.Get<RadioButton>(form, "radioButtonAddInDirectory");

                form.AddNewSections = false;
                Assert.False(root.Enabled || folder.Enabled);
                form.AddNewSections = true;
                Assert.True(root.Enabled && folder.Enabled);

                form.AddSectionInSubDirectory = true;
                Assert.True(form.AddSectionInSubDirectory);
                // Setting false ticks the root button rather than only unticking the folder one.
                form.AddSectionInSubDirectory = false;
                Assert.True(root.Checked);
                Assert.False(form.AddSectionInSubDirectory);
            }
        }

        // The clip dialog's rows and their styles are one list: row i is clipped with style i.
        [Fact]
        public void RemovingAModelFileRemovesItsStyleWithIt()
        {
            using (FormClip3DVector form = new FormClip3DVector(null))
            {
                DataGridView grid = Reflect.Get<DataGridView>(form, "dataGridViewFiles");
                List<StyleLibraryEntry> styles = Reflect.Get<List<StyleLibraryEntry>>(form, "_styles");
                foreach (string file in new[] { "a.dxf", "b.dxf", "c.dxf" })
                {
                    grid.Rows.Add(new object[] { file, "/models" });
                    styles.Add(StyleLibraryEntry.NewRegion(file, "/models", Color.Black, Color.Transparent, 1, Color.Black, 2, 1));
                }
                // Only the middle row is selected. The style list must lose index 1 as well, or
                // each remaining row would be clipped with its neighbour's style.
                grid.ClearSelection();
                grid.Rows[1].Selected = true;

                Reflect.Call(form, "buttonRemove_Click");
                Assert.Equal(new[] { "a.dxf", "c.dxf" }, new[] { (string)grid.Rows[0].Cells[0].Value, (string)grid.Rows[1].Cells[0].Value });
                Assert.Equal(new[] { "a.dxf", "c.dxf" }, styles.ConvertAll(s => s.ID).ToArray());
            }
        }

        // While a run goes on the cancel button reads Abort and only asks the run to stop.
        [Fact]
        public void CancelAbortsARunningClipAndOtherwiseCloses()
        {
            using (FormClip3DVector form = new FormClip3DVector(null))
            {
                Button cancel = Reflect.Get<Button>(form, "cancelBtn");
                BackgroundWorker worker = Reflect.Get<BackgroundWorker>(form, "backgroundWorker");
                bool closed = false;
                form.FormClosed += (s, e) => closed = true;
                // The form is shown so that closing it from the handler raises FormClosed.
                form.Show();

                // The handler decides by the button's text, so setting the text is enough to take
                // the Abort path without starting the worker.
                cancel.Text = "Abort";
                Reflect.Call(form, "cancelBtn_Click");
                Assert.True(worker.CancellationPending);
                Assert.False(closed);

                cancel.Text = "Close";
                Reflect.Call(form, "cancelBtn_Click");
                Assert.True(closed);
            }
        }

        /// <summary>
        /// Previews are cached per style type. A pen width change leaves the brush image as it was,
        /// and a brush pattern change makes a new one. All has no preview and gives null.
        /// </summary>
        [Fact]
        public void StylePreviewsAreCachedUntilTheirOwnSettingsChange()
        {
            StyleLibraryEntry style = StyleLibraryEntry.NewRegion("pit", "", Color.Red, Color.Transparent, 2, Color.Black, 2, 1);
            Bitmap brush = style.GetImage(StyleLibraryEntry.StyleType.Brush);
            Assert.NotNull(brush);
            style.PenWidth = 3;
            Assert.Same(brush, style.GetImage(StyleLibraryEntry.StyleType.Brush));
            style.BrushPattern = 3;
            Assert.NotSame(brush, style.GetImage(StyleLibraryEntry.StyleType.Brush));
            Assert.Null(style.GetImage(StyleLibraryEntry.StyleType.All));
        }

        [Fact]
        public void SymbolStylesAreKeptDrawable()
        {
            // NewSymbol corrects values it cannot draw. A size of 120000 comes back as 12, a tab
            // code becomes '$', an empty font name becomes MapInfo Symbols, and the background
            // reads Transparent.
            StyleLibraryEntry symbol = StyleLibraryEntry.NewSymbol("s", "", Color.Red, Color.Black, '\t', "", 120000);
            Assert.Equal(12, symbol.SymbolSize);
            Assert.Equal('$', symbol.SymbolCode);
            Assert.Equal(Color.Transparent, symbol.SymbolBackground);
            Assert.Equal("MapInfo Symbols", symbol.SymbolFontName);
            // A size of 0 falls back to 10.
            Assert.Equal(10, StyleLibraryEntry.NewSymbol("s", "", Color.Red, Color.White, 'A', "Arial", 0).SymbolSize);
        }
    }
}
