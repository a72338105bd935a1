/*
 * Runs a dialog for creating a picklist. The user picks an object type with radio buttons, or by
 * clicking their picture or label, and can tick a box to base the new picklist on an existing one.
 * Each type choice resets that box and filters the existing-picklist combo to the type. The name
 * and description live in the isSettings control. OK closes the dialog only when
 * isSettings.isValid() passes, after which callers read PickListName, Description, PicklistType,
 * append and selectedAppender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.Windows.Forms;
using PicklistManager.Business;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    public partial class CreatePicklist : Form
    {
        #region Properties

        /// <summary>
        /// Updated from the combo's selection each time it changes; setup clears it to null.
        /// </summary>
        public PicklistBaseStyle selectedAppender { get; set; }

        public string PickListName
        {
            get { return isSettings.PickListName; }
            set { isSettings.PickListName = value; }
        }

        public bool append { get; set; }

        /// <summary>
        /// The setter also sets the combo's Filter, so the list of existing picklists follows the
        /// chosen type.
        /// </summary>
        public ObjectType PicklistType
        {
            get { return ot; }
            set
            {
                ot = value;
                cboExistingPicklist.Filter = value;
            }
        }

        public string Description
        {
            get { return isSettings.Description; }
            set { isSettings.Description = value; }
        }

        /// <summary>
        /// Starts as Point to match optPoint, which the designer marks Checked.
        /// </summary>
        private ObjectType ot = ObjectType.Point;

        /// <summary>
        /// setup must run first because it calls InitializeComponent, which creates the combo and
        /// isSettings used below.
        /// </summary>
        public CreatePicklist()
        {
            setup();

            var pds = BindingObject.GetPicklistData();
            cboExistingPicklist.DataSource = pds;
            isSettings.existingList = pds.Select(e => e.Name).ToList();
        }
        /// <summary>
        /// Uses the caller's picklists instead of loading them; their names are handed to
        /// isSettings just as in the default constructor.
        /// </summary>
        public CreatePicklist(IList<PicklistBaseStyle> existingList)
        {
            setup();
            cboExistingPicklist.DataSource = existingList;
            isSettings.existingList = existingList.Select(e => e.Name).ToList();
        }

        private void setup()
        {
            InitializeComponent();

            //bind events
            optLine.CheckedChanged += optPoint_CheckedChanged;
            // The designer already attaches optPoint_CheckedChanged to optPoint, so all five
            // radios share one handler.
            optRegion.CheckedChanged += optPoint_CheckedChanged;
            optText.CheckedChanged += optPoint_CheckedChanged;
            optStructure.CheckedChanged += optPoint_CheckedChanged;

            // Clicking a type's picture or label checks its radio, which in turn fires the shared
            // handler.
            picPoint.Click += SetPointOption;
            lblTypePoint.Click += SetPointOption;

            picLine.Click += SetLineOption;
            lblTypeLine.Click += SetLineOption;

            picRegion.Click += SetRegionOption;
            lblTypeRegion.Click += SetRegionOption;

            picText.Click += SetTextOption;
            lblTypeText.Click += SetTextOption;

            // Syncs the combo filter with the default Point selection.
            PicklistType = ObjectType.Point;

            lblTypeStructure.Click += SetStructureOption;
            picStructure.Click += SetStructureOption;

            append = false;
            selectedAppender = null;
        }

        #endregion

        private void SetPointOption(object sender, EventArgs e)
        {
            optPoint.Checked = true;
        }

        private void SetLineOption(object sender, EventArgs e)
        {
            optLine.Checked = true;
        }

        private void SetRegionOption(object sender, EventArgs e)
        {
            optRegion.Checked = true;
        }

        private void SetTextOption(object sender, EventArgs e)
        {
            optText.Checked = true;
        }

        private void SetStructureOption(object sender, EventArgs e)
        {
            optStructure.Checked = true;
        }

        /// <summary>
        /// Ticking the box enables the combo and marks the result as append; unticking does the
        /// reverse.
        /// </summary>
        private void chkCreateFromExisting_CheckedChanged(object sender, EventArgs e)
        {
            cboExistingPicklist.Enabled = chkCreateFromExisting.Checked;
            append = chkCreateFromExisting.Checked;
        }

        /// <summary>
        /// Reads which radio is checked rather than the sender, so it ends in the same state when
        /// it fires for both the unchecked and the newly checked button. It first unticks the box,
        /// which through its handler disables the combo and clears append.
        /// </summary>
        private void optPoint_CheckedChanged(object sender, EventArgs e)
        {
            chkCreateFromExisting.Checked = false;
            chkCreateFromExisting.Enabled = true;

            if (optPoint.Checked)
            {
                PicklistType = ObjectType.Point;
            }
            else if (optLine.Checked)
            {
                PicklistType = ObjectType.Line;
            }
            else if (optRegion.Checked)
            {
                PicklistType = ObjectType.Region;
            }
            else if (optText.Checked)
            {
                PicklistType = ObjectType.Text;
            }
            else if (optStructure.Checked)
            {
                // Structure picklists map to MultiPoint and must come from an existing list, so
                // the box is forced on and locked.
                PicklistType = ObjectType.MultiPoint;
                chkCreateFromExisting.Checked = true;
                chkCreateFromExisting.Enabled = false;
            }
        }

        private void cboExistingPicklist_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Null when the combo has no selected item.
            selectedAppender = (PicklistBaseStyle)cboExistingPicklist.SelectedItem;
        }

        #region Button Events

        private void btnOK_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open, so the user can correct the settings.
            if (isSettings.isValid())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(Resources.createError, Resources.createErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #endregion

        private void brandedTitleBar1_HelpClick(object sender, EventArgs e)
        {
            // Opens the help file at a fixed topic id.
            Help.ShowHelp(this, new MIConnection().HelpPath(), HelpNavigator.TopicId, "601118");
        }
    }
}
