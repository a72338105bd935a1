/*
 * Runs the export dialog. On load it finds the open drillhole project and builds one desurvey
 * engine for downhole collars and one for trenches. It then lists every collar with its survey
 * mode and preselects those the host already has selected. The OK handler validates the output
 * path, readies the cache, picks engines by which collar tables exist and hands the chosen collars
 * to ExportDrillholesEngine with the progress bar as callback. The output file box warns about an
 * existing file and rejects an empty name.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Galrono.Drillholes;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using Galrono.Windows.Forms;

namespace ExportDrillholesToDXF
{
    public partial class FormExportDrillholes : UtilityForm
    {
        private Galrono.Drillholes.DeSurveyEngine _desurveyEngineDrillhole;
        private Galrono.Drillholes.DeSurveyEngine _desurveyEngineTrench;
        private Galrono.IO.DataStore _dataStore;

        /// <summary>
        /// False only when the project lookup fails while the form is owner-parented; in that case
        /// the form does not close itself, so the host reads this after Show.
        /// </summary>
        public bool LoadedSuccessfully
        { get { return _loadedSuccessfully; } }
        private bool _loadedSuccessfully = true;

        public FormExportDrillholes()
        {
            InitializeComponent();
            // The connection is made here, before Load, since PickStore and the selection lookup
            // both use it.
            _mapInfo = new Galrono.MIConnection();            
            ConnectMapInfo(true);
        }

        #region load form

        private void FormExportDrillholes_Load(object sender, EventArgs e)
        {
            if (!PickStore())
            {
                AlertUser( Properties.Resources.ErrorNoDrillholeProject );
                if ( UseOwnerParenting )
                {
                    _loadedSuccessfully = false;
                    return;
                }
                Close();
                return;
            }
            // Defaults the output to the project's folder and name; for example, project Gold in
            // C:\Data gives C:\Data\Gold.dxf.
            SetOutputFile(Path.Combine(((MapInfoDrillholeProject)_desurveyEngineDrillhole.DrillholeProject).ProjectPath, string.Format("{0}.dxf", _desurveyEngineDrillhole.DrillholeProject.Name)));

            // Drillhole collars are tagged Downhole and costean collars Trench; this tag later
            // picks the engine for each collar.
            List<CollarIDInfo> collarsData = new List<CollarIDInfo>();
            if (_desurveyEngineDrillhole.DrillholeProject.DrillholeCollarTable != null)
            {
                foreach (string id in _desurveyEngineDrillhole.DrillholeProject.CollarList())
                {
                    collarsData.Add(new CollarIDInfo(id, DeSurveyEngine.Survey_Mode.Downhole));
                }
            }

            if (_desurveyEngineDrillhole.DrillholeProject.CosteanCollarTable != null)
            {
                foreach (string id in _desurveyEngineDrillhole.DrillholeProject.CosteanCollarList())
                {
                    collarsData.Add(new CollarIDInfo(id, DeSurveyEngine.Survey_Mode.Trench));
                }
            }

            itemSelectDrillholes.UnSelectedItems = collarsData.ToArray();
            string[] selCollarIdArray = ExportDrillholesEngine.GetSelectedCollars(_mapInfo, _desurveyEngineDrillhole.DrillholeProject);
            // A null array, meaning no matching selection, leaves every collar unselected;
            // otherwise the selection is cleared first and each selected ID is moved across.
            UpdateInterface_ListBoxSelect(itemSelectDrillholes, selCollarIdArray);
        }

        private static void UpdateInterface_ListBoxSelect( ItemSelect listBox, string [] itemsToSelect )
        {
            if( null == itemsToSelect )
            {
                return;
            }

            listBox.TriggerUnSelectAll();
            foreach( string item in itemsToSelect )
            {
                listBox.SelectItem( item );
            }
        }

        #endregion // load form


        private bool PickStore()
        {
            _dataStore = new DataStore(MapInfoProvider.Instance);
            _dataStore.Connect("DRILLHOLE");

            // An empty project name means no drillhole project is open, which the Load handler
            // reports.
            string drillHoleName = ((MapInfoConnection)_dataStore.Connection).DrillholeProject();
            if (string.IsNullOrEmpty(drillHoleName))
            {
                return false;
            }

            MapInfoDrillholeProject dhp = new MapInfoDrillholeProject(_dataStore, drillHoleName);
            crtRefresh.DrillHoleProject = dhp;

            _desurveyEngineDrillhole = new Galrono.Drillholes.DeSurveyEngine(_mapInfo, dhp);
            // The trench engine gets its own project object opened on the same name, while the
            // drillhole engine shares dhp with the cache button.
            _desurveyEngineTrench = new Galrono.Drillholes.DeSurveyEngine(_mapInfo, new MapInfoDrillholeProject(_dataStore, drillHoleName));

            return true;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!ValidateChildren())
            {
                return;
            }

            if (!crtRefresh.ReadyCache())
                return;

            string outputFile = outputFileEdit.Text;

            List<CollarIDInfo> selectedCollars = new List<CollarIDInfo>();

            foreach (object item in itemSelectDrillholes.SelectedItems)
            {
                // The as cast turns any item that is not a CollarIDInfo into null.
                selectedCollars.Add(item as CollarIDInfo);
            }

            if (selectedCollars.Count < 1)
            {
                AlertUser(Properties.Resources.ErrorNoCollarsSelected);
                return;
            }

            ExportDrillholesEngine exportEngine = null;
            // The form's table checks go through the drillhole engine's project; an engine is
            // passed only for a collar table that exists, and the other side gets null.
            if (_desurveyEngineDrillhole.DrillholeProject.DrillholeCollarTable != null)
            {
                if(_desurveyEngineDrillhole.DrillholeProject.CosteanCollarTable != null)
                {
                    exportEngine = new ExportDrillholesEngine(_desurveyEngineDrillhole, _desurveyEngineTrench);
                }
                else
                {
                    exportEngine = new ExportDrillholesEngine(_desurveyEngineDrillhole, null);
                }
            }
            else
            {
                exportEngine = new ExportDrillholesEngine(null, _desurveyEngineTrench);
            }

            if (exportEngine.ExportToDXF(outputFile, selectedCollars.ToArray(), progressBar))
            {
                AlertUser(Properties.Resources.StatusSuccess);
                Close();
            }
            else
            {
                // After a user abort LastError is empty, so the message shows no detail.
                AlertUser(string.Format(Properties.Resources.StatusError_0, exportEngine.LastError));
            }
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601104");
        }

        private void outputFileBtn_Click(object sender, EventArgs e)
        {
            // Path methods can throw on malformed text, so a failure just leaves the dialog's
            // current directory or name.
            try { saveFileDialog.InitialDirectory = Path.GetDirectoryName(outputFileEdit.Text); }
            catch { }
            try { saveFileDialog.FileName = Path.GetFileName(outputFileEdit.Text); }
            catch { }

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                SetOutputFile(saveFileDialog.FileName);
                ValidateChildren();
            }
        }

        public void SetOutputFile(string filename)
        {
            outputFileEdit.Text = filename;
            // Puts the caret at the end of the text after each assignment.
            outputFileEdit.SelectionStart = outputFileEdit.Text.Length;
        }

        private void outputFileEdit_Validating(object sender, CancelEventArgs e)
        {
            string filename = outputFileEdit.Text;
            // An existing file only warns, since e.Cancel stays untouched; an empty name is the
            // only case that blocks focus change and OK.
            if (File.Exists(filename))
            {
                _warningProvider.SetError(outputFileBtn, Properties.Resources.WarningFileExists);
            }
            else
            {
                _warningProvider.SetError(outputFileBtn, string.Empty);
            }

            if (filename.Length < 1)
            {
                _errorProvider.SetError(outputFileBtn, Properties.Resources.ErrorNoFilename);
                e.Cancel = true;
            }
            else
            {
                _errorProvider.SetError(outputFileBtn, string.Empty);
            }

            if (!e.Cancel)
            {
                // A valid name is replaced with the host connection's ValidFilename result before
                // the export uses it.
                outputFileEdit.Text = _mapInfo.ValidFilename(filename);
            }
        }

        private void itemSelectDrillholes_ItemSelected_DoubleClick(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            // Double-clicking moves the item to the other list.
            itemSelectDrillholes.TriggerUnSelect();
        }

        private void itemSelectDrillholes_ItemUnSelected_DoubleClick(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            itemSelectDrillholes.TriggerSelect();
        }
    }
}
