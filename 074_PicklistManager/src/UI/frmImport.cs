/*
 * Dialog where the user picks an import source with radio buttons, each of which can also be
 * selected by clicking its picture or label. OK opens the import form that matches the checked
 * option and passes it the names of existing styles. For GeoStyles the user first picks a
 * GeoStyle.TAB file, which is opened through miCon, read by MITabImport against the StyleName
 * column, and then closed. The form closes with OK only when the chosen branch reports success.
 * Any exception instead sets DialogResult to Abort, which ends a modal showing of the form.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono;
#endregion

namespace PicklistManager.UI
{
    public partial class frmImport : Form
    {
        /// <summary>
        /// Column that MITabImport reads style names from in a GeoStyle table.
        /// </summary>
        private const string GEOSTYLE_STYLE_COLUMN = "StyleName";
        private RadioButton Selected;
        /// <summary>
        /// Only the Name of each entry is used, projected into a string list for every import form.
        /// </summary>
        private IList<PicklistBaseStyle> existingList;

        public List<string> newItems
        {
            get;
            private set;
        }

        /// <summary>
        /// Used only by the GeoStyles branch, for the starting folder and to open, name and close
        /// the table.
        /// </summary>
        MIConnection miCon = new MIConnection(true, true);

        #region Ctor
        public frmImport()
        {
            SetUp();
            existingList = new List<PicklistBaseStyle>();
        }

        public frmImport(IList<PicklistBaseStyle> existingList)
        {
            SetUp();
            // Stored as given rather than copied; a null list would make bntOK_Click throw, and
            // that exception is caught as Abort.
            this.existingList = existingList;
        }

        private void SetUp()
        {
            // Must run before the handlers below, which attach to controls it creates.
            InitializeComponent();
            //Set the default option
            Selected = optTypeColourMap;

            //wire up the pictures of the radio buttons to select the correct one
            picTypeColourMap.Click += new EventHandler(SelectTypeColourMap);
            lblTypeColourMap.Click += new EventHandler(SelectTypeColourMap);

            picTypeGeoStyles.Click += new EventHandler(SelectTypeGeoStyles);
            lblTypeGeoStyles.Click += new EventHandler(SelectTypeGeoStyles);

            lblThematic.Click += new EventHandler(SelectThematicMap);
            pbThematic.Click += new EventHandler(SelectThematicMap);

            picTypeLeg.Click += new EventHandler(SelectTypeLeg);
            lblTypeLeg.Click += new EventHandler(SelectTypeLeg);

            picTypeTab.Click += new EventHandler(SelectTypeTab);
            lblTypeTab.Click += new EventHandler(SelectTypeTab);

            pbMobStyle.Click += new EventHandler(SelectMobileStyles);
            lblMobileStyles.Click += new EventHandler(SelectMobileStyles);

            pbMobPicklist.Click += new EventHandler(SelectMobilePicklists);
            lblMobilePicklist.Click += new EventHandler(SelectMobilePicklists);
        }
        #endregion

        private void SelectMobilePicklists(object sender, EventArgs e)
        {
            // Checking one radio button in the group unchecks the others, so each of these
            // handlers moves the selection.
            optMobilePicklist.Checked = true;
        }

        private void SelectMobileStyles(object sender, EventArgs e)
        {
            optTypeMobStyle.Checked = true;
        }

        private void SelectThematicMap(object sender, EventArgs e)
        {
            optTypeThematic.Checked = true;
        }

        private void SelectTypeColourMap(object sender, EventArgs e)
        {
            optTypeColourMap.Checked = true;
        }

        private void SelectTypeGeoStyles(object sender, EventArgs e)
        {
            optTypeGeoStyles.Checked = true;
        }

        private void SelectTypeLeg(object sender, EventArgs e)
        {
            optTypeLeg.Checked = true;
        }

        private void SelectTypeTab(object sender, EventArgs e)
        {
            optTypeTab.Checked = true;
        }

        private void bntOK_Click(object sender, EventArgs e)
        {
            // Stays false when a sub-dialog is cancelled, which leaves this form open so another
            // source can be chosen.
            bool b_OKCheck = false;
            try
            {
                if (optTypeColourMap.Checked)
                {
                    ColourMapImport AddForm = new ColourMapImport(existingList.Select(t => t.Name).ToList());
                    AddForm.ShowDialog();
                    // Counts as success whatever the colour-map form returns.
                    b_OKCheck = true;
                }
                else if (optTypeGeoStyles.Checked)
                {
                    //Create the Open File Dialog
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Filter = string.Format("{0}|GeoStyle.TAB", Properties.Resources.ofdFilterGeoStyles);
                    ofd.Multiselect = false;
                    // Starts browsing in the configuration directory that miCon reports.
                    ofd.InitialDirectory = miCon.GetDiscoverConfigDirectory();

                    //Do only if OK pressed
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        // The table must be open before its name is resolved and MITabImport reads
                        // it, and it is closed once that form returns.
                        miCon.OpenTable(ofd.FileName);

						//Open the Geostyles import form with the existing Styles.
						var tbl = miCon.GetTablePathTableName(ofd.FileName);
                        MITabImport AddForm = new MITabImport(tbl, GEOSTYLE_STYLE_COLUMN, existingList.Select(t => t.Name).ToList());
						AddForm.ShowDialog();
                        miCon.CloseTabFile(ofd.FileName, false, false);
                        // Success here, like the colour-map branch, does not depend on the import
                        // form's result.
                        b_OKCheck = true;
                    }
                }
                else if (optTypeTab.Checked)
                {
                    //Open the table import form with the existing Styles.
                    MITabImport AddForm = new MITabImport(existingList.Select(t => t.Name).ToList());
                    if (AddForm.ShowDialog() == DialogResult.OK)
                        b_OKCheck = true;
                }
                else if (optTypeThematic.Checked)
                {
                    ThematicMapImport AddForm = new ThematicMapImport(existingList.Select(t => t.Name).ToList());
                    // The constructor has already sorted the layers. With 2 invalid and 1 valid,
                    // the warning shows and then the form opens. With 2 invalid and 0 valid, only
                    // the warning shows. With 0 of either, only the no-layers message shows.
                    if (AddForm.InvalidLayerCount > 0)
                    {
                        b_OKCheck = false;
                        MessageBox.Show(Properties.Resources.ThematicMapImportErrorDescription, Properties.Resources.ThematicMapImportStyles, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    if (AddForm.HasValidLayers)
                    { 
                        if (AddForm.ShowDialog() == DialogResult.OK) 
                            b_OKCheck = true;
                    }
                    else if (AddForm.InvalidLayerCount == 0)
                    {
                        b_OKCheck = false;
                        MessageBox.Show(Properties.Resources.ThematicMapNoLayersFound, Properties.Resources.ThematicMapImportStyles, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else if (optTypeLeg.Checked)
                {
                    ImportLEG legImporter = new ImportLEG(existingList.Select(t => t.Name).ToList());
                    if (legImporter.ShowDialog() == DialogResult.OK) b_OKCheck = true;
                }
                else if (optTypeMobStyle.Checked)
                {
                    // The same form serves both mobile options and differs only in its mode.
                    ImportMobile AddForm = new ImportMobile(existingList.Select(t => t.Name).ToList(), ImportMobile.Mode.NamedStyle);
                    if (AddForm.ShowDialog() == DialogResult.OK) b_OKCheck = true;
                }
                else if (optMobilePicklist.Checked)
                {
                    ImportMobile AddForm = new ImportMobile(existingList.Select(t => t.Name).ToList(), ImportMobile.Mode.MobilePicklist);
                    if (AddForm.ShowDialog() == DialogResult.OK) b_OKCheck = true;
                }

            }
            catch (Exception)
            {
                // Each branch sets b_OKCheck only as its last step, so after an exception it is
                // still false and the close below is skipped.
                this.DialogResult = DialogResult.Abort;
            }
            if (b_OKCheck)
            {
                // Setting OK before Close lets the caller that showed this form see a successful
                // import.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void lblMobileStyles_Click(object sender, EventArgs e)
        {

        }
    }
}
