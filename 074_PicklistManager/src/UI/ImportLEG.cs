/*
 * Imports a .LEG file as a polygon picklist. At construction the .LEG files of the configured
 * folder are bound to the grid, and MIConnection supplies the picklist directory. Choosing a row
 * proposes a picklist name from the file name. OK reads the chosen file through DrillholeLegend
 * and lets the user decide about any styles reported as bad. It then saves the styles under the
 * name and description from the ImportSettings control and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Data;
using Microsoft.Win32;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Factory;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    public partial class ImportLEG : Form
    {
        private MIConnection miCon;
        private string configdir, LUTPath;
        public ImportLEG() { setup(); }
        /// <summary>
        /// The existing list is set after setup, because the InitializeComponent call inside setup
        /// would otherwise replace it.
        /// </summary>
        public ImportLEG(IList<string> existingList) { setup(); imSettings.existingList = existingList; }

        /// <summary>
        /// The HKCU key Software\Galrono\Common and its LUT_Path value must exist, or setup throws.
        /// Files in that folder are listed when their extension is .LEG in any case.
        /// </summary>
        private void setup()
        {
            InitializeComponent();
            RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\Galrono\Common");
            LUTPath = (string)reg.GetValue("LUT_Path");
            miCon = new MIConnection(true, true);
            // Trailing backslashes are trimmed, so the picklist constructor receives the directory
            // without one.
            configdir = miCon.GetDiscoverPickListDirectory().TrimEnd(new char[] { '\\' });
            IEnumerable<FileInfo> info = Directory.EnumerateFileSystemEntries(LUTPath).Select(legFile => new FileInfo(legFile));
            // Each row holds Name and a short-date ModDate for display, plus the full Path; the
            // grid hides Path, but bntOK_Click reads it back from the selected row.
            var final = info.Where(file => file.Extension.ToUpper().Equals(".LEG")).Select(file => new { Name = file.Name, ModDate = file.LastWriteTime.ToShortDateString(), Path = file.FullName }).ToList();
            dgLegFiles.DataSource = final;
        }
        
        private void dgLegFiles_DataBindingComplete(Object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Runs after each bind, since the anonymous-type columns exist only then. Widths split
            // the grid in thirds with integer division: a 300-pixel grid gives ModDate 101 and
            // Name 201.
            dgLegFiles.Columns["Path"].Visible = false;
            dgLegFiles.Columns["ModDate"].HeaderText = Resources.modifiedDate;
            dgLegFiles.Columns["ModDate"].Width = (dgLegFiles.Width / 3) + 1;
            dgLegFiles.Columns["Name"].Width = 2 * (dgLegFiles.Width / 3) + 1;
            dgLegFiles.Columns["Name"].HeaderText = Resources.fileName;
        }

        private void bntOK_Click(object sender, EventArgs e)
        {
            bool import = true;
            // A valid name and a selected row are both needed; otherwise import stays false and
            // the form stays open.
            if (!imSettings.isValid() || dgLegFiles.SelectedRows.Count == 0)
            {
                import = false;
                MessageBox.Show(Resources.legInvalidError, Resources.errorInvalidImportCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                string filePath = dgLegFiles.SelectedRows[0].Cells["Path"].Value.ToString();
                IEnumerable<Galrono.StylesLibrary.BaseLibrary.StyleBase> badStyles;
                //create drill legend from file
                DrillholeLegend drillLegend = new DrillholeLegend();
                //read the drill legend and convert to galrono styles
                StylesCollection<Galrono.StylesLibrary.Styles.PolygonStyle> styles = drillLegend.ReadLegFormat(filePath, out badStyles);

                // If bad styles are reported, OK on the prompt goes on to save the returned
                // styles. Cancel writes the bad ones to a log in the temp folder, opens it, and
                // leaves the dialog open without saving.
                if (badStyles.Any())
                {
                    import = false;
                    if (MessageBox.Show(Resources.legDups, Resources.legDupsCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        import = true;
                    }
                    else
                    {
                        Galrono.StylesLibrary.Styles.StyleErrorLogger errorLogger = new Galrono.StylesLibrary.Styles.StyleErrorLogger(Path.GetTempPath());
                        errorLogger.Write(badStyles);
                        errorLogger.Open();
                    }
                }

                if (import)
                {
                    Galrono.StylesLibrary.Picklists.PolygonPicklist polygon1 = new Galrono.StylesLibrary.Picklists.PolygonPicklist(configdir,
                    imSettings.PickListName,
                    imSettings.Description, true);

                    polygon1.Styles.AddRange(styles);
                    polygon1.Save();
                }
            }
            if (import)
            {
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void dgLegFiles_SelectionChanged(object sender, EventArgs e)
        {
            if (dgLegFiles.SelectedRows.Count == 1)
            {
                // Cuts the name at the first ".leg": "Geology.leg" gives index 7 and the name
                // "Geology". The test is case-sensitive, so "Geology.LEG" is proposed whole.
                if (Convert.ToString(dgLegFiles.SelectedRows[0].Cells["Name"].Value).Contains(".leg"))
                {
                    int i = Convert.ToString(dgLegFiles.SelectedRows[0].Cells["Name"].Value).IndexOf(".leg");
                    imSettings.PickListName = Convert.ToString(dgLegFiles.SelectedRows[0].Cells["Name"].Value).Substring(0, i);
                }
                else
                {
                    imSettings.PickListName = Convert.ToString(dgLegFiles.SelectedRows[0].Cells["Name"].Value);
                }
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
            dgLegFiles_DataBindingComplete(null, null);
        }
    }
}
