/*
 * Shows a scale bar that follows the front map window of a connected MapInfo session. A 500 ms
 * timer polls the front window; when it is a Mapper, the bar is shown and its pixel width and
 * world width are recomputed, and that window's ID is kept in _winID for the context menu. The
 * save command uses the kept ID to write the bar to a table and add it as a layer, while the
 * options command round-trips bar properties through a dialog. Settings are loaded on Load and
 * saved on FormClosing.
 */
using System;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows.Forms;
using Scalebar.Properties;

namespace Scalebar
{
    public partial class FormScaleBar : UtilityForm
    {
        /// <summary>
        /// ID of the last Mapper window measured by a tick; the save command acts on it, so it can
        /// name a window closed since then.
        /// </summary>
        int _winID;

        public FormScaleBar()
        {
            this.InitializeComponent();

            // The designer starts the timer; it must not tick before _mapInfo exists (the
            // connection may show a message box, whose loop runs the timer).
            this.timerUpdate.Enabled = false;
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
            this.timerUpdate.Enabled = true;
        }

        //----- Methods -----
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // Any non-Mapper front window hides the bar, letting the instructions label docked
            // behind it show through.
            int frontWinID = _mapInfo.GetFrontWindowID();
            WindowType type = _mapInfo.GetWindowType(frontWinID);
            if (type == WindowType.Mapper)
            {
                this.scaleBar.Visible = true;
                UpdateScaleBar(frontWinID);
            }
            else
            {
               this.scaleBar.Visible = false;
            }
        }

        /// <summary>
        /// Scale comes from two widths: the window's client width in pixels and the world distance
        /// across its horizontal extent. For a 500-pixel client area spanning x 0 to 10000 metres
        /// with Units "m", MapPixelWidth is 500 and MapWorldWidth 10000, i.e. 20 m per pixel.
        /// </summary>
        private void UpdateScaleBar(int winID)
        {
            _winID = winID;
            NativeWIN32.RECT rect;
            NativeWIN32.GetClientRect((IntPtr)_mapInfo.GetWindowHandle(winID), out rect);

            // Setting the coordinate system first makes the extents, and the distance computed
            // from them, come back in this window's system.
            _mapInfo.SetCoordSysWindow(winID);

            double xmin;
            double ymin;
            double xmax;
            double ymax;

            _mapInfo.GetMapperExtents(winID, out xmin, out ymin, out xmax, out ymax);

            scaleBar.MapPixelWidth = rect.Right - rect.Left;
            DistanceType distType = _mapInfo.GetMapperDistanceType(winID);
            // Measured along the bottom edge (ymin) in the bar's current Units, so a Units change
            // from the options dialog takes effect on the next tick.
            scaleBar.MapWorldWidth = _mapInfo.GetDistance(xmin, ymin, xmax, ymin, scaleBar.Units, distType);
        }

        #region Form Events

        private void FormOverview_Load(object sender, EventArgs e)
        {
            // Under owner parenting, the separator and the two window-placement items are hidden
            // from the menu.
            if (this.UseOwnerParenting)
            {
                this.toolStripSeparator1.Visible = false;
                this.keepOnTopToolStripMenuItem.Visible = false;
                this.showInsideMapInfoToolStripMenuItem.Visible = false;
            }

            LoadSettings();
        }

        void LoadSettings()
        {
            // Holding Ctrl while the form loads skips stored settings and keeps the designer
            // defaults.
            if (NativeWIN32.IsKeyDown(Keys.ControlKey)) return;

            this.Size = Settings.Default.WindowSize;
            // BarStyle is stored as an int and cast back to the enum, matching the int cast in
            // SaveSettings.
            this.scaleBar.ScaleBarStyle = (ScaleBar.Style)Settings.Default.BarStyle;
            this.scaleBar.Units = Settings.Default.Units;
            this.scaleBar.ForeColor = Settings.Default.ForeColor;
            this.scaleBar.ScaleBarBackground = Settings.Default.BackColor;
            this.scaleBar.Font = Settings.Default.Font;
            this.scaleBar.Segments = Settings.Default.Segments;
            this.scaleBar.LabelsAbove = Settings.Default.LabelsAbove;
        }

        void SaveSettings()
        {
            // Holding Ctrl while closing leaves all stored settings untouched, including the base
            // settings saved at the end.
            if (NativeWIN32.IsKeyDown(Keys.ControlKey)) return;

            Settings.Default.WindowPos = this.Location;
            Settings.Default.WindowSize = this.Size;
            Settings.Default.BarStyle = (int)this.scaleBar.ScaleBarStyle;
            Settings.Default.Units = this.scaleBar.Units;
            Settings.Default.ForeColor = this.scaleBar.ForeColor;
            Settings.Default.BackColor = this.scaleBar.ScaleBarBackground;
            Settings.Default.Font = this.scaleBar.Font;
            Settings.Default.Segments = this.scaleBar.Segments;
            Settings.Default.LabelsAbove = this.scaleBar.LabelsAbove;

            this.SaveGalronoSettings(Settings.Default);
        }

        #endregion Form Events

        #region Context Menu

        private void saveToMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The kept ID may be stale, so an invalid window aborts with an alert before any
            // dialog opens.
            if (!_mapInfo.IsValidWindow(_winID))
            {
                this.AlertUser(Resource.ErrorWindowIDInvalid);
                return;
            }

            FormSaveScaleBar formSave = new FormSaveScaleBar();

            string[] layerArray = _mapInfo.GetMapperLayerArray(_winID);
            string defaultFilename = "Scalebar.tab";
            _mapInfo.SetCoordSysWindow(_winID);
            double xmin, ymin, xmax, ymax;
            _mapInfo.GetMapperExtents(_winID, out xmin, out ymin, out xmax, out ymax);

            // The default file goes next to the first layer's table when that table has a path;
            // e.g. a first layer at C:\maps\roads.tab gives C:\maps\Scalebar.tab, otherwise the
            // bare name is kept.
            if (layerArray.Length > 0 && _mapInfo.GetTablePath(layerArray[0]).Length > 0)
            {
                defaultFilename = System.IO.Path.Combine(
                    System.IO.Path.GetDirectoryName(_mapInfo.GetTablePath(layerArray[0])),
                    defaultFilename);
            }

            // Ticks are stopped while the modal dialog is open so _winID cannot change under it;
            // they restart at the end whatever the result.
            this.timerUpdate.Enabled = false;
            formSave.WinID = _winID;
            // Default placement is three quarters across and one tenth up: extents x 0..1000, y
            // 0..200 give (750, 20).
            formSave.XLoc = xmin + (xmax - xmin) * .75;
            formSave.YLoc = ymin + (ymax - ymin) * .1;
            formSave.Filename = defaultFilename;

            if (formSave.ShowDialog(this) == DialogResult.OK)
            {
                // Any open table with that file name is closed before writing; the table is
                // reopened and added to the map only when SaveTo reports success.
                _mapInfo.CloseTabFile(formSave.Filename);
                if (scaleBar.SaveTo(_mapInfo, _winID, formSave.Filename, formSave.XLoc, formSave.YLoc))
                {
                    string layerName = _mapInfo.OpenTable(formSave.Filename);
                    _mapInfo.AddLayerToMapper(layerName, _winID);
                }
            }

            // Sent after every dialog, confirmed or cancelled.
            _mapInfo.DoMBXCommand("LocationTool.mbx", "QUIT");

            this.timerUpdate.Enabled = true;
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is seeded from the bar and copied back only on OK, so Cancel leaves the
            // bar unchanged; changes persist only via SaveSettings on close.
            FormOptions options = new FormOptions();
            options.ScaleBarStyle = scaleBar.ScaleBarStyle;
            options.Units = scaleBar.Units;
            options.ForegroundColor = scaleBar.ForeColor;
            options.BackgroundColor = scaleBar.ScaleBarBackground;
            options.ScalebarFont = scaleBar.Font;
            options.Segements = this.scaleBar.Segments;
            options.LabelsAbove = this.scaleBar.LabelsAbove;

            if (options.ShowDialog(this) == DialogResult.OK)
            {
                scaleBar.ScaleBarStyle = options.ScaleBarStyle;
                scaleBar.Units = options.Units;
                scaleBar.ForeColor = options.ForegroundColor;
                scaleBar.ScaleBarBackground = options.BackgroundColor;
                scaleBar.Font = options.ScalebarFont;
                scaleBar.Segments = options.Segements;
                scaleBar.LabelsAbove = options.LabelsAbove;
            }
        }

        #endregion Context Menu

        private void FormScaleBar_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        private void FormScaleBar_Shown(object sender, EventArgs e)
        {
        }

        private void showInsideMapInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both placement items forward to the UtilityForm base handlers.
            base._showInsideMapInfoMenuItem_Click(sender, e);
        }

        private void keepOnTopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            base._keepOnTopMenuItem_Click(sender, e);
        }
    }
}
