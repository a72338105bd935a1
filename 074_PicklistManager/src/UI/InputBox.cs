/*
 * A dialog that collects a name, an optional comment and an optional group for a picklist or
 * style. The caller picks the title through InputType, may pass names that must not be reused, and
 * fills the PicklistName, Comment, Groups and GroupName properties before showing it. Each edit of
 * the name box reruns validation, which leaves an error on that box. OK is accepted only when the
 * name is non-empty and carries no error; it then stores the name and comment, adds a newly typed
 * group to Groups and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PicklistManager.Properties;
using System.Linq;

namespace PicklistManager.UI
{
    public partial class InputBox : Form
    {
        public enum InputType
        {
            NewStyleItem,
            RenamePickList,
            RenameStyle
        }

        String _picklistName = String.Empty;
        String _comment = String.Empty;        
        List<string> _groups;
        bool _showGroup;




        IList<string> existingItems = new List<string>();

        public InputBox(InputType theType, bool showGroup)
        {
            InitializeComponent();
            setup(theType, showGroup);
        }

        public bool ShowGroup
        {
            get
            {
                return _showGroup;
            }
            set
            {
                // Setting true disables the group label and combo box; setting false does not
                // re-enable them.
                _showGroup = value;
                if (_showGroup)
                {
                    lblGroupName.Enabled = false;
                    cboGroups.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The collision list is assigned after setup. The other constructor leaves it empty, so
        /// only the empty-name check can fail.
        /// </summary>
        public InputBox(InputType theType, IList<string> existingItems, bool showGroup)
        {
            InitializeComponent();
            setup(theType, showGroup);
            this.existingItems = existingItems;
            this.ShowGroup = showGroup;
           
        }
        private void setup(InputType theType, bool showGroup)
        {
            // showGroup takes precedence over the type when choosing the title.
            if (showGroup)
            {
                this.Text = Resources.ReferenceStyle;
            }
            else if (theType == InputType.NewStyleItem)
            {
                this.Text = Resources.newStyleDescription;
            }
            else if (theType == InputType.RenamePickList)
            {
                this.Text = Resources.renamePickList;
            }
            else if (theType == InputType.RenameStyle)
            {
                this.Text = Resources.renameStyle;
            }
        }


        internal String PicklistName
        {
            get { return _picklistName; }
            set
            {
                _picklistName = value;
                // Writing the box text raises TextChanged, so validation runs against the current
                // existingItems.
                txtRenamePicklist.Text = value;
            }
        }
        internal String Comment
        {
            get { return _comment; }
            set { _comment = value; txtComment.Text = value; }
        }

        internal List<String> Groups
        {
            get
            {
                // A lazily created list is not bound to the combo box; only the setter binds it.
                if (_groups == null)
                {
                    _groups = new List<string>();
                }
                return _groups;
            }
            set
            {
                _groups = value;
                cboGroups.DataSource = _groups;
            }
        }

        internal string GroupName
        {
            get
            {
                if (cboGroups.SelectedItem == null)
                    return null;
                return cboGroups.SelectedItem.ToString();
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Clearing uses null so that an empty value leaves no group selected.
                    cboGroups.SelectedItem = value;
                }
                else
                {
                    cboGroups.SelectedItem = null;
                }
            }
        }



        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(txtRenamePicklist.Text)
                && String.IsNullOrEmpty(errorProvider1.GetError(txtRenamePicklist)))
            {
                _picklistName = txtRenamePicklist.Text;
                _comment = txtComment.Text;

                // add the group if applicable
                string newGroup = this.cboGroups.Text != null ? this.cboGroups.Text.Trim() : null;
                if (!String.IsNullOrEmpty(newGroup))
                {
                    if (!this.Groups.Any(s => s.Equals(newGroup, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        this.Groups.Add(newGroup);
                        // List<string> raises no change notifications, so the binding is reset to
                        // make the combo box show the added item.
                        this.cboGroups.DataSource = null;
                        this.cboGroups.DataSource = this.Groups;

                    }

                    this.GroupName = newGroup;
                }

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void txtRenamePicklist_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A collision sets its error and returns early, so it outranks the empty-name error.
            if (existingItems.Contains(txtRenamePicklist.Text, StringComparer.CurrentCultureIgnoreCase))
            {
                errorProvider1.SetError(txtRenamePicklist, Resources.descriptionCollision);
                return;
            }
            else
            {
                errorProvider1.SetError(txtRenamePicklist, "");
            }

            if (String.IsNullOrEmpty(txtRenamePicklist.Text))
            {
                errorProvider1.SetError(txtRenamePicklist, Resources.DescriptionNotProvided);
            }
            else
            {
                errorProvider1.SetError(txtRenamePicklist, "");
            }
        }

        private void txtRenamePicklist_TextChanged(object sender, EventArgs e)
        {
            // No CancelEventArgs is passed; the handler never reads it and never cancels focus
            // changes.
            txtRenamePicklist_Validating(this, null);
        }
    }
}
