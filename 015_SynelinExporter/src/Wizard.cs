using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrono.CHelperUtilities;
using Galrono.Export.ProcessTables;
using Galrono.Export.ProcessTables.UI;
using Galrono.Windows.Forms;
using SynelinExporter.Properties;

namespace SynelinExporter
{
    /// <summary>
    /// Table export wizard (the other version of LeapfrogExporter's Wizard): the layers of a map
    /// window are exported, reprojected, into the project folder: vectors with their Z values,
    /// grids, grids as images and images. The pages change only through Next and Back.
    /// </summary>
    public partial class Wizard : UtilityForm
    {
        /// <summary>
        /// These must follow the order the pages are added to mainTabControl, and the order of
        /// ShowPage's title and image arrays.
        /// </summary>
        private const int PROJECT_TAB = 0;
        private const int VECTOR_TAB = 1;
        private const int GRID_TAB = 2;
        private const int GRID_IMAGE_TAB = 3;
        private const int IMAGE_TAB = 4;

        /// <summary>
        /// Changed only by ShowPage.
        /// </summary>
        private int _currentTabIndex = 0;
        private int _activeMapperWindowID;
        private bool _loadedSuccessfully = true;
        private string m_sTempDir;

        private string m_sDirectoryOut;
        private string m_sProcessCoordSysDst;
        private string m_sGridExt;
        private string m_sImageExt;
        private string m_sSuffix;
        private int m_nInterpolationMethod;
        private int m_nGridShift;
        private int m_nNullRGB;
        private int m_nNullOpacity;
        private double m_dScale;
        private List<TableInfo> m_listProcess;
        private int m_nError;
        private bool m_bHalt;
        private bool m_bInProcessing;

        public Wizard()
        {
            InitializeComponent();
            _mapInfo = new Galrono.MIConnection(true, true);
            base.ConnectMapInfo(true);

            tableList = new TableList(_mapInfo, TableList.Mode.CAEVector);
            tableList.Dock = DockStyle.Fill;
            VectorTabItem.Controls.Add(tableList);

            btnBack.Visible = false;
            UpdateTitleBar(Resources.PROJECT_HEADER, Resources._thumb_250892);
            // Flat buttons with a 1-pixel item height hide the tab strip.
            mainTabControl.Appearance = TabAppearance.FlatButtons;
            // The item width is ignored because the size mode is Fixed.
            mainTabControl.ItemSize = new Size(0, 1);
            mainTabControl.SizeMode = TabSizeMode.Fixed;
        }

        /// <summary>False when the wizard closed itself while loading (no map window chosen).</summary>
        public bool LoadedSuccessfully
        {
            get { return _loadedSuccessfully; }
        }

        private void Wizard_Load(object sender, EventArgs e)
        {
            m_sTempDir = _mapInfo.GetTempDirectory();
            string[] mapNames;
            int[] mapIds;
            _mapInfo.GetMapperArray(out mapNames, out mapIds);

            if (mapNames.Length == 0)
            {
                AlertUser(Resources.NO_MAP_WINDOWS);
                _loadedSuccessfully = false;
                Close();
                return;
            }
            // A single map window is used without asking.
            if (mapNames.Length == 1)
            {
                _activeMapperWindowID = mapIds[0];
            }
            else
            {
                MapperWindows dlg = new MapperWindows();
                dlg.LoadMapWindows(mapNames, mapIds);
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    _loadedSuccessfully = false;
                    Close();
                    return;
                }
                _activeMapperWindowID = dlg.GetSelectedMapWindowIndex;
            }

            List<TableInfo> infos = new TableInfoLoader(_mapInfo).Load(_activeMapperWindowID);
            tableList.LoadVectorTabs(infos);
            // Non-image rasters are offered on both grid pages. The second page gets its own list,
            // but the infos in it are the same objects.
            List<TableInfo> rasters = infos.OfType<TableInfoRaster>().Where(r => !r.bImage).Cast<TableInfo>().ToList();
            lstSelectTablesGG.LoadAvailableTables(rasters);
            lstSelectTablesGI.LoadAvailableTables(rasters.ToList());
            lstSelectTablesImage.LoadAvailableTables(infos.OfType<TableInfoRaster>().Where(r => r.bImage).Cast<TableInfo>().ToList());

            Project.ProjectPath = string.IsNullOrEmpty(Settings.Default.TableExportTempPath) ? m_sTempDir : Settings.Default.TableExportTempPath;

            string strNice;
            string strCoordSys = _mapInfo.GetMapperCoordSys(_activeMapperWindowID, out strNice);
            // Without a map projection the reprojection options keep their defaults.
            if (!string.IsNullOrEmpty(strCoordSys))
            {
                CUtilities.STRINGBUFFER strCategory = new CUtilities.STRINGBUFFER();
                CUtilities.STRINGBUFFER strMember = new CUtilities.STRINGBUFFER();
                // When the coordinate system is in the catalogue, the chooser opens on it.
                if (CUtilities.ETCS_FindCoordSys(strCoordSys, ref strCategory, ref strMember) == 1)
                {
                    ReprojectOptions.setCategoryMember(strCategory.szText, strMember.szText);
                    // When the projection is found, the display name becomes the catalogue member
                    // name.
                    strNice = strMember.szText;
                }
                ReprojectOptions.SetDefaults(strNice, strCoordSys, strNice, ReprojectOptions.InterpolationValue.NearestNeighour);
            }

            // Single precision off means the vector tables export in double precision.
            OutputOptions.PrecisionChanged += (s, pe) => tableList.SetExportDoublePrecision(!pe.IsSinglePrecision);
        }

        private void UpdateTitleBar(string newTitle, Image image)
        {
            brandedTitleBar.Description = newTitle;
            // Set before the image is assigned.
            brandedTitleBar.ImageWidth = image.Width;
            brandedTitleBar.Image = image;
            brandedTitleBar.Invalidate();
        }

        private void ShowPage(int index)
        {
            // Adding a page needs an entry in both arrays at its index.
            string[] titles = { Resources.PROJECT_HEADER, Resources.VECTOR_HEADER, Resources.GRID_HEADER, Resources.GRID_IMAGE_HEADER, Resources.IMAGE_HEADER };
            Image[] images = { Resources._thumb_250892, Resources.Vector_Buffer, Resources.Grid_Overlay_Buffer, Resources.Grid_Overlay_Buffer, Resources.photo_landscape_buffer };
            _currentTabIndex = index;
            mainTabControl.SelectedIndex = index;
            UpdateTitleBar(titles[index], images[index]);
            // Back is hidden only on the first page.
            btnBack.Visible = index != PROJECT_TAB;
            // On the last page Next becomes OK, and the next press starts the export.
            btnOK.Text = index == IMAGE_TAB ? Resources.BUTTON_OK : Resources.BUTTON_NEXT;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_currentTabIndex == IMAGE_TAB)
                doProcessing();
            else
                ShowPage(_currentTabIndex + 1);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Back does nothing on the first page.
            if (_currentTabIndex > PROJECT_TAB)
                ShowPage(_currentTabIndex - 1);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // While processing, Cancel only raises the halt flag.
            if (m_bInProcessing)
                m_bHalt = true;
            else
                Close();
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601128");
        }

        /// <summary>
        /// Checks the folder, the tables and the projections, and reads the options; false (after
        /// telling the user) when the export can't start.
        /// </summary>
        public bool ValidateUserInput()
        {
            // Checked first, so nothing is read or saved when the library version is wrong.
            if (CUtilities.GetSynelinUtilitiesVersion() != 1)
            {
                AlertUser("Error. Required: SynelinUtilities.dll version 1");
                return false;
            }
            if (!Project.ProjectPathExists())
            {
                AlertUser(Resources.VALID_OUTPUT_DIRECTORY);
                return false;
            }

            bool requiredInError;
            if (!tableList.ValidTabsState(out requiredInError))
            {
                if (requiredInError)
                {
                    AlertUser(Resources.INVALID_TABLES_DETECTED_REQUIRED);
                    return false;
                }
                if (AlertUser(Resources.INVALID_TABLES_DETECTED, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return false;
                tableList.SelectTabs(TableList.Selection.UnselectAllInvalid);
            }

            m_listProcess = new List<TableInfo>();
            // A null selection counts as no vector tables.
            m_listProcess.AddRange(tableList.GetSelected() ?? new TableInfo[0]);
            m_listProcess.AddRange(lstSelectTablesGG.SelectedTables);
            // Grids picked for image output are copied with bImageOut set, so the grid page's
            // infos stay as they are.
            foreach (TableInfoRaster raster in lstSelectTablesGI.SelectedTables)
            {
                // Only these five properties are carried over to the copy.
                m_listProcess.Add(new TableInfoRaster { bImageOut = true, TableName = raster.TableName, CoordSysTAB = raster.CoordSysTAB, PathFileTAB = raster.PathFileTAB, strPathFileSrc = raster.strPathFileSrc });
            }
            m_listProcess.AddRange(lstSelectTablesImage.SelectedTables);
            if (m_listProcess.Count == 0)
            {
                AlertUser(Resources.NO_TABS_SELECTED);
                return false;
            }

            m_sDirectoryOut = Project.ProjectPath;
            // Saved before the projection and geometry checks, so a failed check still keeps the
            // folder.
            Settings.Default.TableExportTempPath = m_sDirectoryOut;
            Settings.Default.Save();

            m_sProcessCoordSysDst = ReprojectOptions.ProjectionCoordSys;
            m_nGridShift = ReprojectOptions.IsNTv2GridShift ? 1 : 0;
            // The export library numbers the methods from 1.
            m_nInterpolationMethod = (int)ReprojectOptions.Interpolation + 1;
            // ResampleInput is a percentage, e.g. 50 gives a scale of 0.5.
            m_dScale = OutputOptions.ResampleInput / 100.0;
            m_sImageExt = OutputOptions.SelectedImageType;
            m_sSuffix = OutputOptions.Suffix;
            m_nNullRGB = OutputOptions.NullRGB;
            m_nNullOpacity = OutputOptions.NullOpacity;
            string gridType = OutputOptions.SelectedGridType ?? "";
            // A type containing "asc" gives asc, one containing "ers" gives ers, anything else
            // gives grd. A null type gives grd.
            m_sGridExt = gridType.Contains("asc") ? "asc" : gridType.Contains("ers") ? "ers" : "grd";

            List<string> notReprojectable = new List<string>();
            List<string> badImages = new List<string>();
            foreach (TableInfo ph in m_listProcess)
            {
                // A missing projection is compared as an empty string.
                string cin = ph.CoordSysTAB ?? "";
                // Equal projections pass whatever the reprojection checks say.
                if (CUtilities.EqualProjection(cin, m_sProcessCoordSysDst) == 0)
                {
                    // Tables that can't be reprojected are collected and reported together after
                    // the loop. An unsupported grid shift stops at once, on the first table that
                    // has it.
                    if (CUtilities.CanReproject(cin, m_sProcessCoordSysDst) == 0)
                        notReprojectable.Add(ph.TableName);
                    else if (m_nGridShift == 1 && CUtilities.GridShiftSupported(cin, m_sProcessCoordSysDst) == 0)
                    {
                        AlertUser(string.Format(Resources.GRID_SHIFT_NOT_SUPPORTED, cin, m_sProcessCoordSysDst));
                        return false;
                    }
                }

                TableInfoVector vector = ph as TableInfoVector;
                if (vector != null)
                {
                    // The counts stay on the info; ExportVector uses them to skip kinds with no
                    // objects.
                    vector.GeometryPointCount = CUtilities.countPoints(vector.PathFileTAB);
                    vector.GeometryPolylineCount = CUtilities.countPolylines(vector.PathFileTAB);
                    vector.GeometryPolygonCount = CUtilities.countPolygons(vector.PathFileTAB);
                    if (vector.GeometryPointCount + vector.GeometryPolylineCount + vector.GeometryPolygonCount == 0)
                    {
                        AlertUser(string.Format(Resources.NO_GEOMETRY, vector.TableName));
                        return false;
                    }
                    if (vector.Method == TableInfoVector.METHOD_TYPE.Surface && string.IsNullOrEmpty(vector.ZValuePath))
                    {
                        AlertUser(string.Format(Resources.SUPPLY_GRID, vector.TableName));
                        return false;
                    }
                }

                TableInfoRaster image = ph as TableInfoRaster;
                if (image != null && image.bImage)
                {
                    // The check ignores case, e.g. "Photo.JPG" gives "jpg". A missing source path
                    // gives "" and is reported.
                    string ext = Path.GetExtension(image.strPathFileSrc ?? "").TrimStart('.').ToLower();
                    if (!new[] { "png", "jpg", "jpeg", "bmp", "tif", "tiff" }.Contains(ext))
                        badImages.Add(image.TableName);
                }
            }
            // Geometry and surface grid errors return inside the loop, so they are shown before
            // these lists.
            if (notReprojectable.Count > 0)
            {
                AlertUser(string.Format(Resources.REPROJECT_SOME, string.Join(", ", notReprojectable)));
                return false;
            }
            if (badImages.Count > 0)
            {
                AlertUser(string.Format(Resources.IMAGE_TABLE_ISSUES, string.Join(", ", badImages)));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts the export on the background worker once the input is valid.
        /// </summary>
        public void doProcessing()
        {
            // Set before validating, because validation shows dialogs. Each path that doesn't
            // start the worker resets it.
            m_bInProcessing = true;
            m_bHalt = false;
            btnOK.Enabled = false;
            if (!ValidateUserInput())
            {
                m_bInProcessing = false;
                btnOK.Enabled = true;
                return;
            }

            m_nError = 0;
            btnBack.Visible = false;
            Cursor = Cursors.WaitCursor;
            progressBarAll.Value = 0;
            progressBarAll.Visible = true;
            // The worker reads m_listProcess and the m_ fields set by ValidateUserInput. They are
            // not written again until the run completes.
            backgroundWorker1.RunWorkerAsync();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Halt is checked before each table. A table already running is stopped through
            // MyCallback.
            for (int i = 0; i < m_listProcess.Count && !m_bHalt; i++)
            {
                // Reported before each table, e.g. with 4 tables: 0, 25, 50, 75. 100 is never
                // reported; the bar is hidden on completion.
                backgroundWorker1.ReportProgress(100 * i / m_listProcess.Count);
                int nResult = ExportTable(m_listProcess[i]);
                // The first error ends the run and is shown on completion.
                if (nResult != 0)
                {
                    m_nError = nResult;
                    break;
                }
            }
        }

        /// <summary>
        /// Exports one table into the project folder; returns the native library's error code.
        /// </summary>
        private int ExportTable(TableInfo src)
        {
            // Output files are named after the TAB file, not the table name.
            string name = Path.GetFileNameWithoutExtension(src.PathFileTAB);
            TableInfoVector vector = src as TableInfoVector;
            if (vector != null)
                return ExportVector(vector, name);

            // Anything that is not a vector is cast to a raster. An exception here reaches
            // RunWorkerCompleted as e.Error.
            TableInfoRaster raster = (TableInfoRaster)src;
            string fin = src.PathFileTAB;
            if (raster.bImage)
            {
                string imageout = Galrono.PathBuilder.create(m_sDirectoryOut, name + m_sSuffix, m_sImageExt);
                return CUtilities.ImageUtilExport(raster.strPathFileSrc, fin, imageout, m_sProcessCoordSysDst, m_sTempDir, m_nInterpolationMethod, m_nGridShift, m_nNullRGB, m_nNullOpacity, m_dScale, MyCallback);
            }
            if (!raster.bImageOut)
            {
                string gridout = Galrono.PathBuilder.create(m_sDirectoryOut, name + m_sSuffix, m_sGridExt);
                return CUtilities.ExportGridToGrid(raster.strPathFileSrc, fin, gridout, m_dScale, m_sProcessCoordSysDst, m_nGridShift, m_nInterpolationMethod, true, MyCallback);
            }

            // "_g2i" keeps grid-as-image output apart from the grid export of the same table.
            string gridimage = Galrono.PathBuilder.create(m_sDirectoryOut, name + "_g2i" + m_sSuffix, m_sImageExt);
            // With equal projections the grid is rendered straight to the output, with no
            // reprojection.
            if (CUtilities.EqualProjection(raster.CoordSysTAB, m_sProcessCoordSysDst) != 0)
                return CUtilities.ExportGridToImage(raster.strPathFileSrc, fin, gridimage, 0, m_dScale, true, MyCallback);

            // Otherwise the grid is rendered to a temporary TIFF, which is reprojected to the output.
            string tempfile = Galrono.PathBuilder.create(m_sTempDir, name + "_temp", "tif");
            string temptab = Galrono.PathBuilder.create(m_sTempDir, name + "_temp", "tab");
            int nResult = CUtilities.ExportGridToImage(raster.strPathFileSrc, fin, tempfile, 0, m_dScale, true, MyCallback);
            if (nResult == 0)
                nResult = CUtilities.ImageUtilExport(tempfile, temptab, gridimage, m_sProcessCoordSysDst, m_sTempDir, m_nInterpolationMethod, m_nGridShift, m_nNullRGB, m_nNullOpacity, m_dScale, MyCallback);
            // Both temporary files are deleted whether or not either step succeeded. File.Delete
            // does not throw for a file that doesn't exist.
            File.Delete(tempfile);
            File.Delete(temptab);
            return nResult;
        }

        /// <summary>
        /// Writes one Synelin file per kind of object the table holds (NAME_point, NAME_line,
        /// NAME_polygon), with Z from a constant, a field or a surface grid.
        /// </summary>
        private int ExportVector(TableInfoVector vector, string name)
        {
            string tab = vector.PathFileTAB;
            string custom = vector.FieldsInfo.GetColumnsStringified();
            int[] counts = { vector.GeometryPointCount, vector.GeometryPolylineCount, vector.GeometryPolygonCount };
            string[] kinds = { "point", "line", "polygon" };
            // k indexes counts and kinds together: 0 point, 1 line, 2 polygon.
            for (int k = 0; k < 3; k++)
            {
                if (counts[k] == 0)
                    continue;
                // E.g. name "roads" and suffix "_x" give roads_line_x.dm.
                string fout = Galrono.PathBuilder.create(m_sDirectoryOut, name + "_" + kinds[k] + m_sSuffix, "dm");
                int nResult;
                switch (vector.Method)
                {
                    case TableInfoVector.METHOD_TYPE.Field:
                        nResult = k == 0 ? CUtilities.ExportPointFieldZ(tab, fout, m_sProcessCoordSysDst, m_nGridShift, vector.ZValue, custom, MyCallback)
                            : k == 1 ? CUtilities.ExportPolylineFieldZ(tab, fout, m_sProcessCoordSysDst, m_nGridShift, vector.ZValue, custom, MyCallback)
                            : CUtilities.ExportPolygonFieldZ(tab, fout, m_sProcessCoordSysDst, m_nGridShift, vector.ZValue, custom, MyCallback);
                        break;
                    case TableInfoVector.METHOD_TYPE.Surface:
                        // Without a default Z, 0 is passed.
                        double dNull = vector.DefaultZValue ?? 0;
                        nResult = k == 0 ? CUtilities.ExportPointGridZ(tab, fout, m_sProcessCoordSysDst, m_nGridShift, m_nInterpolationMethod, vector.ZValuePath, 1, 0, dNull, custom, MyCallback)
                            : k == 1 ? CUtilities.ExportPolylineGridZ(tab, fout, m_sProcessCoordSysDst, m_nGridShift, m_nInterpolationMethod, vector.ZValuePath, 1, 0, dNull, custom, MyCallback)
                            : CUtilities.ExportPolygonGridZ(tab, fout, m_sProcessCoordSysDst, m_nGridShift, m_nInterpolationMethod, vector.ZValuePath, 1, 0, dNull, custom, MyCallback);
                        break;
                    default:
                        double dZ;
                        // A Z that doesn't parse leaves dZ at 0.
                        double.TryParse(vector.ZValue, out dZ);
                        nResult = k == 0 ? CUtilities.ExportPoint(tab, fout, m_sProcessCoordSysDst, m_nGridShift, dZ, custom, MyCallback)
                            : k == 1 ? CUtilities.ExportPolyline(tab, fout, m_sProcessCoordSysDst, m_nGridShift, dZ, custom, MyCallback)
                            : CUtilities.ExportPolygon(tab, fout, m_sProcessCoordSysDst, m_nGridShift, dZ, custom, MyCallback);
                        break;
                }
                // The first failing kind stops the remaining kinds of this table.
                if (nResult != 0)
                    return nResult;
            }
            return 0;
        }

        /// <summary>
        /// Progress hook of every export call; returning 1 stops the running export after Cancel.
        /// </summary>
        public int MyCallback(int nCallbackData, float fProgress, int nStage)
        {
            // Called on the worker thread, while m_bHalt is set by Cancel on the UI thread.
            return m_bHalt ? 1 : 0;
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Keeps the value within the bar's 0 to 100 range.
            progressBarAll.Value = Math.Min(100, e.ProgressPercentage);
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBarAll.Visible = false;
            Cursor = Cursors.Default;
            btnOK.Enabled = true;
            btnBack.Visible = true;
            m_bInProcessing = false;

            // A halted run shows nothing and leaves the form open for another attempt.
            if (m_bHalt)
                return;
            // Set when ExportTable threw on the worker.
            if (e.Error != null)
                AlertUser(e.Error.Message);
            else if (m_nError != 0)
                AlertUser(CUtilities.GetError(m_nError) + " (" + m_nError + ")");
            else
            {
                AlertUser(Resources.FILES_EXPORT_SUCCESS, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
        }

        private TableList tableList;
    }
}
