using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace LocalGrid
{
    /// <summary>
    /// Lays out a local survey grid (lines of numbered pegs) from a base point given in map and
    /// site coordinates, and writes the pegs, and optionally the lines, to tables in the host.
    /// </summary>
    public partial class LocalGridForm : UtilityForm
    {
        // The host's unit abbreviations, in the order of the unit items in the list.
        private static readonly string[] _units = { "cm", "ch", "ft", "in", "km", "li", "m", "mi", "mm", "nmi", "rd", "survey ft", "yd" };
        private AdvancedOptions _advancedOptions = new AdvancedOptions();

        public LocalGridForm()
        {
            InitializeComponent();

            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        private void LocalGridForm_Load(object sender, EventArgs e)
        {
            comboUnits.Items.AddRange(new object[] { Resource.ItemCentimeters, Resource.ItemChains, Resource.ItemFeet, Resource.ItemInches,
                Resource.ItemKilometers, Resource.ItemLinks, Resource.ItemMeters, Resource.ItemMiles, Resource.ItemMillimeters,
                Resource.ItemNauticalMiles, Resource.ItemRods, Resource.ItemSurveyFeet, Resource.ItemYards });
            // Relies on the items being added in _units order. Metres are the default.
            comboUnits.SelectedIndex = Array.IndexOf(_units, "m");
            comboSide.Items.AddRange(Enum.GetNames(typeof(GridDirection)));
            comboSide.SelectedIndex = 0;
            labelMap.Text = Resource.LabelMap1;
            labelLocal.Text = Resource.LabelLocal1;
            labelSaveGrid.Text = Resource.LabelSaveGrid;
            // Sets the labels and the line-file controls for the starting state, since these
            // handlers do not run until a box changes.
            radioBaseLine_CheckedChanged(null, EventArgs.Empty);
            checkLineFile_CheckedChanged(null, EventArgs.Empty);
        }

        private void radioBaseLine_CheckedChanged(object sender, EventArgs e)
        {
            bool baseLine = radioBaseLine.Checked;
            labelAngle.Text = baseLine ? Resource.LabelAngleBaseLine : Resource.LabelAngleTraverse;
            labelNumPegs.Text = baseLine ? Resource.LabelNumPegsBase : Resource.LabelNumPegsTraverse;
            labelSide.Text = baseLine ? Resource.LabelSideOfBase : Resource.LabelSideOfTraverse;
        }

        private void checkLineFile_CheckedChanged(object sender, EventArgs e)
        {
            textLineFile.Enabled = buttonLineFile.Enabled = checkLineFile.Checked;
        }

        private void buttonPointFile_Click(object sender, EventArgs e)
        {
            SelectFile(textPointFile, Resource.FileOutputPoints_0);
        }

        private void buttonLineFile_Click(object sender, EventArgs e)
        {
            SelectFile(textLineFile, Resource.FileOutputLines_0);
        }

        private void SelectFile(TextBox box, string title)
        {
            saveFileDialog.Title = title;
            saveFileDialog.Filter = String.Format(Resource.FileFilterTab, "MapInfo", "tab");
            saveFileDialog.FileName = box.Text;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                box.Text = saveFileDialog.FileName;
        }

        private void buttonAdvanced_Click(object sender, EventArgs e)
        {
            using (FormAdvancedOptions form = new FormAdvancedOptions(_advancedOptions))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    _advancedOptions = form.Options;
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            LocalGridLayoutOptions options = ReadOptions();
            if (options == null)
                return;
            // The line file is null when not wanted and is skipped. Declining any overwrite stops
            // before anything is written.
            foreach (string file in new[] { options.GridPointFile, options.CreateLineFile ? options.GridLineFile : null })
            {
                if (file != null && File.Exists(file) && AlertUser(String.Format(Resource.FileOverwrite_0, file), MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;
            }
            if (!CreateGrid(options))
                AlertUser(Resource.Error + " " + _mapInfo.LastErrorDescription());
        }

        /// <summary>
        /// Reads and checks the form's values; null (with the faults marked) when any is wrong.
        /// </summary>
        private LocalGridLayoutOptions ReadOptions()
        {
            LocalGridLayoutOptions o = new LocalGridLayoutOptions();
            bool ok = true;
            o.BaseLine = radioBaseLine.Checked;
            // &= evaluates every read, so each bad box is marked, not just the first.
            ok &= ReadNumber(textXMap, false, out o.XMap);
            ok &= ReadNumber(textYMap, false, out o.YMap);
            ok &= ReadNumber(textXLocal, false, out o.XLocal);
            ok &= ReadNumber(textYLocal, false, out o.YLocal);
            ok &= ReadNumber(textScale, true, out o.ScaleFactor);
            ok &= ReadNumber(textPegSpacing, true, out o.PegSpacing);
            ok &= ReadNumber(textLineSpacing, true, out o.LineSpacing);
            // A failed read has already set its own error and a good read has cleared it, so only
            // the range test is added here. The angle must lie from 0 to 90 inclusive.
            if (ReadNumber(textAngle, false, out o.Angle) && (o.Angle < 0 || o.Angle > 90))
                _errorProvider.SetError(textAngle, o.BaseLine ? Resource.ErrorBaselineAngleMustBeBetween : Resource.ErrortraverseLineAngleMustBeBetween);
            ok &= _errorProvider.GetError(textAngle) == "";

            // Accepts only 4 to 29 pegs.
            if (!int.TryParse(textNumPegs.Text, out o.NumberOfPegs) || o.NumberOfPegs <= 3 || o.NumberOfPegs >= 30)
                _errorProvider.SetError(textNumPegs, o.BaseLine ? Resource.ErrorNumberOfPegsToTheLeftOfBaseline : Resource.ErrorNumberOfPegsToTheLeftOfTraverseLine);
            else
                _errorProvider.SetError(textNumPegs, "");
            ok &= _errorProvider.GetError(textNumPegs) == "";

            if (textNumLines.Text.Trim() == "")
                _errorProvider.SetError(textNumLines, Resource.ErrorNoNumberOfLines);
            else if (!int.TryParse(textNumLines.Text, out o.NumberOfLines))
                _errorProvider.SetError(textNumLines, Resource.ErrorNumberOfLinesMustBeANumber);
            else if (o.NumberOfLines <= 0)
                _errorProvider.SetError(textNumLines, Resource.ErrorNumberOfLinesMustBeAPositiveNumber);
            else
                _errorProvider.SetError(textNumLines, "");
            ok &= _errorProvider.GetError(textNumLines) == "";

            o.GridPointFile = textPointFile.Text.Trim();
            o.CreateLineFile = checkLineFile.Checked;
            o.GridLineFile = textLineFile.Text.Trim();
            _errorProvider.SetError(textPointFile, o.GridPointFile == "" ? Resource.ErrorNoOutputTableSpecified : "");
            _errorProvider.SetError(textLineFile, o.CreateLineFile && o.GridLineFile == "" ? Resource.ErrorNoOutputTableSpecified : "");
            ok &= o.GridPointFile != "" && !(o.CreateLineFile && o.GridLineFile == "");
            // The projection checks come only after every box passes, so their alerts never add to
            // field errors.
            if (!ok)
                return null;

            o.RightLeft = (GridDirection)comboSide.SelectedIndex;
            // The length of one side from first to last peg: 5 pegs at 10 give 40.
            o.LineLength = (o.NumberOfPegs - 1) * o.PegSpacing;
            o.PegNoPrefix = _advancedOptions.PegNumberPrefix;
            o.PegNoSuffix = _advancedOptions.PegNumberSuffix;
            o.FirstPegNumber = _advancedOptions.FirstPegNumber;
            o.PegNumberIncrement = _advancedOptions.PegNumberIncrement;
            o.FirstLineNumber = _advancedOptions.FirstLineNumber;
            o.PegNumberUpDown = _advancedOptions.PegNumberUpDown;
            o.Offset = _advancedOptions.Offset;
            o.StartX = o.XMap;
            o.StartY = o.YMap;

            // The grid takes the projection of the front map window, in the chosen units.
            o.MapperWinID = _mapInfo.GetFrontWindowID();
            // Zero means there is no front window. Only a mapper window has a coordinate system to
            // take.
            string coordSys = (o.MapperWinID != 0 && _mapInfo.GetWindowType(o.MapperWinID) == WindowType.Mapper) ? _mapInfo.GetMapperCoordSys(o.MapperWinID) : "";
            if (coordSys == "")
            {
                AlertUser(Resource.ErrorNoProjectionSpecified);
                return null;
            }
            // Spacings are linear distances added to map coordinates, so a lat-long system is
            // refused.
            if (_mapInfo.GetCoordSysLatLong(coordSys))
            {
                AlertUser(Resource.WarningMapWindowNeedsToBeANonLatLongBased, Resource.WarningNoLatLongProjection, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            // The unit is looked up by the list's index, so _units and the items added on load
            // must stay in the same order.
            o.CoordSysClause = _mapInfo.SetCoordSysUnits(coordSys, _units[comboUnits.SelectedIndex]);
            o.AddToCurrentMapperWindow = checkAddToMapper.Checked;
            return o;
        }

        private bool ReadNumber(TextBox box, bool positive, out double value)
        {
            string error = "";
            // value is 0 whenever the read fails. Positive means strictly above zero. A good read
            // clears the box's error.
            value = 0;
            if (box.Text.Trim() == "")
                error = Resource.ErrorMustHaveAValue;
            else if (!double.TryParse(box.Text, out value))
                error = Resource.ErrorMustBeANumber;
            else if (positive && value <= 0)
                error = Resource.ErrorMustBeAPositiveNumber;
            _errorProvider.SetError(box, error);
            return error == "";
        }

        /// <summary>
        /// Map position of a point given in site coordinates: the offset from the local base point,
        /// scaled and turned so that the site's north runs along the traverse azimuth (in base-line
        /// mode the angle is that of the base line, the site's east axis), from the map base point.
        /// </summary>
        internal static void LocalToMap(LocalGridLayoutOptions o, double xLocal, double yLocal, out double x, out double y)
        {
            // The angle is an azimuth in degrees, clockwise from north. Site north maps to
            // direction (sin a, cos a) and site east to (cos a, -sin a). In base-line mode 90 is
            // taken off so that site east runs along the given angle. With a traverse angle of 90,
            // scale 1 and a point 10 north of the local base, the result lies 10 east of the map
            // base.
            double a = (o.BaseLine ? o.Angle - 90 : o.Angle) * Math.PI / 180;
            double dx = (xLocal - o.XLocal) * o.ScaleFactor;
            double dy = (yLocal - o.YLocal) * o.ScaleFactor;
            x = o.XMap + dx * Math.Cos(a) + dy * Math.Sin(a);
            y = o.YMap - dx * Math.Sin(a) + dy * Math.Cos(a);
        }

        // Steps 0..n-1 on one side (sign), or -(n-1)..n-1 for both sides.
        private static List<int> Steps(int n, int sign, bool both)
        {
            List<int> steps = new List<int>();
            // Both sides give 2n-1 steps centred on zero and ignore the sign. The sort puts a
            // negative side in increasing order, so n = 3 with sign -1 gives -2, -1, 0.
            for (int i = both ? -(n - 1) : 0; i < n; i++)
                steps.Add(both ? i : sign * i);
            steps.Sort();
            return steps;
        }

        /// <summary>
        /// The pegs of the grid, line by line: { line number, peg name, local x, local y, map x,
        /// map y }. Lines run along the site's north, LineSpacing apart; pegs lie PegSpacing apart
        /// along each line, shifted by Offset. In base-line mode the side chooses where the pegs
        /// lie from the base line (left is the site's north); in traverse mode it chooses where the
        /// lines lie from the traverse through the base point (right is the site's east).
        /// </summary>
        internal static List<object[]> LayoutPegs(LocalGridLayoutOptions o)
        {
            bool both = o.RightLeft == GridDirection.Both;
            // In base-line mode the lines always run to the site's east. Only traverse mode places
            // them by side.
            List<int> lines = o.BaseLine ? Steps(o.NumberOfLines, 1, false) : Steps(o.NumberOfLines, o.RightLeft == GridDirection.Left ? -1 : 1, both);
            // In base-line mode Right puts the pegs at negative site y, south of the base line.
            List<int> pegs = o.BaseLine ? Steps(o.NumberOfPegs, o.RightLeft == GridDirection.Right ? -1 : 1, both) : Steps(o.NumberOfPegs, 1, false);
            List<object[]> result = new List<object[]>();
            for (int l = 0; l < lines.Count; l++)
            {
                for (int p = 0; p < pegs.Count; p++)
                {
                    // With up-and-down numbering every second line counts its pegs backwards, so
                    // the numbers snake across the grid. With 4 pegs the first line gets indexes
                    // 0..3 and the second 3..0.
                    int index = (o.PegNumberUpDown && l % 2 == 1) ? pegs.Count - 1 - p : p;
                    double xLocal = o.XLocal + lines[l] * o.LineSpacing;
                    double yLocal = o.YLocal + o.Offset + pegs[p] * o.PegSpacing;
                    double x, y;
                    LocalToMap(o, xLocal, yLocal, out x, out y);
                    // Line numbers follow the sorted position, not the step. With both sides, the
                    // lines on the negative side take the lowest numbers. The peg name is prefix,
                    // number and suffix: first 100, increment 10 and index 2 give 120.
                    result.Add(new object[] { o.FirstLineNumber + l, o.PegNoPrefix + (o.FirstPegNumber + index * o.PegNumberIncrement) + o.PegNoSuffix, xLocal, yLocal, x, y });
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the pegs (and each line from its first to its last peg) into new tables in the
        /// host, and adds them to the map window when asked.
        /// </summary>
        private bool CreateGrid(LocalGridLayoutOptions o)
        {
            List<object[]> pegs = LayoutPegs(o);
            string pegTable = _mapInfo.CreateTable(o.GridPointFile, new[] { "Line", "Peg", "LocalX", "LocalY" },
                new[] { ColumnType.Integer, ColumnType.Char, ColumnType.Float, ColumnType.Float }, new[] { "", "20", "", "" });
            // An empty name means the host could not create the table, and the caller then shows
            // its last error.
            if (String.IsNullOrEmpty(pegTable) || !_mapInfo.CreateTableMap(pegTable, o.CoordSysClause))
                return false;
            // Point coordinates are read in the grid's system and units.
            _mapInfo.SetCoordSys(o.CoordSysClause);
            foreach (object[] peg in pegs)
            {
                // Each point goes into the host variable "_localGridObj", which the insert stores
                // in the Obj column. It is overwritten for every peg.
                _mapInfo.CreatePoint("_localGridObj", (double)peg[4], (double)peg[5], o.PegSymbolStyle ?? "");
                _mapInfo.InsertTableFieldValue(pegTable, new[] { "Obj", "Line", "Peg", "LocalX", "LocalY" }, new object[] { "_localGridObj", peg[0], peg[1], peg[2], peg[3] });
            }
            // The peg table is saved before the line table is made, so a later failure still
            // leaves the pegs saved.
            _mapInfo.SaveTable(pegTable);

            string lineTable = null;
            if (o.CreateLineFile)
            {
                lineTable = _mapInfo.CreateTable(o.GridLineFile, new[] { "Line" }, new[] { ColumnType.Integer }, new[] { "" });
                if (String.IsNullOrEmpty(lineTable) || !_mapInfo.CreateTableMap(lineTable, o.CoordSysClause))
                    return false;
                _mapInfo.SetCoordSys(o.CoordSysClause);
                // Pegs arrive grouped by line in layout order, so a line ends at the last peg
                // before the line number changes and runs from the first peg of its group to that
                // peg. With 3 lines of 4 pegs the segments join pegs 0–3, 4–7 and 8–11.
                for (int i = 0, start = 0; i < pegs.Count; i++)
                {
                    // The line numbers are boxed ints, so Equals compares their values where ==
                    // would compare references.
                    if (i + 1 < pegs.Count && pegs[i + 1][0].Equals(pegs[i][0]))
                        continue;
                    _mapInfo.CreateLine("_localGridObj", (double)pegs[start][4], (double)pegs[start][5], (double)pegs[i][4], (double)pegs[i][5]);
                    _mapInfo.InsertTableFieldValue(lineTable, new[] { "Obj", "Line" }, new object[] { "_localGridObj", pegs[i][0] });
                    start = i + 1;
                }
                _mapInfo.SaveTable(lineTable);
            }

            if (o.AddToCurrentMapperWindow)
            {
                // The window is the one that was in front when the options were read.
                _mapInfo.AddLayerToMapper(pegTable, o.MapperWinID);
                if (lineTable != null)
                    _mapInfo.AddLayerToMapper(lineTable, o.MapperWinID);
            }
            return true;
        }
    }
}
