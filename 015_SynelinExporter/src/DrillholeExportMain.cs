using System;
using System.Collections.Generic;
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
    /// Exports the tables of the host's drillhole project (collar, survey, downhole) into the
    /// project folder as Synelin drillhole files, reprojected to the chosen coordinate system.
    /// </summary>
    public partial class DrillholeExportMain : UtilityForm
    {
        /// <summary>
        /// Stays true unless loading finds no drillhole project.
        /// </summary>
        private bool _loadedSuccessfully = true;
        private TableList tableList;

        public DrillholeExportMain()
        {
            InitializeComponent();
            _mapInfo = new Galrono.MIConnection(true, true);
            base.ConnectMapInfo(true);

            tableList = new TableList(_mapInfo, TableList.Mode.CAEDrillhole);
            tableList.Dock = DockStyle.Fill;
            grpTables.Controls.Add(tableList);

            brandedTitleBar.Description = Text;
            brandedTitleBar.Image = Resources.MelraTraLogo;
            // Index 0 is extended precision, the default.
            cboPrecision.DataSource = new List<string> { Resources.EXTENDED_PRECISION, Resources.SINGLE_PRECISION };
        }

        /// <summary>False when the form closed itself while loading (no drillhole project).</summary>
        public bool LoadedSuccessfully
        {
            get { return _loadedSuccessfully; }
        }

        private void DrillholeExportMain_Load(object sender, EventArgs e)
        {
            string project = _mapInfo.GetDrillholeProject();
            if (string.IsNullOrEmpty(project))
            {
                AlertUser(Resources.NO_DRILLHOLE_PROJECT);
                _loadedSuccessfully = false;
                Close();
                return;
            }
            tableList.LoadDrillholeTabs(project);

            // Uses the folder saved by the last successful start of an export, or the host's
            // temporary directory when none has been saved yet.
            Project.ProjectPath = string.IsNullOrEmpty(Settings.Default.TableExportTempPath) ? _mapInfo.GetTempDirectory() : Settings.Default.TableExportTempPath;

            // The collar table's projection is the source one and the default target.
            TableInfo collar = tableList.Tables.OfType<TableInfoDrillhole>().FirstOrDefault(t => t.Type == TableInfoDrillhole.TableType.Collar);
            // With no collar table, the reprojection options keep their own defaults.
            if (collar != null)
            {
                string strNice;
                string strCoordSys = _mapInfo.GetTableCoordSys(collar.TableName, out strNice);
                // Source and target both start as the collar's projection, so an unchanged choice
                // exports without reprojecting.
                ReprojectOptions.SetDefaults(strNice, strCoordSys, strNice);
            }
        }

        private void cboPrecision_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 means double precision. Any other index, including -1 when nothing is
            // selected, means single precision.
            tableList.SetExportDoublePrecision(cboPrecision.SelectedIndex == 0);
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601078");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!Project.ProjectPathExists())
            {
                AlertUser(Resources.VALID_OUTPUT_DIRECTORY);
                return;
            }
            bool requiredInError;
            if (!tableList.ValidTabsState(out requiredInError))
            {
                if (requiredInError)
                {
                    AlertUser(Resources.INVALID_TABLES_DETECTED_REQUIRED);
                    return;
                }
                // Yes drops the invalid tables from the selection and goes on. No leaves
                // everything as it was.
                if (AlertUser(Resources.INVALID_TABLES_DETECTED, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;
                tableList.SelectTabs(TableList.Selection.UnselectAllInvalid);
            }
            IEnumerable<TableInfo> selected = tableList.GetSelected();
            // A null result means nothing is selected.
            if (selected == null)
            {
                AlertUser(Resources.NO_TABS_SELECTED);
                return;
            }
            if (CUtilities.GetSynelinUtilitiesVersion() != 1)
            {
                AlertUser("Error. Required: SynelinUtilities.dll version 1");
                return;
            }

            // The folder is remembered before the export runs, so it is kept even if the export
            // fails.
            Settings.Default.TableExportTempPath = Project.ProjectPath;
            Settings.Default.Save();

            // Export runs on the UI thread, so the wait cursor and the disabled OK last for the
            // whole run.
            Cursor = Cursors.WaitCursor;
            btnOK.Enabled = false;
            int nError = Export(selected.ToList(), Project.ProjectPath);
            btnOK.Enabled = true;
            Cursor = Cursors.Default;

            // On a native error the form stays open for another try.
            if (nError != 0)
                AlertUser(CUtilities.GetError(nError) + " (" + nError + ")");
            else
            {
                AlertUser(Resources.FILES_EXPORT_SUCCESS, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
        }

        /// <summary>
        /// Writes the tables with their field aliases as temporary TABs in the folder, then converts
        /// each one that was written into a Synelin drillhole file of the same name; returns the
        /// first native error code, or 0.
        /// </summary>
        private int Export(List<TableInfo> tables, string folder)
        {
            // Only tables whose temporary TAB was written (TempExportOK) are converted below. The
            // host's dip sign convention is passed with them.
            new TableInfoExport(_mapInfo).Export(tables, _mapInfo.IsNegativeDipDown(), folder, progressBar);

            string coordSys = ReprojectOptions.ProjectionCoordSys;
            // The native calls take the NTv2 choice as 1 or 0.
            int nGridShift = ReprojectOptions.IsNTv2GridShift ? 1 : 0;
            int nError = 0;
            foreach (TableInfoDrillhole table in tables.OfType<TableInfoDrillhole>().Where(t => t.TempExportOK))
            {
                string fout = Galrono.PathBuilder.create(folder, table.TableName, "dm");
                string custom = table.FieldsInfo.GetColumnsStringified(true);
                // After the first error no more tables are converted, but the loop goes on so
                // every table's temporary files are still removed.
                if (nError == 0)
                {
                    switch (table.Type)
                    {
                        case TableInfoDrillhole.TableType.Collar:
                            nError = CUtilities.ExportDrillholeCollar(table.OutputTAB, fout, coordSys, nGridShift, custom, MyCallback);
                            break;
                        case TableInfoDrillhole.TableType.Survey:
                            nError = CUtilities.ExportDrillholeSurvey(table.OutputTAB, fout, coordSys, nGridShift, custom, MyCallback);
                            break;
                        // Any type other than collar or survey is exported as sample data.
                        default:
                            nError = CUtilities.ExportDrillholeSample(table.OutputTAB, fout, coordSys, nGridShift, custom, MyCallback);
                            break;
                    }
                }
                table.CleanUpTemporaryFiles();
            }
            return nError;
        }

        public int MyCallback(int nCallbackData, float fProgress, int nStage)
        {
            // Clamps to the bar's range. The cast truncates, e.g. 42.9 shows as 42. Returning 0
            // never asks the running conversion to stop.
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, (int)fProgress));
            return 0;
        }
    }
}
