/*
 * Lets the user choose an open table and one of its columns, then reads style values from that
 * column on a background worker and saves them as picklists in the picklist directory reported by
 * miCon. The constructors fill cboTables, and choosing a table refills cboFields with that table's
 * columns. OK validates the choices, locks the inputs and hands the table path and column name to
 * the worker, whose DoWork runs importTableStyles. Completion sets DialogResult and closes the
 * form, and FormClosing refuses to close while the worker is still busy.
 */
using Galrono;
using Galrono.StylesLibrary;
using Factory = Galrono.StylesLibrary.Factory;

using PicklistManager.Properties;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PicklistManager.UI
{
    public partial class MITabImport : Form
    {
        /// <summary>
        /// Connection shared by every method here for table lists, table paths, field lists,
        /// opening tables and the picklist directory.
        /// </summary>
        MIConnection miCon = new MIConnection(true, true);

        public MITabImport()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it binds cboTables, which that call
            // creates.
            initialiseCbo();
            this.groupBox1.Enabled = true;
        }

        public MITabImport(List<string> existingList)
        {
            InitializeComponent();
            initialiseCbo();
            this.groupBox1.Enabled = true;
            // Replaces the list that InitializeComponent loaded from resources into the settings
            // control.
            isSettings.existingList = existingList;
        }

        public MITabImport(string tabFile, string Column, List<string> existingList)
        {
            InitializeComponent();
            initialiseCbo();
            isSettings.Description = Resources.geostyleDescription;
            isSettings.PickListName = Resources.geostyleName;
            // FindString matches by prefix and returns -1 when nothing matches, which leaves the
            // combo with no selection. Selecting the table first refills cboFields through
            // cboTables_SelectedIndexChanged, so the column lookup on the next line searches that
            // table's fields.
            cboTables.SelectedIndex = cboTables.FindString(tabFile);
            cboFields.SelectedIndex = cboFields.FindString(Column);
            isSettings.existingList = existingList;
        }

        private void initialiseCbo()
        {
            var tables = miCon.GetTableArray(true, true, false, false, false).ToList();
            // The query is deferred, so GetTablePath runs once per table only when ToList is
            // called below. Only the table member is bound for display and value.
            var pairs = from table in tables
                        select new
                        {
                            table,
                            path = miCon.GetTablePath(table)
                        };
            var lst = pairs.ToList();
            this.cboTables.DisplayMember = "table";
            this.cboTables.ValueMember = "table";
            // DataSource is assigned last, so DisplayMember and ValueMember are already set when
            // the binding happens.
            this.cboTables.DataSource = lst;
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
        }

        private void cboTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selected table, an empty array clears cboFields instead of asking for the
            // fields of a null table name.
            string[] tableColumns = cboTables.SelectedValue == null ? new string[0] : miCon.GetTableFieldArray(cboTables.SelectedValue.ToString());
            cboFields.DataSource = tableColumns;
        }

        /// <summary>
        /// Imports the table styles into the current working folder as geostyle tables.  Work out the MapInfo table type. 
        /// </summary>
        /// <param name="fileName">Path to the tab file.</param>
        /// <param name="columName">column containing the styles.</param>
        private void importTableStyles(string fileName, string columName)
        {
            // Strips any trailing backslashes from the directory before it is passed to the
            // picklist constructors.
            string patToUse = miCon.GetDiscoverPickListDirectory().TrimEnd(new char[] { '\\' });
            bool hasDupes = false;
            // A non-mappable table yields only text styles, saved under PickListNames[3]. A
            // mappable table is read three times, once each for point, line and polygon styles,
            // which go to PickListNames 0, 1 and 2.
            if (!miCon.GetTableMappable(miCon.GetTablePathTableName(fileName)))
            {
                // In this branch hasDupes is filled but never checked, so the text picklist is
                // saved whatever its value.
                var styles = Factory.MITab.ReadNoStylesFromTabFile(fileName, columName, progressBar, ref hasDupes);
                var picklist = new Galrono.StylesLibrary.Picklists.TextPicklist(patToUse, isSettings.PickListNames[3], isSettings.Description, true);

                picklist.Styles.AddRange(styles);

                // A picklist is saved only when it holds styles, so an empty column writes
                // nothing.
                if (picklist.Styles.Any())
                    picklist.Save();
            }
            else
            {
                // All three readers get the same hasDupes by ref, and its value after the third
                // read decides whether the warning is shown.
                var pointStyles = Factory.MITab.ReadPointStylesFromTabFile(fileName, columName, progressBar, ref hasDupes);
                var lineStyles = Factory.MITab.ReadLineStylesFromTabFile(fileName, columName, progressBar, ref hasDupes);
                var polyStyles = Factory.MITab.ReadPolygonStylesFromTabFile(fileName, columName, progressBar, ref hasDupes);
                progressBar.SetText(String.Empty);

                var pointPicklist = new Galrono.StylesLibrary.Picklists.PointPicklist(patToUse, isSettings.PickListNames[0], isSettings.Description, true);
                var linePicklist = new Galrono.StylesLibrary.Picklists.LinePicklist(patToUse, isSettings.PickListNames[1], isSettings.Description, true);
                var polyPicklist = new Galrono.StylesLibrary.Picklists.PolygonPicklist(patToUse, isSettings.PickListNames[2], isSettings.Description, true);
                var doSave = true;
                if (hasDupes)
                {
                    // Any answer other than OK skips all three saves, so nothing is written.
                    if (MessageBox.Show(Resources.TABDups, Resources.legDupsCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                        doSave = false;
                }
                if (doSave)
                {
                    pointPicklist.Styles.AddRange(pointStyles);
                    if (pointPicklist.Styles.Any())
                        pointPicklist.Save();

                    linePicklist.Styles.AddRange(lineStyles);
                    if (linePicklist.Styles.Any())
                        linePicklist.Save();

                    polyPicklist.Styles.AddRange(polyStyles);
                    if (polyPicklist.Styles.Any())
                        polyPicklist.Save();
                }
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog f = new OpenFileDialog();
            f.Filter = string.Format("{0}|*.TAB", Resources.mapInfotabfiles);
            f.Multiselect = false;
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The chosen table is opened and the combo is rebound so the new table appears in
                // cboTables.
                miCon.OpenTable(f.FileName);
                initialiseCbo();
            }
        }

        private void bntOK_Click(object sender, EventArgs e)
        {
            // Both combos need a non-blank selection and the settings control must validate.
            // Otherwise a warning is shown and the dialog stays open.
            if (!isSettings.isValid() || cboFields.SelectedValue == null || string.IsNullOrWhiteSpace(cboFields.SelectedValue.ToString())
                || cboTables.SelectedValue == null || string.IsNullOrWhiteSpace(cboTables.SelectedValue.ToString()))
            {
                MessageBox.Show(Resources.errorInvalidImport, Resources.errorInvalidImportCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                try
                {
                    // The table name is resolved to its path on the UI thread, and the inputs are
                    // disabled so the selection cannot change during the import.
                    Tuple<string, string> bgInputs = new Tuple<string, string>(miCon.GetTablePath(cboTables.SelectedValue.ToString()), cboFields.SelectedValue.ToString());
                    this.bntOK.Enabled = false;
                    this.bntCancel.Enabled = false;
                    this.isSettings.Enabled = false;
                    this.groupBox1.Enabled = false;
                    backgroundWorker1.RunWorkerAsync(bgInputs);
                }
                catch (ArgumentException)
                {
                }
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Item1 is the table path and Item2 the column name.
            Tuple<string, string> _bgInputs = e.Argument as Tuple<string, string>;
            this.importTableStyles(_bgInputs.Item1, _bgInputs.Item2);
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown by importTableStyles arrives here as e.Error, and the dialog
            // then ends with Cancel.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Resources.errorInvalidImportCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
            }
            else if (backgroundWorker1.CancellationPending)
                DialogResult = DialogResult.Cancel;
            else
                DialogResult = DialogResult.OK;
            // By this point the worker is no longer busy, so FormClosing lets this close go
            // through.
            this.Close();
        }

        private void MITabImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close attempt during the import, whether by the Cancel button or the window
            // frame, is refused with a warning.
            if (backgroundWorker1.IsBusy)
            {
                MessageBox.Show(Resources.importInProgress, Resources.importInProgressCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }
    }
}
