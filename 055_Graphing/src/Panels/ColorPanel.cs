using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// The colour panel: the colour table used to colour points, a bar telling how the points
    /// were last classified (a legend title, or a colour ramp from min to max) above the bin
    /// grid, and the edits of the selected points' colour, size and symbol.
    /// </summary>
    public class ColorPanel : UserControl
    {
        public enum ColoringType { Group, Linear }
        public enum BinElementType { Color, Size, Symbol }

        private readonly Label _labelTitle = new Label();
        private readonly Panel _binBar = new Panel();
        private readonly BinDisplay _binDisplay = new BinDisplay();
        private Color[] _colorTable;
        private ColoringType _coloringType = ColoringType.Group;
        private string _min = string.Empty;
        private string _max = string.Empty;
        private int _tableID;

        public ColorPanel()
        {
            _labelTitle.Dock = DockStyle.Top;
            _labelTitle.Height = 18;
            _binBar.Dock = DockStyle.Top;
            _binBar.Height = 20;
            _binBar.Visible = false;
            _binBar.Paint += BinBar_Paint;
            _binDisplay.Dock = DockStyle.Fill;
            Controls.Add(_binDisplay);
            Controls.Add(_binBar);
            Controls.Add(_labelTitle);
            ColorTableMaxSize = 32;
        }

        /// <summary>The colours given to classes, first to last.</summary>
        public Color[] ColorTable { get { return _colorTable; } set { _colorTable = value; } }
        /// <summary>True when the table came from a colour table file.</summary>
        public bool ColorTableLoaded { get; set; }
        /// <summary>The size of the default colour table.</summary>
        public int ColorTableMaxSize { get; set; }

        #region Colour table
        /// <summary>A rainbow of count colours from blue through green and yellow to red.</summary>
        public void BuildDefaultColorTable(int count, bool replaceLoaded)
        {
            if (ColorTableLoaded && !replaceLoaded)
                return;
            // At least two colours, so the divisor count - 1 below is never zero. With count 5 the
            // hues are 240, 180, 120, 60 and 0: blue first, red last.
            count = Math.Max(2, count);
            _colorTable = new Color[count];
            for (int i = 0; i < count; i++)
            {
                // hue 240 (blue) down to 0 (red)
                double hue = 240.0 * (count - 1 - i) / (count - 1);
                _colorTable[i] = FromHue(hue);
            }
            ColorTableLoaded = false;
        }

        private static Color FromHue(double hue)
        {
            double h = hue / 60.0;
            // x is the second colour channel within the 60-degree sector. For hue 90, h = 1.5 and
            // x = 1 - |1.5 - 1| = 0.5, so r = 0.5 and g = 1. Only hues 0 to 240 are reached, so
            // the last branch covers h from 3 to 4, and 240 gives pure blue.
            double x = 1 - Math.Abs(h % 2 - 1);
            double r = 0, g = 0, b = 0;
            if (h < 1) { r = 1; g = x; }
            else if (h < 2) { r = x; g = 1; }
            else if (h < 3) { g = 1; b = x; }
            else { g = x; b = 1; }
            return Color.FromArgb(255, (int)(r * 255), (int)(g * 255), (int)(b * 255));
        }

        /// <summary>Makes sure there is a table: the loaded one, else a default one of count colours.</summary>
        public void InitColorTable(int count)
        {
            // A table that was not loaded from a file is rebuilt on every call, with at least
            // ColorTableMaxSize colours.
            if (_colorTable == null || !ColorTableLoaded)
                BuildDefaultColorTable(Math.Max(count, ColorTableMaxSize), true);
        }

        /// <summary>Loads a colour table file; an empty path goes back to the default table.</summary>
        public void LoadColorLUT(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                BuildDefaultColorTable(ColorTableMaxSize, true);
                return;
            }
            Color[] colors = Grid.LoadColorTable(null, path, true);
            // An empty result keeps the current table and its loaded flag.
            if (colors.Length > 0)
            {
                _colorTable = colors;
                ColorTableLoaded = true;
            }
        }

        /// <summary>The step through the table that spreads a span (a count of classes, or a value range) over it.</summary>
        public float GetColorIndexShift(float span)
        {
            InitColorTable(ColorTableMaxSize);
            if (span <= 0)
                return 0;
            // With 32 colours and a span of 31 the step is 1, so class i gets colour i. With a
            // span of 10 the step is 3.1, so class 10 gets colour 31.
            return (_colorTable.Length - 1) / span;
        }

        public Color GetColorAtIndex(float index)
        {
            InitColorTable(ColorTableMaxSize);
            if (float.IsNaN(index))
                index = 0;
            // The index is rounded and then clamped, so an index past either end gets the first or
            // last colour.
            int i = (int)Math.Round(index);
            return _colorTable[Math.Max(0, Math.Min(_colorTable.Length - 1, i))];
        }
        #endregion

        #region Bin bar
        /// <summary>Shows how the points were grouped by a field.</summary>
        public void SetBinBar(ColoringType type, BinElementType element, string field)
        {
            SetBinBar(type, DataManager.Instance.CurrentTable, string.Empty, string.Empty, field, element, field);
        }

        /// <summary>Shows how the points were classed; a linear colouring shows its ramp from min to max.</summary>
        public void SetBinBar(ColoringType type, DataManagerItem tableInfo, string min, string max, string label, BinElementType element, string field)
        {
            // Labels and panels are changed below, so a call from another thread is run on the UI
            // thread and waits there until it finishes.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { SetBinBar(type, tableInfo, min, max, label, element, field); });
                return;
            }
            _coloringType = type;
            _min = min;
            _max = max;
            _labelTitle.Text = label;
            // Only a linear colouring has a ramp to draw. Size and symbol classes show just the
            // title.
            _binBar.Visible = type == ColoringType.Linear && element == BinElementType.Color;
            _binBar.Invalidate();
            switch (element)
            {
                case BinElementType.Color: _binDisplay.ShowDescriptionType = BinDisplay.DesciptionColumn.Color; break;
                case BinElementType.Size: _binDisplay.ShowDescriptionType = BinDisplay.DesciptionColumn.Size; break;
                case BinElementType.Symbol: _binDisplay.ShowDescriptionType = BinDisplay.DesciptionColumn.Texture; break;
            }
            if (tableInfo != null)
                _binDisplay.TableID = _tableID = tableInfo.ID;
            UpdateBinDisplay();
        }

        private void BinBar_Paint(object sender, PaintEventArgs e)
        {
            if (_coloringType != ColoringType.Linear || _colorTable == null)
                return;
            Rectangle r = _binBar.ClientRectangle;
            // The +1 on each fill width overlaps the next colour, so fractional widths leave no
            // gaps between them.
            float width = (float)r.Width / _colorTable.Length;
            for (int i = 0; i < _colorTable.Length; i++)
                using (Brush brush = new SolidBrush(_colorTable[i]))
                    e.Graphics.FillRectangle(brush, i * width, 0, width + 1, r.Height);
            TextRenderer.DrawText(e.Graphics, _min, Font, r, Color.Black, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(e.Graphics, _max, Font, r, Color.Black, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        public void UpdateBinDisplay()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)UpdateBinDisplay);
                return;
            }
            DataManagerItem item = DataManager.Instance.CurrentTable;
            // The display's table is replaced only when the current table has changed. Otherwise
            // its bins are refreshed in place.
            if (item != null && _tableID != item.ID)
                _binDisplay.TableID = _tableID = item.ID;
            else
                _binDisplay.UpdateBins();
        }
        #endregion

        #region Points
        private static IEnumerable<IPointData> AllPoints()
        {
            return DataManager.Instance.Items.Where(i => i.Points != null).SelectMany(i => i.Points);
        }

        private static IEnumerable<IPointData> SelectedPoints()
        {
            return DataManager.Instance.Items.Where(i => i.Points != null).SelectMany(i => i.Points.Selected).ToArray();
        }

        private void SetSelected(Action<IPointData> set, string text, IProgressCallback progress)
        {
            // The points are collected first, so their count is known before progress begins.
            IPointData[] points = SelectedPoints().ToArray();
            if (progress != null)
            {
                progress.Begin(0, points.Length);
                progress.SetText(text);
            }
            for (int i = 0; i < points.Length; i++)
            {
                set(points[i]);
                // Progress is stepped about DEFAULT_UPDATE_COUNT times in all. Max(1, ...) keeps
                // the modulus above zero when there are fewer points than that.
                if (progress != null && i % Math.Max(1, points.Length / Util.DEFAULT_UPDATE_COUNT) == 0)
                    progress.StepTo(i);
            }
            if (progress != null)
                progress.End();
            UpdateBinDisplay();
        }

        public void SelectionColor(Color color, IProgressCallback progress)
        {
            SetSelected(p => p.Color = color, Resource.ProgressColorGroup, progress);
        }

        public void SelectionSize(float size, IProgressCallback progress)
        {
            SetSelected(p => p.Size = size, Resource.ProgressColorGroup, progress);
        }

        public void SelectionTexture(int textureIndex, IProgressCallback progress)
        {
            SetSelected(p => p.TextureIndex = textureIndex, Resource.ProgressColorGroup, progress);
        }

        public void SelectionClear()
        {
            foreach (DataManagerItem item in DataManager.Instance.Items)
                if (item.Points != null)
                    item.Points.SelectClear();
        }

        public void SelectionInvert()
        {
            // This covers the points of every table, not only the current one.
            foreach (IPointData point in AllPoints())
                point.Selected = !point.Selected;
        }

        /// <summary>Puts every point of the table back in its table's default bin.</summary>
        public void ColorClear(DataManagerItem item, IProgressCallback progress)
        {
            // item and item.Points must not be null.
            if (progress != null)
                progress.Begin(0, item.Points.Count);
            int n = 0;
            foreach (IPointData point in item.Points)
            {
                point.Bin = BinManager.GetBin(item.ID);
                // n is counted before the check, so a step reports the number of points already
                // done.
                if (progress != null && ++n % Math.Max(1, item.Points.Count / Util.DEFAULT_UPDATE_COUNT) == 0)
                    progress.StepTo(n);
            }
            if (progress != null)
                progress.End();
            _labelTitle.Text = string.Empty;
            _binBar.Visible = false;
            UpdateBinDisplay();
        }

        /// <summary>Gives each point its own colour from the table.</summary>
        public void ColorPointsUnique(Points points, IProgressCallback progress)
        {
            // With one point the span is still 1 and the point takes colour 0. With no points the
            // loop does nothing.
            float shift = GetColorIndexShift(Math.Max(1, points.Count - 1));
            int i = 0;
            foreach (IPointData point in points)
                point.Color = GetColorAtIndex(i++ * shift);
            UpdateBinDisplay();
        }

        /// <summary>Writes each point's class (its bin description) into a new column of the current table.</summary>
        private void SaveGroupsToColumn(string defaultName, Func<BinData, string> description)
        {
            DataManagerItem item = DataManager.Instance.CurrentTable;
            if (item == null)
            {
                Util.AlertUser(Resource.NoCurrentTableSet);
                return;
            }
            // A cancelled dialog or a blank name returns without changing anything.
            string column = Microsoft.VisualBasic.Interaction.InputBox("Name of the new column:", Application.ProductName, defaultName);
            if (string.IsNullOrEmpty(column))
                return;
            // If a column with this name already exists, it is reused and its values are
            // overwritten.
            if (item.Table.Columns.IndexOf(column) < 0)
                item.Table.Columns.Add(column, typeof(string));
            int index = item.Table.Columns.IndexOf(column);
            item.Table.BeginUpdate();
            foreach (IPointData point in item.Points)
                item.Table[point.Key, index] = point.Bin == null ? null : description(point.Bin);
            item.Table.EndUpdate();
            // The field list is refreshed so the new column appears in it.
            GraphingForm.Instance.TablePanel.UpdateFieldList();
        }

        public void SaveColorGroupsToColumn()
        {
            SaveGroupsToColumn("Colour", b => b.DescriptionColor);
        }

        public void SaveSizeGroupsToColumn()
        {
            SaveGroupsToColumn("Size", b => b.DescriptionSize);
        }

        public void SaveSymbolGroupsToColumn()
        {
            SaveGroupsToColumn("Symbol", b => b.DescriptionTexture);
        }
        #endregion
    }
}
