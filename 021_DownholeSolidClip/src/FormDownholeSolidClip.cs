/*
 * Drives the clip of downhole data tables against a chosen input file and reports the outcome. On
 * Load, PickStore connects a data store and opens the drillhole project, which is held in shared
 * fields, and the assay table names fill the unselected side of the picker. OK validates the
 * fields, keeps each selected table whose suffixed output table is new or may be overwritten,
 * readies the drillhole cache and starts the background worker with a ClippingInfo. The worker
 * runs DownholeSolidClipEngine against the shared project, and the completion handler restores the
 * controls and turns the returned status code into a message.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

using CreateDrillholeCache;
using Galrono.Windows.Forms;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using DownholeSolidClip.Properties;

#endregion

namespace DownholeSolidClip
{
    public partial class FormDownholeSolidClip : UtilityForm
    {
        /// <summary>
        /// Set by PickStore on Load; the project below is built over this same store.
        /// </summary>
        DataStore _dataStore;
        /// <summary>
        /// Stays null when no project file is found, in which case the Load handler stops before
        /// any later handler can use it.
        /// </summary>
        MapInfoDrillholeProject _drillholeProject;

        #region Event Handlers

        void FormExportDrillholes_Load(object sender, System.EventArgs e)
        {
            // Without a project the dialog cannot work; when hosted with owner parenting the flag
            // is cleared for the caller to read, otherwise the form simply closes.
            if (!PickStore())
            {
                AlertUser(Resources.ErrorNoDrillholeProject);

                if (UseOwnerParenting)
                    _loadedSuccessfully = false;
                else
                    Close();
                return;
            }

            //Load Downhole data tables
            List<string> downholeTableNameList = new List<string>();
            // A null table collection leaves the picker empty rather than failing.
            if (_drillholeProject.AssayTables != null)
            {
                foreach (DrillholeTable dt in _drillholeProject.AssayTables)
                {
                    downholeTableNameList.Add(dt.Name);
                }
            }
            // Every table starts unselected; the user moves names across with the picker or by
            // double-clicking.
            itemSelectDownholeTables.UnSelectedItems = downholeTableNameList.ToArray();
        }

        #endregion

        /// <summary>
        /// Clears the current selection, then selects each given name; a null array leaves the
        /// picker as it is.
        /// </summary>
        static void UpdateInterface_ListBoxSelect(ItemSelect listBox, string[] itemsToSelect)
        {
            if (itemsToSelect == null)
                return;

            listBox.TriggerUnSelectAll();
            foreach (string name in itemsToSelect)
                listBox.SelectItem(name);
        }

        #region Private Methods

        private bool PickStore()
        {
            _dataStore = new DataStore(MapInfoProvider.Instance);

            // The store is opened under the name "DRILLHOLE" before its connection is asked for
            // the project file path.
            _dataStore.Connect("DRILLHOLE");

            string projectFile = (_dataStore.Connection as MapInfoConnection).DrillholeProject();
            // A null or empty path means the host has no drillhole project open, so the caller
            // reports the failure.
            if (string.IsNullOrEmpty(projectFile))
                return false;

            _drillholeProject = new MapInfoDrillholeProject(_dataStore, projectFile);

            //Open cache refresh control to create drillhole cache
            crtRefresh.DrillHoleProject = _drillholeProject;

            return true;
        }

        #endregion

        #region Control Event Handlers

        void buttonClose_Click(object sender, EventArgs e)
        {
            // While a clip is running, Close only sets the abort flag on the progress bar that the
            // job received as ClippingInfo.Progress; the form stays open until the worker
            // completes.
            if (backgroundWorker.IsBusy)
                progressBar.IsAborting = true;
            else
                Close();
        }
        void buttonOK_Click(object sender, EventArgs e)
        {
            // Runs inputFileEdit_Validating and suffixText_Validating; if either cancels, nothing
            // starts.
            if (!this.ValidateChildren())
                return;

            //Check Or output wireframe file name
            string outputFileName = inputFileEdit.Text;

            //Step 3: Selected downhole data tables
            List<string> selectedDownholeTableList = new List<string>();
            foreach (object downholeTable in itemSelectDownholeTables.SelectedItems)
            {
                // The items are the table-name strings placed in the picker on Load.
                selectedDownholeTableList.Add(downholeTable as string);
            }

            if (selectedDownholeTableList.Count < 1)
            {
                AlertUser(Resources.ErrorNoDataTableSelected);
                return;
            }

            //If output files already exist, ask to overwrite.
            DialogResult result = DialogResult.OK;

            // Receives only the unsuffixed names of tables that will be written, meaning their
            // output is new or the user agreed to overwrite it.
            List<string> outputFilenameBasesList = new List<string>();

            for (int index = 0; index < selectedDownholeTableList.Count; index++)
            {
                // For example, table "Assay" with suffix "_clip" is checked as Assay_clip.tab in
                // the project folder.
                CheckOverwriteDownholeTable(
                    outputFilenameBasesList,
                    selectedDownholeTableList[index],
                    suffixText.Text, ref result);
            }

            // Reached when the user declined every overwrite, so there is nothing left to clip.
            if (outputFilenameBasesList.Count <= 0)
                return;

            //Create drillhole cache
            buttonOK.Visible = false;

            crtRefresh.Visible = false;
            // OK and the cache button stay hidden while the cache is prepared; if preparation
            // fails, both are shown again so the user can retry.
            if (!crtRefresh.ReadyCache())
            {
                buttonOK.Visible = true;
                crtRefresh.Visible = true;
                return;
            }

            //Call Downhole engine.
            buttonClose.Text = Resources.Cancel;
            progressBar.Visible = true;
            Cursor = Cursors.WaitCursor;

            // The tables and the suffix travel separately, so the job builds each output name
            // itself; the progress bar is passed so the job can report progress and see an abort
            // request.
            ClippingInfo info = new ClippingInfo();
            info.FileName = outputFileName;
            info.DownholeTables = outputFilenameBasesList.ToArray();
            info.TableSuffix = suffixText.Text;
            info.AddToProject = addTableCheck.Checked;
            info.Progress = progressBar;

            // DoWork runs on a worker thread; the controls hidden above are restored only in
            // RunWorkerCompleted.
            backgroundWorker.RunWorkerAsync(info);
        }
        void brandedTitleBar_HelpClick(object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601131");
        }
        void outputFileBtn_Click(object sender, System.EventArgs e)
        {
            // Ignore any exceptions - These can occur when the path is populated with
            // a goblygook string or non existant folder.
            try
            {
                // The directory and the file name are pre-filled in separate try blocks, so a path
                // that fails to parse for one does not stop the other from being set.
                if (!string.IsNullOrEmpty(inputFileEdit.Text))
                    openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(inputFileEdit.Text);
            }
            catch { }
            try
            {
                if (!string.IsNullOrEmpty(inputFileEdit.Text))
                    openFileDialog.FileName = System.IO.Path.GetFileName(inputFileEdit.Text);
            }
            catch { }

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                SetInputFile(openFileDialog.FileName);
                // Validating again at once updates the error icon for the newly chosen file.
                ValidateChildren();
            }
        }
        public void SetInputFile(string filename)
        {
            inputFileEdit.Text = filename;
            // Moves the caret to the end so the file name of a long path stays visible.
            inputFileEdit.SelectionStart = inputFileEdit.Text.Length;
        }
        void suffixText_Validating(object sender, CancelEventArgs e)
        {
            // An empty suffix blocks OK; the error is shown beside inputFileBtn.
            if (string.IsNullOrEmpty(suffixText.Text))
            {
                _errorProvider.SetError(inputFileBtn, Resources.ErrorNoFilename);
                e.Cancel = true;
            }
            else
                _errorProvider.SetError(inputFileBtn, string.Empty);
        }
        void itemSelectDrillholes_ItemSelected_DoubleClick(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            itemSelectDownholeTables.TriggerUnSelect();
        }
        void itemSelectDrillholes_ItemUnSelected_DoubleClick(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            itemSelectDownholeTables.TriggerSelect();
        }

        #endregion

        void inputFileEdit_Validating(object sender, CancelEventArgs e)
        {
            // Checks target wireframe file exists
            string filename = inputFileEdit.Text;

            // OK requires a non-empty path that names an existing file; either failure cancels
            // validation and sets the error icon.
            if (string.IsNullOrEmpty(filename))
            {
                _errorProvider.SetError(inputFileBtn, Resources.ErrorNoFilename);
                e.Cancel = true;
                return;
            }

            if (!File.Exists(filename))
            {
                _errorProvider.SetError(inputFileBtn, Resources.ErrorFileDoesNotExist);
                e.Cancel = true;
                return;
            }

            // Clears any earlier error once the file is found.
            _errorProvider.SetError(inputFileBtn, string.Empty);
        }

        #region Background Processing

        void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // WorkerStarted and WorkerFinished bracket the job so the finish call runs even
                // when the engine throws; the exception then reaches the completion handler as
                // e.Error.
                _mapInfo.WorkerStarted();

                DownholeSolidClipEngine engine = new DownholeSolidClipEngine(
                    _mapInfo, this._drillholeProject);
                ClippingInfo info = e.Argument as ClippingInfo;
                // The result is a boxed int status code, which the completion handler unboxes.
                e.Result = engine.ClipDownholeTables(info);

            }
            finally
            {
                _mapInfo.WorkerFinished();
            }
        }
        void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The controls are restored first, whatever the outcome, so the dialog is usable
            // again.
            Cursor = Cursors.Default;
            progressBar.Visible = false;
            buttonOK.Visible = true;
            crtRefresh.Visible = true;
            buttonClose.Text = Resources.Close;

            // Only an exception is reported here; a cancelled run or a null result ends silently.
            if (e.Error != null || e.Cancelled || e.Result == null)
            {
                if (e.Error != null)
                {
                    string msg = string.Format(Resources.StatusError_0, e.Error.ToString());
                    AlertUser(msg);
                }
            }
            else
            {
                int status = (int)e.Result;
                // A cancelled status returns without a message, the same as a cancelled worker.
                if (status == DownholeSolidClipEngine.SC_STATUS_SUCCESS)
                    AlertUser(Resources.StatusSuccess);
                else if (status == DownholeSolidClipEngine.SC_STATUS_CANCELED)
                    return;
                else
                {
                    // Each known error code maps to its own resource message; any other code shows
                    // nothing.
                    switch (status)
                    {
                        case DownholeSolidClipEngine.SC_ERR_NO_CLIP_RESULT:
                            AlertUser(Resources.SC_ERR_NO_CLIP_RESULT);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_UNSUPPORTED_MODEL:
                            AlertUser(Resources.SC_ERR_UNSUPPORTED_MODEL);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_MIXED_MODEL_TYPE:
                            AlertUser(Resources.SC_ERR_MIXED_MODEL_TYPE);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_NO_MODEL:
                            AlertUser(Resources.SC_ERR_NO_MODEL);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_NO_SURVEY_HOLES:
                            AlertUser(Resources.SC_ERR_NO_SURVEY_HOLES);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_CANNOT_CONNECT_CACHE:
                            AlertUser(Resources.SC_ERR_CANNOT_CONNECT_CACHE);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_INPUT:
                            AlertUser(Resources.SC_ERR_INPUT);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_OUTPUT:
                            AlertUser(Resources.SC_ERR_OUTPUT);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_UNKNOWN:
                            AlertUser(Resources.SC_ERR_UNKNOWN);
                            break;
                        case DownholeSolidClipEngine.SC_ERR_3D_CLIPPING_RESULT:
                            AlertUser(Resources.SC_ERR_3D_CLIPPING_RESULT);
                            break;
                    }
                }
            }
        }
        private void CheckOverwriteDownholeTable(List<string> downholeTableList,
            string downholeTable,string suffix,ref DialogResult result)
        {
            // Output tables are written as .tab files in the project folder, so that is where an
            // existing one is checked for.
            string workingDir = _drillholeProject.ProjectPath;

            //check if output table name already exists
            string newTableName = downholeTable + suffix;

            string checkFileName = Path.Combine(workingDir, newTableName + ".tab");
            if (File.Exists(checkFileName))
            {
                string message = string.Format(Resources.WarningOverwriteDownholeDataFile_0, newTableName);

                // Answering No skips only this table; the caller goes on to the remaining ones.
                if (UtilityForm.AlertUser(this, message, MessageBoxButtons.YesNo) == DialogResult.No)
                    return;

                // Closes the existing table in the host before the table is kept for clipping.
                this._mapInfo.CloseTabFile(checkFileName);
            }
            downholeTableList.Add(downholeTable);
        }

        #endregion        
    }
}
